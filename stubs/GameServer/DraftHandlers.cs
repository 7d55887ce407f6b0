// The game server's stand-in: the limited event (限制赛, 流星拳赛, 魔盒对决). A player signs up for the
// energy the data asks (the RPC 限制赛参赛), opens the data's number of boxes (限制赛_开启魔盒): a box
// holds a pack's worth of cards of one race from a t_cardshop pack with that race, and tells the next
// box's race; the first boxes fill the 20-card deck, the cards of a later one are kept or thrown
// (限制赛_保存套牌, which names the cards thrown: 20 must stay). In the data's UTC hours, when the
// players in the lobby are told it opens and closes, the finished deck is matched; the run ends at
// the most wins or the losses allowed, with a chest by the wins.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using SimpleJSON;

public static class DraftHandlers
{
    public const int 套牌张数 = 20;
    static readonly Random 随机 = new Random();
    static 匹配队列 队列;

    public static void Register(Server server)
    {
        队列 = new 匹配队列(server, "limited", GameDatas.clientGameData.周赛匹配时间上限, (a, b) =>
        {
            foreach (匹配队列.等待者 w in new[] { a, b }.Where(w => w != null))
                w.Session.Send(MsgType.S2C_匹配限制赛结果, 匹配限制赛结果.成功);
            匹配队列.开始(server, 战斗前页面类型.流星拳赛, a, b, 结算);
        });
        // The RPCs run on the link's receive thread.
        server.Opened += s =>
        {
            RPCFuncs rpc = s.Link.RPC事件列表;
            rpc.限制赛参赛 = arg => { lock (server.Lock) return 参赛(s); };
            rpc.限制赛_开启魔盒 = arg => { lock (server.Lock) return 开启魔盒(s); };
            rpc.限制赛_保存套牌 = 弃牌 => { lock (server.Lock) return 保存套牌(s, 弃牌 ?? new List<int>()); };
        };
        server.Handlers[MsgType.C2S_限制赛匹配对手] = (s, ms) => 匹配(s);
        server.Handlers[MsgType.C2S_放弃限制赛匹配] = (s, ms) =>
        {
            if (队列.放弃(s))
                s.Send(MsgType.S2C_匹配限制赛结果, 匹配限制赛结果.匹配取消);
        };
        server.EnteredLobby += s =>
        {
            DateTime end;
            if (赛程.时段开放(赛程.流星拳赛时段(), out end))
                s.Send(MsgType.S2C_流星拳赛开启, (end - 赛程.现在).TotalSeconds);
        };
        赛程.每当变化(server, () => 开放(), open =>
        {
            DateTime end;
            赛程.时段开放(赛程.流星拳赛时段(), out end);
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
            {
                if (open)
                    s.Send(MsgType.S2C_流星拳赛开启, (end - 赛程.现在).TotalSeconds);
                else
                    s.Send(MsgType.S2C_流星拳赛结束, 0);
            }
            if (open)
                NoticeHandlers.走马灯(走马灯模板枚举.流星拳赛开启);
        });
    }

    static bool 开放()
    {
        DateTime t;
        return 赛程.时段开放(赛程.流星拳赛时段(), out t);
    }

    static 玩家存档数据 存档(Session s)
    {
        return s.LoggedIn && s.Account.玩家名称 != null ? s.Account.存档 : null;
    }

    /// <summary>As BoxTour starts a run.</summary>
    static 限制赛_参赛结果 参赛(Session s)
    {
        MiscGameData.流星拳赛设定 data = GameDatas.clientGameData.流星拳赛相关;
        玩家存档数据 save = 存档(s);
        限制赛_参赛结果 res = save == null || save.限制赛参赛中 ? 限制赛_参赛结果.已在参赛中
            : save.活力 < data.参赛所需活力 ? 限制赛_参赛结果.活力不足 : 限制赛_参赛结果.成功;
        if (res == 限制赛_参赛结果.成功)
        {
            save.活力 -= data.参赛所需活力;
            save.限制赛参赛中 = true;
            save.限制赛失败次数 = save.本次限制赛获胜次数 = 0;
            save.限制赛可开包数 = data.可开包数;
            save.限制赛新卡牌 = new List<int>();
            save.限制赛套牌 = new List<int>();
            save.限制赛下包种族 = -1;
        }
        Console.WriteLine("limited sign-up " + s.Account?.账号 + ": " + res + (save != null ? ", energy " + save.活力 : ""));
        return res;
    }

    /// <summary>The packs (t_cardshop) that hold a race's cards: the first one's cards of the race.</summary>
    static List<dCard> 卡池(int 种族, out int 张数)
    {
        foreach (T_cardshopBean pack in SrcFactory.t_cardshopContainer.GetList)
        {
            JSONNode races = JSON.Parse(pack.Race), none = JSON.Parse(pack.NoneCard);
            if (!Enumerable.Range(0, races.Count).Any(i => races[i].AsInt == 种族))
                continue;
            张数 = pack.Max;
            return GameDatas.Cards_Dic.Values.Where(c => (int)c.种族 == 种族
                && (none == null || !Enumerable.Range(0, none.Count).Any(i => none[i].AsInt == c.ID))).ToList();
        }
        张数 = 0;
        return new List<dCard>();
    }

    static int 随机种族()
    {
        int 张数;
        List<int> races = Enumerable.Range(0, (int)种族枚举.无).Where(r => 卡池(r, out 张数).Count > 0).ToList();
        return races[随机.Next(races.Count)];
    }

