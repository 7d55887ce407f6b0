// The game server's stand-in: the four rank lists, built from the server's players: PvP by the
// ranked score (段位积分, those who have played 积分赛), the weekly tournament by its wins; novices
// (新手账号) and experts apart. The top 100, best first; the PvP lists carry a version that changes
// with every ranked result.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;

public static class RankHandlers
{
    public const int 上榜人数 = 100;
    public static int 版本 = 1;

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_查询PVP排行榜新手] = (s, ms) => s.Send(MsgType.S2C_查询PVP排行榜新手结果, PvP榜(server, true));
        server.Handlers[MsgType.C2S_查询PVP排行榜] = (s, ms) => s.Send(MsgType.S2C_查询PVP排行榜结果, PvP榜(server, false));
        server.Handlers[MsgType.C2S_查询周赛新手排行榜] = (s, ms) => s.Send(MsgType.S2C_查询周赛新手排行榜结果, 榜单(server, true, save => save.周赛获胜次数));
        server.Handlers[MsgType.C2S_查询周赛排行榜] = (s, ms) => s.Send(MsgType.S2C_查询周赛排行榜结果, 榜单(server, false, save => save.周赛获胜次数));
    }

    static 消息_排行榜 PvP榜(Server server, bool 新手)
    {
        return new 消息_排行榜 { 排行榜版本号 = 版本, 排行榜数据 = 榜单(server, 新手, save => save.段位参赛次数 > 0 ? save.段位积分 : 0) };
    }

    /// <summary>The players of the group with a score, best first (the earlier character first on a tie).</summary>
    public static List<排行榜单位> 榜单(Server server, bool 新手, Func<玩家存档数据, int> 分数)
    {
        return server.Accounts.Values.Where(a => a.玩家名称 != null && a.存档.新手账号 == 新手 && 分数(a.存档) > 0)
            .OrderByDescending(a => 分数(a.存档)).ThenBy(a => a.存档.角色创建时间)
            .Take(上榜人数).Select(a => new 排行榜单位 { 名称 = a.玩家名称, 分数 = 分数(a.存档) }).ToList();
    }
}
