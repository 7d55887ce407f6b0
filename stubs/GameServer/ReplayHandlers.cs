// The game server's stand-in: the replays of finished battles. A player sees the newest 保留数量 of
// the battles they fought; an older replay has expired, and a request for it (or for an unknown id)
// is answered with ID -1.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;

public static class ReplayHandlers
{
    const int 保留数量 = 20;

    class 录像
    {
        public 战斗录像存档 存档;
        public 战斗录像梗概 梗概;
        public Account[] 玩家;
    }

    static readonly List<录像> 全部 = new List<录像>();
    static int 编号计数;

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_请求录像列表] = (s, ms) =>
        {
            if (s.LoggedIn)
                s.Send(MsgType.S2C_请求录像列表结果, 列表(s.Account).Select(r => r.梗概).ToList());
        };
        server.Handlers[MsgType.C2S_请求录像数据] = (s, ms) =>
        {
            int id = Serializer.Deserialize<int>(ms);
            录像 r = s.LoggedIn ? 列表(s.Account).FirstOrDefault(x => x.梗概.ID == id) : null;
            s.Send(MsgType.S2C_请求录像数据结果, r != null ? r.存档 : new 战斗录像存档 { ID = -1 });
        };
    }

    /// <summary>Newest first.</summary>
    static IEnumerable<录像> 列表(Account a)
    {
        return 全部.Where(r => r.玩家.Contains(a)).Reverse().Take(保留数量);
    }

    public static void 保存(Battle b)
    {
        b.录像.ID = ++编号计数;
        var r = new 录像
        {
            存档 = b.录像,
            梗概 = new 战斗录像梗概
            {
                ID = b.录像.ID, 录像时间 = DateTime.UtcNow, p0name = b.Sides[0].名称, p1name = b.Sides[1].名称, 模式 = b.模式, 获胜方 = b.State.获胜方,
            },
            玩家 = b.Sides.Where(x => x.Account != null).Select(x => x.Account).ToArray(),
        };
        全部.Add(r);
        全部.RemoveAll(x => x.玩家.All(a => !列表(a).Contains(x)));
        Console.WriteLine("replay " + r.梗概.ID + " stored: " + r.存档.操作记录表.Count + " operations, " + r.存档.每回合初始状态.Count + " boards");
    }
}
