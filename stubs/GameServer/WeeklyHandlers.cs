// The game server's stand-in: the weekly tournament (周赛), open in the data's hours
// (周赛开放时间设定). The players in the lobby are told when it opens and closes. A match needs a full
// deck of two races, none of them out; a win adds a medal (周赛获胜次数), a loss puts the deck's two
// races out, and when fewer than two races with cards are left one race out before is back. When the
// tournament closes, novices and experts are ranked apart by their medals: each ranked player gets the
// reward of the data's table for the place (gold, dust, legendary (橙卡) and epic (紫卡) cards), pushed
// to a player in the lobby and mailed to the others, the top ten also the head of t_head for it;
// everyone's medals and races start again.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;

public static class WeeklyHandlers
{
    const int 前十 = 10;
    static readonly Random 随机 = new Random();
    static 匹配队列 队列;

    public static void Register(Server server)
    {
        队列 = new 匹配队列(server, "weekly", GameDatas.clientGameData.周赛匹配时间上限, (a, b) =>
        {
            foreach (匹配队列.等待者 w in new[] { a, b }.Where(w => w != null))
                w.Session.Send(MsgType.S2C_匹配周赛结果, 匹配周赛结果.成功);
            匹配队列.开始(server, 战斗前页面类型.周赛, a, b, 结算);
        });
        server.Handlers[MsgType.C2S_周赛匹配对手] = (s, ms) => 匹配(s, Serializer.Deserialize<int>(ms));
        server.Handlers[MsgType.C2S_放弃周赛匹配] = (s, ms) =>
        {
            if (队列.放弃(s))
                s.Send(MsgType.S2C_匹配周赛结果, 匹配周赛结果.匹配取消);
        };
        server.EnteredLobby += s => s.Send(MsgType.S2C_周赛开放状态, 开放状态());
        赛程.每当变化(server, () => 开放状态().m1, open =>
        {
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
                s.Send(MsgType.S2C_周赛开放状态, 开放状态());
            if (open)
                NoticeHandlers.走马灯(走马灯模板枚举.联赛已开启);
            else
                发奖(server);
        });
    }

    /// <summary>Open, and the minutes to its end; or closed, and the minutes to the next opening.</summary>
    static ProtoMsg<bool, double> 开放状态()
    {
        DateTime t;
        bool open = 赛程.时段开放(赛程.周赛时段(), out t);
        return new ProtoMsg<bool, double>(open, (t - 赛程.现在).TotalMinutes);
    }

