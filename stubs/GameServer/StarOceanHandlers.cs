// The game server's stand-in: star ocean (远征星海), a PvE event. Each day a player gets the stages of
// a difficulty's sea (GameDatas.普通/噩梦/地狱远征星海信息), the next harder one after a day that
// cleared them all. A challenge takes the next stage not yet cleared, with a full deck of two races
// none of which has lost in this day's sea; a win gives the stage's dust, a loss bars the deck's races
// for the day. A player in the lobby is told of the day's new sea (S2C_星海刷新).
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;

public static class StarOceanHandlers
{
    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_请求挑战远征星海] = (s, ms) => 挑战(server, s, Serializer.Deserialize<int>(ms));
        赛程.每当变化(server, () => 赛程.今天, day =>
        {
            foreach (Account a in server.Accounts.Values.Where(x => x.存档 != null))
            {
                刷新(a.存档);
                if (a.Session != null && a.Session.InLobby)
                    a.Session.Send(MsgType.S2C_星海刷新, new 远征星海刷新 { 本次难度 = a.存档.本次星海难度, 关卡表 = a.存档.本次星海关卡表 });
            }
        });
    }

    static 远征星海 星海(星海难度 难度)
    {
        return 难度 == 星海难度.普通 ? GameDatas.普通远征星海信息 : 难度 == 星海难度.噩梦 ? GameDatas.噩梦远征星海信息 : GameDatas.地狱远征星海信息;
    }

    /// <summary>Today's sea: the next difficulty when the last one was cleared, its stages in order, no race barred.</summary>
    public static void 刷新(玩家存档数据 save)
    {
        if (save.本次星海关卡表.Count > 0 && save.星海今日通关数 >= save.本次星海关卡表.Count && save.本次星海难度 < 星海难度.地狱)
            save.本次星海难度++;
        save.本次星海关卡表 = 星海(save.本次星海难度).关卡列表.Select(x => x.编号).ToList();
        save.星海今日通关数 = 0;
        save.远征星海无法使用的种族.Clear();
        save.远征星海上次刷新日 = 赛程.今天;
        Console.WriteLine("star ocean " + save.本次星海难度 + " [" + string.Join(",", save.本次星海关卡表) + "] day " + save.远征星海上次刷新日);
    }

    static void 挑战(Server server, Session s, int index)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        玩家存档数据 save = s.Account.存档;
        套牌 deck = 匹配队列.整套(s, index);
        请求挑战星海结果枚举 res = 请求挑战星海结果枚举.成功;
        if (匹配队列.忙(s) || deck == null || deck.种族1 < 0 || deck.种族2 < 0 || save.最高战力 < GameDatas.clientGameData.星海解锁战力要求)
            res = 请求挑战星海结果枚举.套牌不合法;
        else if (save.远征星海无法使用的种族.Contains(deck.种族1) || save.远征星海无法使用的种族.Contains(deck.种族2))
            res = 请求挑战星海结果枚举.种族不可用;
        else if (save.星海今日通关数 >= save.本次星海关卡表.Count)
            res = 请求挑战星海结果枚举.已全部通关;
        Console.WriteLine("star ocean challenge " + s.Account.账号 + ": " + res);
        s.Send(MsgType.S2C_请求挑战远征星海结果, res);
        if (res != 请求挑战星海结果枚举.成功)
            return;
        活动特殊关卡 stage = 星海(save.本次星海难度).关卡ID字典[save.本次星海关卡表[save.星海今日通关数]];
        List<int> cards = stage.关卡显示敌方卡牌编号.Where(id => DBtools.GetCardMod(id) != null).ToList();
        var me = new Battle.Side { Session = s, Account = s.Account, 名称 = s.Account.玩家名称, 头像 = save.头像, 国家 = save.国家, Deck = deck.Deck.ToArray() };
        var enemy = new Battle.Side { 名称 = stage.名称, Deck = Enumerable.Range(0, GameDatas.clientGameData.卡组张数限制).Select(i => cards[i % cards.Count]).ToArray() };
        var battle = new Battle(server, 战斗前页面类型.星海, me, enemy, save.总挑战次数 >= 3);
        int 批次 = save.远征星海上次刷新日;
        battle.Ended += b => 结算(me, stage, deck, 批次, b.State.获胜方 == 0);
        BattleHandlers.开始(battle);
    }

    /// <summary>As PveTournament applies the result.</summary>
    static void 结算(Battle.Side me, 活动特殊关卡 stage, 套牌 deck, int 批次, bool win)
    {
        玩家存档数据 save = 匹配队列.以玩家(me.Account);
        var msg = new 消息_远征星海结果 { 是否获胜 = win, 星海批次 = 批次, 失败种族1 = -1, 失败种族2 = -1 };
        save.总挑战次数++;
        bool 本批 = 批次 == save.远征星海上次刷新日;
        if (win)
        {
            msg.奖励数量 = stage.奖励数量;
            save.远征星海胜场数++;
            save.总获胜次数++;
            Player.增加粉尘(stage.奖励数量);
            if (本批 && ++save.星海今日通关数 == save.本次星海关卡表.Count)
            {
                if (save.本次星海难度 == 星海难度.普通)
                    save.普通星海通关次数++;
                else if (save.本次星海难度 == 星海难度.噩梦)
                    save.噩梦星海通关次数++;
                else
                    save.地狱星海通关次数++;
            }
        }
        else if (本批)
        {
            msg.失败种族1 = deck.种族1;
            msg.失败种族2 = deck.种族2;
            save.远征星海无法使用的种族.AddRange(new[] { deck.种族1, deck.种族2 });
        }
        Console.WriteLine("star ocean " + me.Account.账号 + " " + stage.编号 + ": " + (win ? "win" : "loss") + ", dust " + save.粉尘
            + ", cleared " + save.星海今日通关数 + "/" + save.本次星海关卡表.Count + ", barred [" + string.Join(",", save.远征星海无法使用的种族) + "]");
        me.Session.Send(MsgType.S2C_远征星海结果, msg);
        int exp = win ? PveHandlers.胜利经验 : PveHandlers.失败经验;
        PveHandlers.增加经验(save, exp);
        me.Session.Send(MsgType.S2C_增加经验, exp);
    }
}
