// The game server's stand-in: one battle room. It holds two sides, each a player's session or the
// server's own player, runs the game's BattleState (ServerBattle) and sends the battle messages in
// the order the client expects: the players and the board, the swap seeds, each round's
// confirmations and record, the end. It records the battle as a replay.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;

public class Battle
{
    public const int 初始生命 = 30, 初始手牌 = 4;
    /// <summary>Seconds a player still deploying has once the other player has ended (GAMESERVER_COUNTDOWN).</summary>
    public static int 倒计时 = 15;
    static readonly Random 随机 = new Random();
    static int 编号计数;

    public class Side
    {
        /// <summary>Null for the server's own player.</summary>
        public Session Session;
        public Account Account;
        public string 名称;
        public int 头像;
        public int 国家 = -1;
        public int[] Deck;
        public bool 进入;
        public bool 换牌结束;
        public bool 结束部署;
        public List<卡牌使用方案> 部署 = new List<卡牌使用方案>();
        public 手牌 烧卡;

        public bool 是AI
        {
            get { return Session == null; }
        }
    }

    public readonly int 编号 = ++编号计数;
    public readonly Side[] Sides;
    public readonly 战斗前页面类型 模式;
    public readonly ServerBattle State = new ServerBattle();
    public readonly 战斗录像存档 录像 = new 战斗录像存档();
    /// <summary>The mode's result, once the battle is over.</summary>
    public Action<Battle> Ended;
    public bool 已结束;
    readonly Server server;
    DateTime 回合开始时间 = DateTime.UtcNow;
    bool 已开始;
    /// <summary>The start as the clients get it: they draw the hands themselves, from its seed.</summary>
    readonly 战场状态 开局;

    /// <summary>The swap phase is played when each player has fought at least three battles (the client's rule).</summary>
    public Battle(Server server, 战斗前页面类型 模式, Side p0, Side p1, bool 存在换牌阶段)
    {
        this.server = server;
        this.模式 = 模式;
        Sides = new[] { p0, p1 };
        录像.玩家信息 = new 玩家状态
        {
            p0name = p0.名称, p1name = p1.名称, p0随机抽牌 = -1, p1随机抽牌 = -1, p0是否AI = p0.是AI, p1是否AI = p1.是AI,
            p0头像 = p0.头像, p1头像 = p1.头像, p0初始手牌 = 初始手牌, p1初始手牌 = 初始手牌, p0国家 = p0.国家, p1国家 = p1.国家,
            p0段位 = -1, p1段位 = -1,
        };
        for (int i = 0; i < 2; i++)
        {
            playBattleData p = State.玩家状态[i];
            p.名称 = Sides[i].名称;
            p.是AI = Sides[i].是AI;
            p.头像 = Sides[i].头像;
            p.初始手牌数 = 初始手牌;
            p.固定抓牌顺序 = -1;
            p.随机抓牌 = true;
            p.Deck = Sides[i].Deck;
            p.CardInLib = Sides[i].Deck.ToList();
            p.生命 = 初始生命;
        }
        State.卡牌流水号 = 1;
        State.存在换牌阶段 = 存在换牌阶段;
        State.当前阶段 = 游戏阶段.战斗开始阶段;
        开局 = State.快照(随机.Next());
        State.RD = new MersenneTwister(开局.Seed);
        Console.WriteLine("battle " + 编号 + " " + 模式 + ": " + p0.名称 + " vs " + p1.名称);
    }

    public Side 一方(Session s)
    {
        return Sides.FirstOrDefault(x => x.Session == s);
    }

    int 序号(Side side)
    {
        return Array.IndexOf(Sides, side);
    }

    void 发给<T>(Side side, MsgType type, T msg)
    {
        if (side.Session != null)
            side.Session.Link.SendMsg(type, msg);
    }

    void 发给双方<T>(MsgType type, T msg)
    {
        foreach (Side side in Sides)
            发给(side, type, msg);
    }

    void 记录(玩家操作记录类型 类型, int 玩家, 卡牌使用方案 方案 = null)
    {
        录像.操作记录表.Add(new 操作记录
        {
            操作回合 = Math.Max(1, State.回合数), 操作时间 = (float)(DateTime.UtcNow - 回合开始时间).TotalSeconds, 类型 = 类型, 操作玩家 = 玩家, 方案 = 方案,
        });
    }

