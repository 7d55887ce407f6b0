// The game server's stand-in: the players waiting for an opponent in one kind of match (PvP, the
// vault, the weekly tournament, the limited event). Two waiting players of the same kind are put in
// one room; a player still alone after the wait (the data's match limit, or GAMESERVER_MATCH_WAIT
// seconds) plays the server's own player, who takes a copy of the player's deck.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FistNet;

public class 匹配队列
{
    const string 对手名称 = "挑战者";
    static readonly string 等待设置 = Environment.GetEnvironmentVariable("GAMESERVER_MATCH_WAIT");
    static readonly List<匹配队列> 全部 = new List<匹配队列>();

    public class 等待者
    {
        public Session Session;
        public int[] Deck;
        public object 类型;
    }

    readonly Server server;
    readonly string 名称;
    readonly List<等待者> 等待 = new List<等待者>();
    readonly double 上限;
    readonly Action<等待者, 等待者> 开战;

    /// <param name="开战">The two players (the second null: the server's player plays the first).</param>
    public 匹配队列(Server server, string 名称, double 数据上限, Action<等待者, 等待者> 开战)
    {
        this.server = server;
        this.名称 = 名称;
        上限 = string.IsNullOrEmpty(等待设置) ? 数据上限 : double.Parse(等待设置, CultureInfo.InvariantCulture);
        this.开战 = 开战;
        server.Closed += s => 等待.RemoveAll(w => w.Session == s);
        全部.Add(this);
    }

    /// <summary>In any queue, or in a battle.</summary>
    public static bool 忙(Session s)
    {
        return BattleHandlers.所在(s) != null || 全部.Any(q => q.等待.Any(w => w.Session == s));
    }

    /// <summary>Pairs the player with one waiting for the same kind of match, or lets them wait.</summary>
    public void 加入(Session s, int[] deck, object 类型 = null)
    {
        var me = new 等待者 { Session = s, Deck = deck, 类型 = 类型 };
        等待者 other = 等待.Find(w => Equals(w.类型, 类型));
        string what = "matching " + s.Account.账号 + " " + 名称 + (类型 != null ? " " + 类型 : "") + ": ";
        Console.WriteLine(what + (other == null ? "waits" : "meets " + other.Session.Account.账号));
        if (other != null)
        {
            等待.Remove(other);
            开战(other, me);
            return;
        }
        等待.Add(me);
        server.After(上限, () =>
        {
            if (!等待.Remove(me))
                return;
            Console.WriteLine(what + "meets the server's player");
            开战(me, null);
        });
    }

    public bool 放弃(Session s)
    {
        return 等待.RemoveAll(w => w.Session == s) > 0;
    }

    /// <summary>
    /// Starts a room of the mode for the two players; when it ends each player gets the mode's result
    /// (结果: the player's side, won) and then the battle's experience.
    /// </summary>
    public static void 开始(Server server, 战斗前页面类型 模式, 等待者 a, 等待者 b, Action<Battle.Side, bool> 结果)
    {
        Battle.Side p0 = 一方(a), p1 = b != null ? 一方(b) : new Battle.Side { 名称 = 对手名称, Deck = a.Deck };
        bool 换牌 = new[] { p0, p1 }.Where(x => !x.是AI).All(x => x.Account.存档.总挑战次数 >= 3);
        var battle = new Battle(server, 模式, p0, p1, 换牌);
        battle.Ended += x =>
        {
            foreach (Battle.Side side in x.Sides.Where(y => !y.是AI))
            {
                bool win = x.Sides[x.State.获胜方] == side;
                结果(side, win);
                int exp = win ? PveHandlers.胜利经验 : PveHandlers.失败经验;
                PveHandlers.增加经验(side.Account.存档, exp);
                side.Session.Send(MsgType.S2C_增加经验, exp);
            }
        };
        BattleHandlers.开始(battle);
    }

    static Battle.Side 一方(等待者 w)
    {
        玩家存档数据 save = w.Session.Account.存档;
        return new Battle.Side { Session = w.Session, Account = w.Session.Account, 名称 = w.Session.Account.玩家名称, 头像 = save.头像, 国家 = save.国家, Deck = w.Deck };
    }

    /// <summary>The account's save as Player's, for the client's own code (its buffs counted).</summary>
    public static 玩家存档数据 以玩家(Account a)
    {
        Player.玩家数据 = a.存档;
        Player.重新计算玩家BUFF属性();
        return a.存档;
    }

    /// <summary>The deck at the index, if the player has one there with a full count of cards.</summary>
    public static 套牌 整套(Session s, int index)
    {
        List<套牌> decks = s.Account.存档.套牌列表;
        return index >= 0 && index < decks.Count && decks[index].Deck.Count >= GameDatas.clientGameData.卡组张数限制 ? decks[index] : null;
    }
}
