// The game server's stand-in: PvP, casual (娱乐赛) and ranked (积分赛). The open times come from the
// data's schedules; a match needs an open mode, a full deck, for 积分赛 the deck power, and a day's
// battles under the mode's limit. The result goes into the save as the client applies it: the gold,
// the counts, and for 积分赛 the score (段位积分: its t_arenaRank row gives the rank, its stars, the
// score won (Exp) and lost (Deduct)). When a season ends each player keeps the season's rank
// (上次段位), whose t_arenaRank Reward can be claimed once, and the score starts again.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;

public static class PvpHandlers
{
    /// <summary>Each account's battles of a kind today: the day and the count.</summary>
    static readonly Dictionary<(Account, 匹配类型枚举), (int, int)> 今日场次 = new Dictionary<(Account, 匹配类型枚举), (int, int)>();
    /// <summary>The season whose reward each account last claimed.</summary>
    static readonly Dictionary<Account, int> 已领赛季 = new Dictionary<Account, int>();
    static 匹配队列 队列;

    public static void Register(Server server)
    {
        MiscGameData data = GameDatas.clientGameData;
        队列 = new 匹配队列(server, "pvp", data.积分赛匹配时间上限, (a, b) =>
        {
            var 类型 = (匹配类型枚举)a.类型;
            foreach (匹配队列.等待者 w in new[] { a, b }.Where(w => w != null))
                w.Session.Send(MsgType.S2C_匹配对手结果, 匹配对手结果.成功);
            匹配队列.开始(server, 类型 == 匹配类型枚举.娱乐赛 ? 战斗前页面类型.娱乐赛 : 战斗前页面类型.积分赛, a, b, (side, win) => 结算(side, 类型, win));
        });
        server.Handlers[MsgType.C2S_查询PVP开放时间] = (s, ms) => s.Send(MsgType.S2C_查询PVP开放时间结果, 赛程.窗口(data.积分赛开放时间));
        server.Handlers[MsgType.C2S_查询娱乐赛开放时间] = (s, ms) => s.Send(MsgType.S2C_查询娱乐赛开放时间结果, 赛程.窗口(data.娱乐赛开放时间));
        server.Handlers[MsgType.C2S_匹配对手] = (s, ms) => 匹配(s, Serializer.Deserialize<消息_匹配对手>(ms));
        server.Handlers[MsgType.C2S_放弃匹配] = (s, ms) =>
        {
            if (队列.放弃(s))
                s.Send(MsgType.S2C_匹配对手结果, 匹配对手结果.匹配取消);
        };
        server.Handlers[MsgType.C2S_积分赛礼包] = (s, ms) =>
        {
            if (s.LoggedIn && s.Account.玩家名称 != null)
                s.Send(MsgType.S2C_积分赛礼包结果, 礼包信息(s.Account));
        };
        server.Handlers[MsgType.C2S_领取积分赛礼包] = (s, ms) => 领取(s);
        赛程.每当变化(server, () => 赛程.窗口(data.积分赛开放时间).当前赛季, 赛季 => 赛季结束(server, 赛季));
        赛程.每当变化(server, () => 赛程.窗口(data.积分赛开放时间).为PVP开启时间, open =>
        {
            if (open)
                NoticeHandlers.走马灯(走马灯模板枚举.PVP已开启);
        });
    }

    static int 今日(Account a, 匹配类型枚举 类型)
    {
        (int, int) n;
        return 今日场次.TryGetValue((a, 类型), out n) && n.Item1 == 赛程.今天 ? n.Item2 : 0;
    }