    /// <summary>C2S_进入房间: once every player is in, the players and the starting board.</summary>
    public void 进入(Side side)
    {
        side.进入 = true;
        if (已开始 || Sides.Any(x => !x.是AI && !x.进入))
            return;
        已开始 = true;
        回合开始时间 = DateTime.UtcNow;
        foreach (Side x in Sides)
        {
            发给(x, MsgType.S2C_双方都已进入房间_战斗开始, new ProtoMsg<int, 玩家状态>(序号(x), 录像.玩家信息));
            发给(x, MsgType.S2C_初始部署通知, 开局);
        }
        State.推进();
        // A replay starts from the hands drawn (it does not draw them): the board before round 1.
        战场状态 first = State.快照(开局.Seed);
        first.阶段 = 游戏阶段.战斗开始阶段;
        first.回合数 = 0;
        录像.每回合初始状态.Add(first);
        if (State.当前阶段 == 游戏阶段.部署阶段)
            回合开始();
    }

    /// <summary>C2S_申请换牌: the seed that redraws the given cards, sent to every player in the same order.</summary>
    public void 换牌(Side side, List<int> guids)
    {
        playBattleData p = State.玩家状态[序号(side)];
        if (已结束 || State.当前阶段 != 游戏阶段.换牌阶段 || side.换牌结束)
            return;
        var 标记 = new 换牌标记 { seed = 随机.Next(), 玩家index = 序号(side) };
        标记.guids = (guids ?? new List<int>()).Distinct().Where(p.CardInHand.ContainsKey).ToList();
        side.换牌结束 = true;
        foreach (int guid in 标记.guids)
            记录(玩家操作记录类型.换卡, 标记.玩家index, new 卡牌使用方案 { 卡牌guID = guid });
        记录(玩家操作记录类型.换卡结束, 标记.玩家index, new 卡牌使用方案 { 卡牌guID = 标记.seed });
        发给双方(MsgType.S2C_同步服务器随机种子, 标记);
        State.RD = new MersenneTwister(标记.seed);
        State.执行换卡(标记.guids, p);
        if (Sides.Any(x => !x.是AI && !x.换牌结束))
            return;
        // A replay marks every player as a human: the server's player ends its swap too.
        foreach (Side ai in Sides.Where(x => x.是AI))
            记录(玩家操作记录类型.换卡结束, 序号(ai), new 卡牌使用方案());
        // round 1's moves come a second after the swaps, when a replay has left its swap phase
        回合开始时间 = 回合开始时间.AddSeconds(-1);
        State.推进();
        if (State.当前阶段 == 游戏阶段.部署阶段)
            回合开始();
    }

    /// <summary>The mana a player has left for this round's plays.</summary>
    int 剩余法力(Side side)
    {
        playBattleData p = State.玩家状态[序号(side)];
        return p.剩余法力 + (side.烧卡 != null ? 1 : 0) - side.部署.Sum(x => p.CardInHand[x.卡牌guID].实际费用);
    }

    /// <summary>The client's rule (BattleCell.判断格子是否可部署), and one unit per cell this round.</summary>
    bool 可部署(Side side, dCard card, int x, int y)
    {
        int 玩家 = 序号(side);
        if (x < 0 || x > 5 || y < 0 || y > 2 || card.类型 == 卡牌类型.单位 && side.部署.Any(d => d.位置X == x && d.位置Y == y && d.单位类型))
            return false;
        bool 我方 = x / 3 == 玩家;
        战场单位 ud = State.当前部署[x, y];
        if (card.类型 == 卡牌类型.单位)
            return 我方 && ud == null;
        dCard_Other other = (dCard_Other)card;
        if (other.区域类型 == 区域类型.我区域 && !我方 || other.区域类型 == 区域类型.敌区域 && 我方)
            return false;
        return other.格子要求 == 格子要求.无单位 ? ud == null : other.格子要求 != 格子要求.有单位 || ud != null;
    }

