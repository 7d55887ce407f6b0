// The game server's stand-in: the events hub's vault (金库): its open time from the data's schedule,
// matching while it is open (a full deck of the vault's power, the day's wins and losses under
// their limits), the result with the win and loss counters of the day, and a legendary card for the
// day's last possible win. The day's counters start again each day.
using System;
using System.Linq;
using FistNet;
using ProtoBuf;

public static class VaultHandlers
{
    static readonly Random 随机 = new Random();
    static 匹配队列 队列;

    public static void Register(Server server)
    {
        MiscGameData data = GameDatas.clientGameData;
        队列 = new 匹配队列(server, "vault", data.金库匹配时间上限, (a, b) =>
        {
            foreach (匹配队列.等待者 w in new[] { a, b }.Where(w => w != null))
                w.Session.Send(MsgType.S2C_匹配金库结果, 匹配金库结果.成功);
            匹配队列.开始(server, 战斗前页面类型.金库, a, b, 结算);
        });
        server.Handlers[MsgType.C2S_查询金库开放时间] = (s, ms) => s.Send(MsgType.S2C_金库开放时间, 赛程.窗口(data.金库开放时间));
        server.Handlers[MsgType.C2S_金库匹配对手] = (s, ms) => 匹配(s, Serializer.Deserialize<int>(ms));
        server.Handlers[MsgType.C2S_放弃金库匹配] = (s, ms) =>
        {
            if (队列.放弃(s))
                s.Send(MsgType.S2C_匹配金库结果, 匹配金库结果.匹配取消);
        };
        赛程.每当变化(server, () => 赛程.今天, day =>
        {
            foreach (Account a in server.Accounts.Values.Where(x => x.存档 != null))
                a.存档.本日金库获胜次数 = a.存档.本日金库失败数 = 0;
        });
        赛程.每当变化(server, () => 赛程.窗口(data.金库开放时间).为PVP开启时间, open =>
        {
            if (open)
                NoticeHandlers.走马灯(走马灯模板枚举.金库已开启);
        });
    }

    static void 匹配(Session s, int index)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        MiscGameData data = GameDatas.clientGameData;
        玩家存档数据 save = s.Account.存档;
        套牌 deck = 匹配队列.整套(s, index);
        匹配金库结果 res = 匹配金库结果.成功进入匹配;
        if (匹配队列.忙(s))
            res = 匹配金库结果.匹配取消;
        else if (!赛程.窗口(data.金库开放时间).为PVP开启时间)
            res = 匹配金库结果.未到开放时间;
        else if (deck == null || deck.战斗力 < data.金库要求战力)
            res = 匹配金库结果.套牌不合法;
        else if (save.本日金库获胜次数 >= data.金库胜利次数上限)
            res = 匹配金库结果.胜利次数到上限;
        else if (save.本日金库失败数 >= data.金库失败次数每日上限)
            res = 匹配金库结果.失败次数到上限;
        Console.WriteLine("vault match " + s.Account.账号 + ": " + res);
        s.Send(MsgType.S2C_匹配金库结果, res);
        if (res == 匹配金库结果.成功进入匹配)
            队列.加入(s, deck.Deck.ToArray());
    }

    /// <summary>As SceneTournament applies the result and the perfect run's card.</summary>
    static void 结算(Battle.Side side, bool win)
    {
        MiscGameData data = GameDatas.clientGameData;
        玩家存档数据 save = 匹配队列.以玩家(side.Account);
        if (win)
        {
            save.本日金库获胜次数++;
            Player.增加金币(data.金库胜利奖励金币数量);
        }
        else
            save.本日金库失败数++;
        Console.WriteLine("vault " + side.Account.账号 + ": " + (win ? "win" : "loss") + ", today " + save.本日金库获胜次数 + " wins "
            + save.本日金库失败数 + " losses, gold " + save.金钱);
        side.Session.Send(MsgType.S2C_金库战斗结果, win);
        if (!win || save.本日金库获胜次数 != data.金库胜利次数上限)
            return;
        dCard[] 传说 = GameDatas.Cards_Dic.Values.Where(c => c.稀有度 == 卡牌稀有度.传说).ToArray();
        int card = 传说[随机.Next(传说.Length)].ID;
        save.金库全胜次数++;
        Player.获得卡牌(card);
        Console.WriteLine("vault perfect run " + side.Account.账号 + ": card " + card);
        side.Session.Send(MsgType.S2C_金库全胜奖励, card);
    }
}