    static void 匹配(Session s, int index)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        套牌 deck = 匹配队列.整套(s, index);
        List<int> 出局 = s.Account.存档.周赛无法使用的种族;
        匹配周赛结果 res = 匹配周赛结果.成功进入匹配;
        if (匹配队列.忙(s))
            res = 匹配周赛结果.匹配取消;
        else if (!开放状态().m1)
            res = 匹配周赛结果.未到开放时间;
        else if (deck == null || deck.种族1 < 0 || deck.种族2 < 0 || 出局.Contains(deck.种族1) || 出局.Contains(deck.种族2))
            res = 匹配周赛结果.套牌不合法;
        Console.WriteLine("weekly match " + s.Account.账号 + ": " + res);
        s.Send(MsgType.S2C_匹配周赛结果, res);
        if (res == 匹配周赛结果.成功进入匹配)
            队列.加入(s, deck.Deck.ToArray());
    }

    /// <summary>As weekTour applies the result (周赛战斗结算).</summary>
    static void 结算(Battle.Side side, bool win)
    {
        玩家存档数据 save = 匹配队列.以玩家(side.Account);
        var msg = new 消息_周赛战斗结果 { 获胜 = win, 复活种族 = -1 };
        if (win)
        {
            Player.增加金币(GameDatas.clientGameData.周赛每次胜利奖励金钱);
            save.周赛获胜次数++;
        }
        else
        {
            var 种族 = side.Deck.Select(id => (int)DBtools.GetCardMod(id).种族).Where(r => r >= 0).Distinct().Take(2).ToList();
            msg.淘汰种族 = 种族;
            save.周赛无法使用的种族.AddRange(种族.Except(save.周赛无法使用的种族));
            List<int> 有卡种族 = GameDatas.Cards_Dic.Values.Select(c => (int)c.种族).Where(r => r >= 0).Distinct().ToList();
            List<int> 可复活 = save.周赛无法使用的种族.Except(种族).ToList();
            if (有卡种族.Except(save.周赛无法使用的种族).Count() < 2 && 可复活.Count > 0)
            {
                msg.复活种族 = 可复活[随机.Next(可复活.Count)];
                save.周赛无法使用的种族.Remove(msg.复活种族);
            }
        }
        Console.WriteLine("weekly " + side.Account.账号 + ": " + (win ? "win" : "loss") + ", medals " + save.周赛获胜次数
            + ", races out [" + string.Join(",", save.周赛无法使用的种族) + "], back " + msg.复活种族 + ", gold " + save.金钱);
        side.Session.Send(MsgType.S2C_周赛战斗结果, msg);
    }

    /// <summary>The rewards of the places of both lists; then everyone's week starts again.</summary>
    static void 发奖(Server server)
    {
        MiscGameData data = GameDatas.clientGameData;
        foreach (bool 新手 in new[] { true, false })
        {
            List<Account> 名次 = server.Accounts.Values.Where(a => a.玩家名称 != null && a.存档.新手账号 == 新手 && a.存档.周赛获胜次数 > 0)
                .OrderByDescending(a => a.存档.周赛获胜次数).ThenBy(a => a.存档.角色创建时间).ToList();
            周赛排名奖励[] 奖励表 = 新手 ? data.周赛新手排名奖励配置 : data.周赛排名奖励配置;
            for (int i = 0; i < 名次.Count; i++)
            {
                周赛排名奖励 tier = 奖励表.OrderBy(t => t.最低名次).FirstOrDefault(t => t.最低名次 >= i + 1);
                if (tier != null)
                    发给(名次[i], i + 1, tier);
            }
        }
        foreach (Account a in server.Accounts.Values.Where(x => x.存档 != null))
        {
            玩家存档数据 save = a.存档;
            save.上周赛获胜次数 = save.周赛获胜次数;
            save.周赛获胜次数 = 0;
            save.周赛无法使用的种族.Clear();
        }
    }

    /// <summary>The place's reward, with cards of the rarities drawn from the data.</summary>
    static void 发给(Account a, int 名次, 周赛排名奖励 tier)
    {
        var msg = new 消息_周赛排名奖励 { 名次 = 名次, 金币 = tier.金币, 粉尘 = tier.粉尘 };
        foreach (var (稀有度, n) in new[] { (卡牌稀有度.传说, tier.橙卡), (卡牌稀有度.史诗, tier.紫卡) })
        {
            dCard[] pool = GameDatas.Cards_Dic.Values.Where(c => c.稀有度 == 稀有度).ToArray();
            for (int i = 0; i < n; i++)
                msg.卡.Add(pool[随机.Next(pool.Length)].ID);
        }
        玩家存档数据 save = a.存档;
        if (save.周赛最佳名次 == 0 || save.周赛最佳名次 > 名次)
            save.周赛最佳名次 = 名次;
        if (名次 == 1)
            save.周赛冠军次数++;
        else if (名次 == 2)
            save.周赛亚军次数++;
        else if (名次 == 3)
            save.周赛季军次数++;
        Console.WriteLine("weekly reward " + a.账号 + " place " + 名次 + ": gold " + msg.金币 + " dust " + msg.粉尘 + " cards [" + string.Join(",", msg.卡) + "]");
        if (a.Session != null && a.Session.InLobby)
        {
            // as weekTour's 周赛发奖 adds it
            匹配队列.以玩家(a);
            Player.增加金币(msg.金币);
            Player.增加粉尘(msg.粉尘);
            msg.卡.ForEach(card => Player.获得卡牌(card));
            a.Session.Send(MsgType.S2C_周赛排名奖励, msg);
        }
        else
            Mail.Send(a, "[[\"chinese\",\"周赛第" + 名次 + "名奖励\"],[\"english\",\"Weekly tournament: reward of place " + 名次 + "\"]]",
                "[[\"chinese\",\"恭喜你在周赛中获得第" + 名次 + "名。\"],[\"english\",\"You came " + 名次 + " in the weekly tournament.\"]]",
                "[" + string.Join(",", new[] { (奖励类型.金币, msg.金币), (奖励类型.粉尘, msg.粉尘) }.Where(r => r.Item2 > 0).Select(r => "[" + (int)r.Item1 + "," + r.Item2 + "]")
                    .Concat(msg.卡.Select(c => "[" + (int)奖励类型.卡牌 + ",1," + c + "]"))) + "]");
        if (名次 <= 前十)
        {
            T_headBean head = SrcFactory.t_headContainer.GetList.Find(h => JSON.Parse(h.Unlock)?[1].Value == "周赛前十名");
            if (head != null)
                ProfileHandlers.激活头像(a, head.Id);
        }
    }
}