    /// <summary>
    /// C2S_使用卡牌: a card played on a cell, moved to another (the old place is cancelled first) or
    /// taken back (位置 -1). A refused play still gets a battle message (none), which clears the client's wait mask.
    /// </summary>
    public void 使用卡牌(Side side, 卡牌使用方案 m)
    {
        playBattleData p = State.玩家状态[序号(side)];
        手牌 card;
        卡牌使用方案 old = side.部署.Find(x => x.卡牌guID == m.卡牌guID);
        bool ok = !已结束 && State.当前阶段 == 游戏阶段.部署阶段 && !side.结束部署 && m.使用回合 == State.回合数
            && p.CardInHand.TryGetValue(m.卡牌guID, out card) && side.烧卡?.GUID != m.卡牌guID
            && (m.位置X < 0 ? old != null : 可部署(side, card.模板, m.位置X, m.位置Y) && (old != null || card.实际费用 <= 剩余法力(side)));
        if (!ok)
        {
            发给(side, MsgType.none, 0);
            return;
        }
        if (old != null)
        {
            side.部署.Remove(old);
            记录(玩家操作记录类型.取消使用卡牌, 序号(side), old);
            发给(side, MsgType.S2C_确认取消部署, old);
        }
        if (m.位置X >= 0)
            部署(side, p.CardInHand[m.卡牌guID], m.位置X, m.位置Y);
    }

    void 部署(Side side, 手牌 card, int x, int y)
    {
        var play = new 卡牌使用方案(card.ID, card.GUID, State.回合数, x, y, card.模板.类型 == 卡牌类型.单位);
        side.部署.Add(play);
        记录(玩家操作记录类型.使用卡牌, 序号(side), play);
        发给(side, MsgType.S2C_确认使用卡牌, play);
    }

    /// <summary>C2S_申请烧卡: one card a round, not one being played, for one more mana.</summary>
    public void 烧卡(Side side, int guid)
    {
        playBattleData p = State.玩家状态[序号(side)];
        手牌 card;
        if (已结束 || State.当前阶段 != 游戏阶段.部署阶段 || side.结束部署 || side.烧卡 != null
            || !p.CardInHand.TryGetValue(guid, out card) || side.部署.Any(x => x.卡牌guID == guid))
        {
            发给(side, MsgType.none, 0);
            return;
        }
        side.烧卡 = card;
        记录(玩家操作记录类型.烧卡, 序号(side), new 卡牌使用方案 { 卡牌ID = card.ID, 卡牌guID = guid });
        发给(side, MsgType.S2C_确认烧卡, guid);
    }

    /// <summary>C2S_结束部署 (echoed): the round ends when every player has ended, or when the countdown runs out.</summary>
    public void 结束部署(Side side)
    {
        if (已结束 || State.当前阶段 != 游戏阶段.部署阶段 || side.结束部署)
        {
            发给(side, MsgType.none, 0);
            return;
        }
        side.结束部署 = true;
        记录(玩家操作记录类型.部署结束, 序号(side));
        发给(side, MsgType.C2S_结束部署, 1);
        if (Sides.All(x => x.是AI || x.结束部署))
        {
            回合结束();
            return;
        }
        int 回合 = State.回合数;
        foreach (Side x in Sides.Where(x => !x.结束部署))
            发给(x, MsgType.S2C_部署阶段15秒倒计时开始, 倒计时);
        server.After(倒计时, () =>
        {
            if (!已结束 && State.回合数 == 回合 && State.当前阶段 == 游戏阶段.部署阶段)
                回合结束();
        });
    }

    /// <summary>
    /// A round's start: the server's player plays the first card it can pay for on the first free cell
    /// (front row first), again while it can; it ends its deployment with the other players.
    /// </summary>
    void 回合开始()
    {
        // BattleState restarts its clock of the round (回合经过时间, the replay's) except after the swaps
        if (State.回合数 > 1 || !开局.是否存在换牌阶段)
            回合开始时间 = DateTime.UtcNow;
        录像.每回合初始状态.Add(State.快照(0));
        foreach (Side side in Sides.Where(x => x.是AI))
        {
            int 玩家 = 序号(side);
            int[] 列 = 玩家 == 0 ? new[] { 2, 1, 0 } : new[] { 3, 4, 5 };
            while (true)
            {
                var play = State.玩家状态[玩家].CardInHand.Values
                    .Where(c => c.实际费用 <= 剩余法力(side) && side.部署.All(d => d.卡牌guID != c.GUID))
                    .SelectMany(c => 列.SelectMany(x => new[] { 0, 1, 2 }.Select(y => new { c, x, y })))
                    .FirstOrDefault(t => 可部署(side, t.c.模板, t.x, t.y));
                if (play == null)
                    break;
                部署(side, play.c, play.x, play.y);
            }
        }
    }