    /// <summary>As BoxDeckbd takes a box: into the deck while it is short, else kept aside for the choice.</summary>
    static 限制赛_魔盒结果 开启魔盒(Session s)
    {
        玩家存档数据 save = 存档(s);
        var res = new 限制赛_魔盒结果 { 结果 = 限制赛_开启魔盒结果枚举.没有可开的魔盒, 下包种族预测 = -1 };
        if (save != null && save.限制赛参赛中 && save.限制赛可开包数 > 0 && save.限制赛新卡牌.Count == 0)
        {
            int race = save.限制赛下包种族 >= 0 ? save.限制赛下包种族 : 随机种族(), 张数;
            List<dCard> pool = 卡池(race, out 张数);
            res.结果 = 限制赛_开启魔盒结果枚举.开启;
            res.新卡牌 = Enumerable.Range(0, 张数).Select(i => pool[随机.Next(pool.Count)].ID).ToList();
            res.下包种族预测 = save.限制赛下包种族 = 随机种族();
            save.限制赛可开包数--;
            if (save.限制赛套牌.Count < 套牌张数)
                save.限制赛套牌.AddRange(res.新卡牌);
            else
                save.限制赛新卡牌 = new List<int>(res.新卡牌);
        }
        Console.WriteLine("limited box " + s.Account?.账号 + ": " + res.结果 + " [" + string.Join(",", res.新卡牌) + "], next race " + res.下包种族预测
            + (save != null ? ", deck " + save.限制赛套牌.Count + ", boxes left " + save.限制赛可开包数 : ""));
        return res;
    }

    /// <summary>The cards thrown must be among the deck and the new cards, and leave 20.</summary>
    static 限制赛_保存套牌结果枚举 保存套牌(Session s, List<int> 弃牌)
    {
        玩家存档数据 save = 存档(s);
        var res = 限制赛_保存套牌结果枚举.套牌不合法;
        if (save != null && save.限制赛参赛中 && save.限制赛新卡牌.Count > 0)
        {
            List<int> deck = save.限制赛套牌.Concat(save.限制赛新卡牌).ToList();
            if (弃牌.All(deck.Remove) && deck.Count == 套牌张数)
            {
                save.限制赛套牌 = deck;
                save.限制赛新卡牌 = new List<int>();
                res = 限制赛_保存套牌结果枚举.成功;
            }
        }
        Console.WriteLine("limited deck " + s.Account?.账号 + ": " + res + " (" + 弃牌.Count + " thrown)" + (save != null ? ", deck " + save.限制赛套牌.Count : ""));
        return res;
    }

    static void 匹配(Session s)
    {
        玩家存档数据 save = 存档(s);
        if (save == null)
            return;
        匹配限制赛结果 res = 匹配限制赛结果.成功进入匹配;
        if (匹配队列.忙(s))
            res = 匹配限制赛结果.匹配取消;
        else if (!save.限制赛参赛中)
            res = 匹配限制赛结果.未参赛;
        else if (!开放())
            res = 匹配限制赛结果.未到开放时间;
        else if (save.限制赛套牌.Count != 套牌张数 || save.限制赛新卡牌.Count > 0 || save.限制赛可开包数 > 0)
            res = 匹配限制赛结果.套牌不合法;
        Console.WriteLine("limited match " + s.Account.账号 + ": " + res);
        s.Send(MsgType.S2C_匹配限制赛结果, res);
        if (res == 匹配限制赛结果.成功进入匹配)
            队列.加入(s, save.限制赛套牌.ToArray());
    }

    /// <summary>As BoxTour applies the result; at the run's end its chest (X 奖励类型, Y the count or the card).</summary>
    static void 结算(Battle.Side side, bool win)
    {
        MiscGameData.流星拳赛设定 data = GameDatas.clientGameData.流星拳赛相关;
        玩家存档数据 save = 匹配队列.以玩家(side.Account);
        if (win)
        {
            Player.增加金币(data.每次胜利奖励金币);
            save.本次限制赛获胜次数++;
        }
        else
            save.限制赛失败次数++;
        Console.WriteLine("limited " + side.Account.账号 + ": " + (win ? "win" : "loss") + ", " + save.本次限制赛获胜次数 + " wins " + save.限制赛失败次数 + " losses, gold " + save.金钱);
        side.Session.Send(MsgType.S2C_限制赛战斗结果, win);
        int wins = save.本次限制赛获胜次数;
        if (wins < data.最大胜利次数 && save.限制赛失败次数 < data.允许失败次数)
            return;
        Vect chest;
        if (wins >= data.最大胜利次数)
        {
            dCard[] 传说 = GameDatas.Cards_Dic.Values.Where(c => c.稀有度 == 卡牌稀有度.传说).ToArray();
            chest = new Vect((int)奖励类型.卡牌, 传说[随机.Next(传说.Length)].ID);
            Player.获得卡牌(chest.Y);
            save.限制赛全胜次数++;
        }
        else if (wins * 2 >= data.最大胜利次数)
        {
            chest = new Vect((int)奖励类型.粉尘, wins * GameDatas.clientGameData.粉尘转换价格[(int)卡牌稀有度.稀有]);
            Player.增加粉尘(chest.Y);
        }
        else
        {
            chest = new Vect((int)奖励类型.金币, (wins + 1) * data.每次胜利奖励金币);
            Player.增加金币(chest.Y);
        }
        save.限制赛参赛中 = false;
        save.限制赛失败次数 = save.本次限制赛获胜次数 = save.限制赛可开包数 = 0;
        save.限制赛新卡牌 = new List<int>();
        save.限制赛套牌 = new List<int>();
        Console.WriteLine("limited chest " + side.Account.账号 + ": " + (奖励类型)chest.X + " " + chest.Y);
        side.Session.Send(MsgType.S2C_限制赛宝箱, chest);
    }
}