    static void 匹配(Session s, 消息_匹配对手 msg)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        MiscGameData data = GameDatas.clientGameData;
        bool 娱乐 = msg.匹配类型 == 匹配类型枚举.娱乐赛;
        var 类型 = 娱乐 ? 匹配类型枚举.娱乐赛 : 匹配类型枚举.积分赛;
        套牌 deck = 匹配队列.整套(s, msg.套牌编号);
        匹配对手结果 res = 匹配对手结果.成功进入匹配;
        if (匹配队列.忙(s))
            res = 匹配对手结果.已经在匹配中;
        else if (!赛程.窗口(娱乐 ? data.娱乐赛开放时间 : data.积分赛开放时间).为PVP开启时间)
            res = 匹配对手结果.未到开放时间;
        else if (deck == null)
            res = 匹配对手结果.套牌不合法;
        else if (!娱乐 && deck.战斗力 < data.积分赛要求战力)
            res = 匹配对手结果.套牌战斗力不足;
        else if (今日(s.Account, 类型) >= (娱乐 ? data.单日娱乐赛次数限制 : data.单日积分赛次数限制))
            res = 匹配对手结果.每日PVP次数到上限;
        Console.WriteLine("pvp match " + s.Account.账号 + " " + 类型 + ": " + res);
        s.Send(MsgType.S2C_匹配对手结果, res);
        if (res == 匹配对手结果.成功进入匹配)
            队列.加入(s, deck.Deck.ToArray(), 类型);
    }

    /// <summary>What the client's result handlers (PvpControl, PvpResult) add to its save.</summary>
    static void 结算(Battle.Side side, 匹配类型枚举 类型, bool win)
    {
        MiscGameData data = GameDatas.clientGameData;
        玩家存档数据 save = 匹配队列.以玩家(side.Account);
        今日场次[(side.Account, 类型)] = (赛程.今天, 今日(side.Account, 类型) + 1);
        string what = "pvp " + side.Account.账号 + " " + 类型 + ": " + (win ? "win" : "loss");
        if (类型 == 匹配类型枚举.娱乐赛)
        {
            save.娱乐PVP次数++;
            if (win)
            {
                Player.增加金币(data.娱乐赛获胜奖励金币);
                save.娱乐PVP获胜次数++;
            }
            Console.WriteLine(what + ", wins " + save.娱乐PVP获胜次数 + " of " + save.娱乐PVP次数 + ", gold " + save.金钱);
            side.Session.Send(MsgType.S2C_娱乐赛结果, win);
            return;
        }
        T_arenaRankBean rank = SrcFactory.t_arenaRankContainer.GetBean(Player.获取玩家段位(save.段位积分));
        var msg = new 消息_积分赛结果 { 是获胜 = win, 积分变化 = win ? rank.Exp : -Math.Min(rank.Deduct, save.段位积分) };
        save.段位参赛次数++;
        if (win)
            save.段位获胜场次++;
        Player.增加金币(win ? data.积分赛获胜奖励金币 : data.积分赛失败奖励金币);
        save.段位积分 += msg.积分变化;
        save.段位历史最佳 = Math.Max(save.段位历史最佳, save.段位积分);
        RankHandlers.版本++;
        rank = SrcFactory.t_arenaRankContainer.GetBean(Player.获取玩家段位(save.段位积分));
        Console.WriteLine(what + ", score " + msg.积分变化.ToString("+0;-0") + " = " + save.段位积分 + ", rank " + rank.Id + " (" + rank.Rank + " " + rank.Star
            + " stars), wins " + save.段位获胜场次 + " of " + save.段位参赛次数 + ", gold " + save.金钱);
        side.Session.Send(MsgType.S2C_积分赛结果, msg);
    }

    /// <summary>The season whose reward is claimable: the one that ended last.</summary>
    static 消息_积分赛礼包信息 礼包信息(Account a)
    {
        int claimed;
        已领赛季.TryGetValue(a, out claimed);
        return new 消息_积分赛礼包信息
        {
            积分赛段位 = a.存档.上次段位, 领取周期 = claimed, 当前周期 = 赛程.窗口(GameDatas.clientGameData.积分赛开放时间).当前赛季 - 1,
        };
    }

    /// <summary>Each player who scored in the season keeps its rank; the score starts again.</summary>
    static void 赛季结束(Server server, int 新赛季)
    {
        foreach (Account a in server.Accounts.Values.Where(x => x.存档 != null))
        {
            玩家存档数据 save = 匹配队列.以玩家(a);
            save.上次段位 = save.段位积分 > 0 ? Player.获取玩家段位(save.段位积分) : 0;
            save.段位积分 = 0;
            Console.WriteLine("season " + (新赛季 - 1) + " over for " + a.账号 + ": rank " + save.上次段位);
        }
    }

    /// <summary>The rank's t_arenaRank Reward ([[奖励类型, count]...]), once a season.</summary>
    static void 领取(Session s)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        消息_积分赛礼包信息 info = 礼包信息(s.Account);
        var reply = new 消息_领取积分赛礼包结果();
        T_arenaRankBean rank = SrcFactory.t_arenaRankContainer.GetBean(info.积分赛段位);
        if (rank != null && info.领取周期 != info.当前周期)
        {
            JSONArray list = JSON.Parse(rank.Reward).AsArray;
            for (int i = 0; i < list.Count; i++)
                reply.领取结果列表.Add(new 领取结果 { 领取类型 = (int)Mail.领取类型Of((奖励类型)list[i][0].AsInt), 数量 = list[i][1].AsInt });
            已领赛季[s.Account] = info.当前周期;
            匹配队列.以玩家(s.Account);
            Player.获取奖励(reply.领取结果列表);
        }
        Console.WriteLine("season reward " + s.Account.账号 + " season " + info.当前周期 + " rank " + info.积分赛段位 + ": "
            + (rank != null && reply.领取结果列表.Count > 0 ? string.Join(", ", reply.领取结果列表.Select(r => (领取类型)r.领取类型 + " " + r.数量)) : "refused")
            + ", gold " + s.Account.存档.金钱 + " dust " + s.Account.存档.粉尘 + " diamonds " + s.Account.存档.钻石);
        s.Send(MsgType.S2C_领取积分赛礼包结果, reply);
    }
}