    /// <summary>
    /// Both players' plays and burns go into the round's record with a new seed; the server runs the
    /// round's combat on its own BattleState first, so a win or loss is sent before the record.
    /// </summary>
    void 回合结束()
    {
        var 记录表 = new 回合部署记录 { 回合数 = State.回合数, 种子 = 随机.Next() };
        for (int i = 0; i < 2; i++)
        {
            Side side = Sides[i];
            playBattleData p = State.玩家状态[i];
            if (!side.结束部署)
                记录(玩家操作记录类型.部署结束, i);
            Vect burn = side.烧卡 == null ? null : new Vect(side.烧卡.GUID, side.烧卡.ID);
            if (side.烧卡 != null)
            {
                p.剩余法力 += 1;
                p.本轮烧卡 = side.烧卡;
                State.失去卡牌(p, side.烧卡.GUID);
            }
            foreach (卡牌使用方案 play in side.部署)
            {
                p.剩余法力 -= p.CardInHand[play.卡牌guID].实际费用;
                p.本轮部署方案.Add(play);
            }
            if (i == 0)
            {
                记录表.玩家1卡使用 = side.部署;
                记录表.玩家1烧卡 = burn;
            }
            else
            {
                记录表.玩家2卡使用 = side.部署;
                记录表.玩家2烧卡 = burn;
            }
            side.部署 = new List<卡牌使用方案>();
            side.烧卡 = null;
            side.结束部署 = false;
        }
        记录(玩家操作记录类型.部署阶段结束, 记录表.种子);
        State.RD = new MersenneTwister(记录表.种子);
        State.当前阶段 = 游戏阶段.对垒开始阶段;
        State.阶段经过时间 = 0;
        State.推进();
        Console.WriteLine("battle " + 编号 + " round " + 记录表.回合数 + ": " + 记录表.玩家1卡使用.Count + " and " + 记录表.玩家2卡使用.Count
            + " cards played, life " + State.玩家状态[0].生命 + ":" + State.玩家状态[1].生命);
        if (State.获胜方 >= 0)
            发送胜负(State.获胜方, State.结束原因);
        发给双方(MsgType.S2C_部署阶段结束, 记录表);
        if (State.获胜方 >= 0)
            结算();
        else
            回合开始();
    }

    /// <summary>C2S_投降, or a player's link closed: the other player wins.</summary>
    public void 认输(Side side, BattleState.游戏结束原因 原因)
    {
        if (已结束)
            return;
        if (原因 == BattleState.游戏结束原因.玩家投降)
            记录(玩家操作记录类型.投降, 序号(side));
        发送胜负(1 - 序号(side), 原因);
        结算();
    }

    void 发送胜负(int 获胜方, BattleState.游戏结束原因 原因)
    {
        State.获胜方 = 获胜方;
        State.结束原因 = 原因;
        for (int i = 0; i < 2; i++)
            发给(Sides[i], i == 获胜方 ? MsgType.S2C_游戏获胜 : MsgType.S2C_游戏失败, 原因);
    }

    void 结算()
    {
        已结束 = true;
        Console.WriteLine("battle " + 编号 + " ends: " + Sides[State.获胜方].名称 + " wins (" + State.结束原因 + ") round "
            + State.回合数 + " life " + State.玩家状态[0].生命 + ":" + State.玩家状态[1].生命);
        ReplayHandlers.保存(this);
        // a won battle, whatever its mode, counts for the day's tasks
        if (!Sides[State.获胜方].是AI)
            Tasks.战斗胜利(Sides[State.获胜方].Account, Sides[State.获胜方].Deck);
        Ended?.Invoke(this);
    }
}
