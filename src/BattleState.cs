/*
 * Runs the rules of a two-player card battle on a 6×3 grid. Columns 0–2 hold player 0's units and
 * columns 3–5 hold player 1's, with the front line at columns 2 and 3. A host calls 经过时间 on every
 * tick. That method drives a phase state machine through mulligan, round start (draws, mana, cost
 * recalculation) and deployment, then runs the combat coroutine 对垒过程, which deploys units, fires
 * spells and abilities, and resolves attacks row by row. Abilities are registered by name into a
 * per-cell 触发效应容器 grid, queued as TriggeredEvent objects in 已触发效应, and drained by 效应结算 between
 * steps; 效应结算 also removes dead units and checks for a winner. All presentation goes through
 * abstract or virtual hooks, and every random choice in this class comes from RD.
 */
using System;
using System.Collections.Generic;

public abstract class BattleState
{
    /// <summary>
    /// Scratch slot that the statistics lookups in 玩家受伤 and 单位死亡 fill through TryGetValue out
    /// before updating the found entry.
    /// </summary>
    private 卡牌数据 data;
    /// <summary>
    /// The battlefield, indexed [column, row]; a null cell is empty. 单位入场 and 单位离场 are the only
    /// places here that write it, and they keep it in step with each unit's X and Y and with the
    /// per-player 生物数 counters.
    /// </summary>
    public 战场单位[,] 当前部署 = new 战场单位[6, 3];

    /// <summary>
    /// One trigger container per cell. Abilities are registered onto the cells they affect, not
    /// onto units, so whatever unit stands on a cell fires the effects registered there.
    /// </summary>
    public 触发效应容器[,] 触发效应容器容器表 = new 触发效应容器[6, 3];

    /// <summary>
    /// Per-cell state; 触发冰封效果 buffs every unit standing on a cell whose state is not 正常 at the end
    /// of combat.
    /// </summary>
    public 格子状态枚举[,] 格子状态 = new 格子状态枚举[6, 3];

    public 游戏阶段 当前阶段;

    /// <summary>
    /// Starts at 0; it becomes 1 either when the mulligan phase runs or through the first increment
    /// in 回合开始阶段 when there is no mulligan.
    /// </summary>
    public int 回合数;

    /// <summary>
    /// Countdown for the mulligan phase; only enforced when both players are human.
    /// </summary>
    public float 换牌剩余时间 = 30f;

    /// <summary>
    /// Reset to 每回合时限 at each round start and decreased by deltaTime on every tick, whatever the
    /// phase.
    /// </summary>
    public float 部署剩余时间;

    /// <summary>
    /// Time spent in the current phase. 对垒过程 sets it negative to make the 对垒动画阶段 case wait that
    /// many seconds before stepping the coroutine again.
    /// </summary>
    public float 阶段经过时间;

    public float 每回合时限;

    public bool 录像回放;

    /// <summary>
    /// Advanced with the real (unscaled) delta and reset when a new round starts without a mulligan
    /// phase.
    /// </summary>
    public float 回合经过时间;

    /// <summary>
    /// Both players' state, indexed by player index 0 or 1; most code reaches the opponent as
    /// 玩家状态[1 - index].
    /// </summary>
    public playBattleData[] 玩家状态 = new playBattleData[2];

    /// <summary>
    /// Deaths this round across both sides; 清算统计数字 clears it at each round start, while 总死亡数 keeps
    /// counting for the whole battle.
    /// </summary>
    public int 本轮死亡数;

    public int 总死亡数;

    /// <summary>
    /// Shared generator for draws, discards, revivals and random targets; it is replaced by a
    /// clock-seeded one when a tie must be broken at random.
    /// </summary>
    public MersenneTwister RD = new MersenneTwister();

    /// <summary>
    /// Source of hand-card GUIDs; post-incremented in 玩家获得特定卡牌 so each card gained in the battle
    /// gets a distinct key in CardInHand.
    /// </summary>
    public int 卡牌流水号;

    public 战斗记录 本次战斗记录 = new 战斗记录();

    /// <summary>
    /// Set to 1 for a side the first time 生成战场单位 finds all nine of that side's cells occupied, and
    /// never cleared here.
    /// </summary>
    public int[] 铺满过9格 = new int[2];

    /// <summary>
    /// Checked at round start before drawing; once 回合数 reaches 12 the battle ends on life totals.
    /// </summary>
    public readonly int 最大回合数 = 12;

    /// <summary>
    /// Combat coroutine created from 对垒过程 when 对垒开始阶段 is reached and stepped once per tick during
    /// 对垒动画阶段.
    /// </summary>
    private IEnumerator<float> unitproc;

    /// <summary>
    /// True until the first round start finishes; it tells 回合开始阶段 that the mulligan already drew
    /// the opening hand and restored mana.
    /// </summary>
    public bool 存在换牌阶段 = true;

    public Dictionary<int, 卡牌数据>[] 各方卡牌数值统计 = new Dictionary<int, 卡牌数据>[2];

    /// <summary>
    /// Deaths per side this round; copied into each player's 上轮死亡数 by 清算统计数字 so the next round's
    /// cost rules can read them.
    /// </summary>
    public int[] 本轮各方死亡数 = new int[2];

    /// <summary>
    /// Template IDs of units that died this round per side; 复活本轮死亡单位 draws from and removes entries
    /// in these lists.
    /// </summary>
    public List<int>[] 本轮各方死亡单位 = new List<int>[2];

    /// <summary>
    /// Highest attack and life any unit of each side has reached after a buff, updated only in
    /// 操作BUFF.
    /// </summary>
    public int[] 本次单位最高攻击力 = new int[2];

    public int[] 本次单位最高生命 = new int[2];

    /// <summary>
    /// Pending triggered events, kept sorted by Mod.结算顺序 ascending by 已触发效应加入 and consumed from the
    /// end by 效应结算, so higher 结算顺序 values resolve first.
    /// </summary>
    public List<TriggeredEvent> 已触发效应 = new List<TriggeredEvent>();

    /// <summary>
    /// Seconds yielded after each exchange of attacks in 单位行动.
    /// </summary>
    protected float 单位动画时间 = 1f;

    private const float 普攻延迟 = 0.5f;

    /// <summary>
    /// Offsets tried in order by 寻找对应空格 when the mirrored cell is taken: the four orthogonal
    /// neighbours, then diagonals, then cells two steps away, so nearer cells are preferred.
    /// </summary>
    private Vect[] 查询位置顺序 = new Vect[24]
    {
        new Vect(1, 0),
        new Vect(-1, 0),
        new Vect(0, 1),
        new Vect(0, -1),
        new Vect(1, 1),
        new Vect(1, -1),
        new Vect(-1, 1),
        new Vect(-1, -1),
        new Vect(2, 0),
        new Vect(-2, 0),
        new Vect(0, 2),
        new Vect(0, -2),
        new Vect(2, 1),
        new Vect(2, -1),
        new Vect(-2, 1),
        new Vect(-2, -1),
        new Vect(1, 2),
        new Vect(-1, 2),
        new Vect(1, -2),
        new Vect(-1, -2),
        new Vect(2, 2),
        new Vect(2, -2),
        new Vect(-2, 2),
        new Vect(-2, -2)
    };

    /// <summary>
    /// Read by the 加冰封数 and 减冰封数 cost rules in 修正某玩家手牌费用.
    /// </summary>
    public int 冰封格数;

    public int[] 双方冰封格数 = new int[2];

    /// <summary>
    /// Passed to 显示生成单位; 瞬间切换 and 无 share the value 0, so they are interchangeable.
    /// </summary>
    public enum 单位生成表现枚举
    {
        瞬间切换 = 0,
        无 = 0,
        渐入 = 1,
        克隆 = 2
    }

    /// <summary>
    /// Passed to 单位离场; 无 skips the leave animation entirely and 系统 also suppresses the 协战-loss
    /// effect on neighbours.
    /// </summary>
    public enum 单位离场表现枚举
    {
        渐隐消失 = 0,
        瞬间消失 = 1,
        回手 = 2,
        无 = 3,
        幻像消失 = 4,
        系统 = 5
    }

    public enum 失去卡牌表现枚举
    {
        正常 = 0,
        被弃掉 = 1,
        瞬间 = 2
    }

    public enum 异能提示类型
    {
        有害 = 0,
        有益 = 1,
        单位死亡 = 2,
        烧卡 = 3,
        弃牌 = 4
    }

    /// <summary>
    /// Card filter used by the 搜寻 helpers to choose which library cards 根据条件搜索卡牌 may take.
    /// </summary>
    private delegate bool 搜索条件(dCard card);

    public enum 游戏结束原因
    {
        玩家生命为0 = 0,
        对方掉线 = 1,
        玩家投降 = 2,
        回合数上限 = 3,
        平局随机胜负 = 4,
        回合数平局随机胜负 = 5
    }

    public enum 获得卡牌表现枚举
    {
        直接出现 = 0,
        从牌库获得 = 1,
        从场上获得 = 2,
        从牌库并展示 = 3,
        复制对手手牌 = 4, 瞬间 = 5
    }

    /// <summary>
    /// Fills every cell's trigger container and marks every cell 正常; the unit grid itself starts
    /// with all cells null.
    /// </summary>
    public BattleState()
    {
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                触发效应容器容器表[i, j] = new 触发效应容器();
                格子状态[i, j] = 格子状态枚举.正常;
            }
        }
    }

    /// <summary>
    /// Phase handlers supplied by a subclass. 经过时间 calls the matching one on each tick of that
    /// phase, and some of them move 当前阶段 onward.
    /// </summary>
    public abstract void 等待玩家加入阶段处理(float deltaTime);

    public abstract void 战斗开始阶段处理();

    public abstract void 换牌阶段处理();

    public abstract void 换牌阶段结束处理();

    public abstract void 回合开始阶段处理();

    public abstract void 部署阶段处理();

    public abstract void 己方结束阶段处理();

    public abstract void 单位阶段结束处理();

    public abstract void 对垒结束阶段处理();

    public abstract void 战斗结束阶段处理();

    public abstract void 换牌阶段摸牌后同步状态(int index);

    public abstract void 换牌录像处理(playBattleData 换卡玩家, int CardGuid);

    /// <summary>
    /// Presentation hooks. Delay arguments are in seconds and let the subclass schedule animations
    /// after the state they depict has already been changed here.
    /// </summary>
    public abstract void 玩家受伤表现(int dam, int pindex, float 结算延迟, string 类型);

    public abstract void 单位受伤表现(int dam, 战场单位 target, float 结算延迟);

    public abstract void 单位行动表现(战场单位 atker, 攻击动作枚举 动作, float 延迟时间 = 0f);

    public abstract void 更新单位显示(战场单位 ut, float 结算延迟);

    public abstract void 拳头相撞动画();

    public abstract void 客户端更新手牌费用(playBattleData p, 手牌 item);

    public abstract void 客户端中心提示(string text, params object[] ps);

    public abstract void 客户端获得卡牌表现(int pINDEX, 手牌 card, float 延迟, 获得卡牌表现枚举 表现方式);

    public abstract void 客户端恢复法力表现(int index, int 剩余法力);

    public abstract void 客户端表现烧卡(int v, int item);

    public abstract void 客户端提示使用法术(dCard 相关卡牌, playBattleData owenPlayer, int 触发坐标X, int 触发坐标Y, float 提示时间);

    public abstract void 客户端表现对目标特效(int index, string 目标格特效ID, int 触发坐标X, int 触发坐标Y, int x, int y, float 结算延迟);

    public abstract void 心灵操控表现(战场单位 ut, int x, int y, float 结算延迟);

    public abstract void 客户端表现特效(int 触发坐标X, int 触发坐标Y, int index, string 触发特效ID);

    public abstract void 客户端表现结算效应(int 触发坐标X, int 触发坐标Y, int index, string 说明, int 说明参数, float 持续时间, dCard 相关卡牌, List<Vect> 影响区域 = null, 异能提示类型 type = 异能提示类型.烧卡);

    public abstract void 客户端表现暴露卡牌(int seeguid, playBattleData p, float delay);

    public abstract void 客户端提示单位静止异能(int x, int y, string key, float 结算延迟, params object[] ps);

    public abstract void 客户端表现冰封格子(int x, int y, float v);

    public abstract void 治疗单位表现(战场单位 target, int heal, float 动画时间);

    public abstract void 游戏结束(int 获胜方, 游戏结束原因 res = 游戏结束原因.玩家生命为0);

    public abstract void 死亡处理表现(战场单位 ut);

    /// <summary>
    /// Logging sink; the base version discards everything.
    /// </summary>
    public virtual void Logdebug(params object[] ptext)
    {
    }

    public virtual void 显示生成单位(int id, int x, int y, float 结算延迟, 单位生成表现枚举 表现)
    {
    }

    /// <summary>
    /// Creates a unit from the card template, puts it on the grid and plays its appearance. A
    /// non-system spawn counts as a new unit (its 自带BUFF is applied and it fades in), while a
    /// system spawn appears instantly without that buff.
    /// </summary>
    public 战场单位 生成战场单位(int Id, int X, int Y, float 结算延迟, bool 系统 = false)
    {
        战场单位 战场单位 = new 战场单位(DBtools.GetCardMod(Id), X, Y);
        Logdebug("生成单位：", 战场单位.单位模版.Name);
        单位入场(战场单位, X, Y, !系统);
        // Checked after entry so the unit just placed can complete the ninth cell.
        if (已铺满9格(战场单位.所属玩家INDEX))
        {
            铺满过9格[战场单位.所属玩家INDEX] = 1;
        }
        显示生成单位(Id, X, Y, 结算延迟, (!系统) ? 单位生成表现枚举.渐入 : 单位生成表现枚举.瞬间切换);
        return 战场单位;
    }

    /// <summary>
    /// Checks whether every cell on one side is occupied; index 0 scans columns 0–2 and any other
    /// index scans columns 3–5.
    /// </summary>
    private bool 已铺满9格(int index)
    {
        int 起始列 = index == 0 ? 0 : 3;
        for (int i = 起始列; i < 起始列 + 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (当前部署[i, j] == null)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Adds (In true) or removes (In false) the effect names of a 绑定触发效果 on every cell its areas
    /// cover, measured from (X, Y) and tied to unit UT. Leaving, buff expiry and re-entry call it
    /// with the same arguments and In false to undo an earlier registration, so the area rules here
    /// must stay symmetric.
    /// </summary>
    private void 注册触发事件(绑定触发效果 效果, int X, int Y, 战场单位 UT, bool In = true)
    {
        if (效果 == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(效果.效应_自身l))
        {
            触发效应容器容器表[X, Y].注册(效果.效应_自身l, In, UT);
        }
        if (!string.IsNullOrEmpty(效果.效应_自身2))
        {
            触发效应容器容器表[X, Y].注册(效果.效应_自身2, In, UT);
        }
        // Other two cells of column X; column X always lies on the owner's half.
        if (!string.IsNullOrEmpty(效果.效应_竖排友军))
        {
            for (int i = 0; i < 3; i++)
            {
                if (Y != i)
                {
                    触发效应容器容器表[X, i].注册(效果.效应_竖排友军, In, UT);
                }
            }
        }
        // Other cells of row Y on the owner's half. For example, X=4 and Y=1 registers (3,1) and
        // (5,1); the offset of 3 shifts the loop onto the right half.
        if (!string.IsNullOrEmpty(效果.效应_横排友军))
        {
            for (int j = 0; j < 3; j++)
            {
                if (X != j + ((X >= 3) ? 3 : 0))
                {
                    触发效应容器容器表[j + ((X >= 3) ? 3 : 0), Y].注册(效果.效应_横排友军, In, UT);
                }
            }
        }
        // Every cell of the opposing half, whether or not it is occupied.
        if (!string.IsNullOrEmpty(效果.效应_敌军))
        {
            for (int k = 0; k < 3; k++)
            {
                for (int l = 0; l < 3; l++)
                {
                    触发效应容器容器表[k + ((X < 3) ? 3 : 0), l].注册(效果.效应_敌军, In, UT);
                }
            }
        }
        // The three cells of row Y on the opposing half.
        if (!string.IsNullOrEmpty(效果.效应_对面横排敌军))
        {
            for (int m = 0; m < 3; m++)
            {
                触发效应容器容器表[m + ((X < 3) ? 3 : 0), Y].注册(效果.效应_对面横排敌军, In, UT);
            }
        }
        if (!string.IsNullOrEmpty(效果.效应_其他友军))
        {
            for (int x = ((X < 3) ? 0 : 3); x < 3 + ((X < 3) ? 0 : 3); x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    if (x != X || y != Y)
                    {
                        触发效应容器容器表[x, y].注册(效果.效应_其他友军, In, UT);
                    }
                }
            }
        }
        // Own-half cells at Manhattan distance 1; the column range keeps the effect from crossing
        // the centre line, so a unit at (2,1) reaches (1,1), (2,0) and (2,2) but not (3,1).
        if (!string.IsNullOrEmpty(效果.效应_十字友军))
        {
            for (int x = ((X < 3) ? 0 : 3); x < 3 + ((X < 3) ? 0 : 3); x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    if (Math.Abs(x - X) + Math.Abs(y - Y) == 1)
                    {
                        触发效应容器容器表[x, y].注册(效果.效应_十字友军, In, UT);
                    }
                }
            }
        }
        // Up to eight surrounding cells, clipped to rows 0–2 and to the owner's half.
        if (!string.IsNullOrEmpty(效果.效应_四周8格友军))
        {
            for (int x = X - 1; x < X + 2; x++)
            {
                if (x >= ((X < 3) ? 0 : 3) && x <= ((X < 3) ? 2 : 5))
                {
                    for (int y = Y - 1; y < Y + 2; y++)
                    {
                        if (y >= 0 && y <= 2 && (x != X || y != Y))
                        {
                            触发效应容器容器表[x, y].注册(效果.效应_四周8格友军, In, UT);
                        }
                    }
                }
            }
        }
        // Every cell on both halves except the source cell.
        if (!string.IsNullOrEmpty(效果.效应_全场))
        {
            for (int x = 0; x < 6; x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    if (x != X || y != Y)
                    {
                        触发效应容器容器表[x, y].注册(效果.效应_全场, In, UT);
                    }
                }
            }
        }
        // Returning here is the same as skipping the final block; nothing follows it.
        if (string.IsNullOrEmpty(效果.效应_上下两格))
        {
            return;
        }
        // Only the cells directly above and below in the same column, one or both depending on
        // whether Y is an edge row.
        for (int y = Y - 1; y < Y + 2; y++)
        {
            if (y >= 0 && y <= 2 && y != Y)
            {
                触发效应容器容器表[X, y].注册(效果.效应_上下两格, In, UT);
            }
        }
    }

    /// <summary>
    /// Per-tick driver. deltaTime advances the phase timers, realdt advances the round clock, and
    /// the switch runs the current phase, possibly moving to the next. 玩家状态已挑战次数 is only read when
    /// leaving 战斗开始阶段, to decide whether a mulligan phase happens.
    /// </summary>
    public void 经过时间(float deltaTime, float realdt,int 玩家状态已挑战次数)
	{
        阶段经过时间 += deltaTime;
        回合经过时间 += realdt;
        部署剩余时间 -= deltaTime;
        switch (当前阶段)
        {
            case 游戏阶段.等待玩家加入阶段:
                等待玩家加入阶段处理(deltaTime);
                break;
            case 游戏阶段.战斗开始阶段:
                // The start phase lasts two seconds of deltaTime before moving on.
                if (阶段经过时间 < 2f)
                {
                    break;
                }
                // With fewer than 3 challenges the mulligan is skipped; the 换牌阶段 case then jumps
                // straight to round start, which increments 回合数 and deals the opening hand itself.
                if (玩家状态已挑战次数<3)
                {
                    存在换牌阶段 = false;
                }
                当前阶段 = 游戏阶段.换牌阶段;
                阶段经过时间 = 0f;
                战斗开始阶段处理();
                break;
            case 游戏阶段.换牌阶段:
                if (!存在换牌阶段)
                {
                    当前阶段 = 游戏阶段.回合开始阶段;
                    break;
                }
                换牌剩余时间 -= deltaTime;
                // Forces round 1 so that 补给某玩家 below draws 初始手牌数 cards instead of one.
                回合数 = 1;
                for (int i = 0; i < 2; i++)
                {
                    // An empty hand means this player has not been dealt yet; dealing also
                    // restores mana, so the round-start case skips both while 存在换牌阶段 is still
                    // true.
                    if (玩家状态[i].CardInHand.Count == 0)
                    {
                        补给某玩家(玩家状态[i]);
                    }
                }
                换牌阶段处理();
                bool 真人都已换牌 = true;
                for (int j = 0; j < 2; j++)
                {
                    if (!玩家状态[j].是AI && !玩家状态[j].换牌结束)
                    {
                        真人都已换牌 = false;
                        break;
                    }
                }
                // Moves on once every human player has finished; AI players never need to.
                if (真人都已换牌)
                {
                    当前阶段 = 游戏阶段.回合开始阶段;
                }
                else if (!玩家状态[0].是AI && !玩家状态[1].是AI && 换牌剩余时间 < 0f)
                {
                    // The countdown ends the phase only when both sides are human; against an AI
                    // the phase waits for the human to finish.
                    当前阶段 = 游戏阶段.回合开始阶段;
                }
                break;
            case 游戏阶段.回合开始阶段:
                // Must run before 修正手牌费用, which reads the 上轮死亡数 values that this call copies from
                // the previous round.
                清算统计数字();
                // After a mulligan the round counter is already 1, so it is only advanced on
                // rounds that were not preceded by the mulligan phase. Without a mulligan, the
                // first round goes from 0 to 1 and 回合开始补给 draws the opening hand.
                if (!存在换牌阶段)
                {
                    回合数++;
                    回合经过时间 = 0f;
                }
                部署剩余时间 = 每回合时限;
                // Round 12 ends the battle instead of starting: higher life wins, and equal life
                // picks a winner at random.
                if (回合数 >= 最大回合数)
                {
                    if (玩家状态[0].生命 < 玩家状态[1].生命)
                    {
                        游戏结束(1, 游戏结束原因.回合数上限);
                    }
                    else if (玩家状态[0].生命 > 玩家状态[1].生命)
                    {
                        游戏结束(0, 游戏结束原因.回合数上限);
                    }
                    else
                    {
                        // The winner of a tie comes from a new generator seeded with the current
                        // millisecond, not from the battle's running sequence.
                        RD = new MersenneTwister(Math.Abs(DateTime.Now.Millisecond));
                        游戏结束(RD.Next(2), 游戏结束原因.回合数平局随机胜负);
                    }
                }
                else
                {
                    // The mulligan phase already drew cards and restored mana for this round.
                    if (!存在换牌阶段)
                    {
                        回合开始补给();
                    }
                    修正手牌费用();
                    部署前洞察();
                    当前阶段 = 游戏阶段.部署阶段;
                    阶段经过时间 = 0f;
                    回合开始阶段处理();
                    // Cleared at the end of the first round start, so every later round increments
                    // 回合数 and supplies both players.
                    存在换牌阶段 = false;
                }
                break;
            case 游戏阶段.部署阶段:
                部署阶段处理();
                break;
            case 游戏阶段.己方结束部署等待对手阶段:
                己方结束阶段处理();
                break;
            case 游戏阶段.对垒开始阶段:
                // A fresh coroutine each round; the next case steps it once per tick.
                unitproc = 对垒过程();
                当前阶段 = 游戏阶段.对垒动画阶段;
                break;
            case 游戏阶段.对垒动画阶段:
                // A negative 阶段经过时间 set by the coroutine delays the next step until deltaTime has
                // brought it back to zero. The values the coroutine yields are not read here.
                if (阶段经过时间 < 0f)
                {
                    break;
                }
                unitproc.MoveNext();
                break;
            case 游戏阶段.对垒结束阶段:
                // Waits one second in the end-of-combat phase before releasing the coroutine and
                // handing over to the subclass.
                if (阶段经过时间 < 1f)
                {
                    break;
                }
                unitproc = null;
                对垒结束阶段处理();
                break;
            case 游戏阶段.战斗结束阶段:
                战斗结束阶段处理();
                break;
        }
    }

    /// <summary>
    /// Runs each round before deployment. A unit's 部署前洞察 reveals that many cards from the
    /// opponent's hand, and its 部署前暴露 reveals that many from its owner's own hand.
    /// </summary>
    private void 部署前洞察()
    {
        战场单位[,] 部署 = 当前部署;
        int 列数 = 部署.GetLength(0);
        int 行数 = 部署.GetLength(1);
        for (int i = 0; i < 列数; i++)
        {
            for (int j = 0; j < 行数; j++)
            {
                战场单位 战场单位 = 部署[i, j];
                if (战场单位 != null)
                {
                    if (战场单位.数据.部署前洞察 > 0)
                    {
                        洞察(战场单位.数据.部署前洞察, 玩家状态[1 - 战场单位.所属玩家INDEX], 0f);
                        客户端表现对目标特效(战场单位.所属玩家INDEX, "dongcha", 战场单位.X, 战场单位.Y, 战场单位.X, 战场单位.Y, 0f);
                    }
                    if (战场单位.数据.部署前暴露 > 0)
                    {
                        洞察(战场单位.数据.部署前暴露, 玩家状态[战场单位.所属玩家INDEX], 0f);
                        客户端表现对目标特效(战场单位.所属玩家INDEX, "insight", 战场单位.X, 战场单位.Y, 战场单位.X, 战场单位.Y, 0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Player 1 is recomputed before player 0; each call only writes its own player's cards.
    /// </summary>
    private void 修正手牌费用()
    {
        修正某玩家手牌费用(玩家状态[1]);
        修正某玩家手牌费用(玩家状态[0]);
    }

    /// <summary>
    /// Recomputes each hand card's round-based cost modifier from current and last-round figures
    /// and pushes it to the client. The value is overwritten rather than accumulated. Example for
    /// 减双方手牌差: with 5 cards in pc's hand and 3 in the opponent's, the modifier is -5 + 3 = -2.
    /// </summary>
    private void 修正某玩家手牌费用(playBattleData pc)
    {
        foreach (手牌 value in pc.CardInHand.Values)
        {
            switch (value.模板.费用修正)
            {
                case 费用修正类型.减上轮我方受伤:
                    value.费用修正 = -pc.上轮受伤;
                    break;
                case 费用修正类型.减上轮我方死亡数:
                    value.费用修正 = -pc.上轮死亡数;
                    break;
                case 费用修正类型.减上轮敌方受伤:
                    value.费用修正 = -玩家状态[1 - pc.Index].上轮受伤;
                    break;
                case 费用修正类型.减上轮敌方死亡数:
                    value.费用修正 = -玩家状态[1 - pc.Index].上轮死亡数;
                    break;
                case 费用修正类型.减上轮生物死亡数:
                    // Counts last-round deaths on both sides together.
                    value.费用修正 = -玩家状态[0].上轮死亡数 - 玩家状态[1].上轮死亡数;
                    break;
                case 费用修正类型.减冰封数:
                    value.费用修正 = -冰封格数;
                    break;
                case 费用修正类型.减双方手牌差:
                    value.费用修正 = -pc.手牌数 + 玩家状态[1 - pc.Index].手牌数;
                    break;
                case 费用修正类型.减双方生物数差:
                    value.费用修正 = -pc.生物数 + 玩家状态[1 - pc.Index].生物数;
                    break;
                case 费用修正类型.减双方血量差:
                    value.费用修正 = -pc.生命 + 玩家状态[1 - pc.Index].生命;
                    break;
                case 费用修正类型.减我方手牌数:
                    value.费用修正 = -pc.手牌数;
                    break;
                case 费用修正类型.减我方生物数:
                    value.费用修正 = -pc.生物数;
                    break;
                case 费用修正类型.减我方血量:
                    value.费用修正 = -pc.生命;
                    break;
                case 费用修正类型.减敌方手牌数:
                    value.费用修正 = -玩家状态[1 - pc.Index].手牌数;
                    break;
                case 费用修正类型.减敌方生物数:
                    value.费用修正 = -玩家状态[1 - pc.Index].生物数;
                    break;
                case 费用修正类型.减敌方血量:
                    value.费用修正 = -玩家状态[1 - pc.Index].生命;
                    break;
                case 费用修正类型.加冰封数:
                    value.费用修正 = 冰封格数;
                    break;
                case 费用修正类型.加双方手牌差:
                    value.费用修正 = pc.手牌数 - 玩家状态[1 - pc.Index].手牌数;
                    break;
                case 费用修正类型.加双方生物数差:
                    value.费用修正 = pc.生物数 - 玩家状态[1 - pc.Index].生物数;
                    break;
                case 费用修正类型.加双方血量差:
                    value.费用修正 = pc.生命 - 玩家状态[1 - pc.Index].生命;
                    break;
                case 费用修正类型.加我方手牌数:
                    value.费用修正 = pc.手牌数;
                    break;
                case 费用修正类型.加我方生物数:
                    value.费用修正 = pc.生物数;
                    break;
                case 费用修正类型.加我方血量:
                    value.费用修正 = pc.生命;
                    break;
                case 费用修正类型.加敌方手牌数:
                    value.费用修正 = 玩家状态[1 - pc.Index].手牌数;
                    break;
                case 费用修正类型.加敌方生物数:
                    value.费用修正 = 玩家状态[1 - pc.Index].生物数;
                    break;
                case 费用修正类型.加敌方血量:
                    value.费用修正 = 玩家状态[1 - pc.Index].生命;
                    break;
                // The race rules give -1 or -2 while pc controls at least one unit of the named
                // race, and 0 otherwise; the first match ends the scan.
                case 费用修正类型.操控冬神生物减1费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.冬神使徒)
                        {
                            value.费用修正 = -1;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控冬神生物减2费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.冬神使徒)
                        {
                            value.费用修正 = -2;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控地狱生物减1费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.炼狱深渊)
                        {
                            value.费用修正 = -1;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控地狱生物减2费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.炼狱深渊)
                        {
                            value.费用修正 = -2;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控天港生物减1费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.天堂港)
                        {
                            value.费用修正 = -1;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控天港生物减2费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.天堂港)
                        {
                            value.费用修正 = -2;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控帝国生物减1费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.帝国公民)
                        {
                            value.费用修正 = -1;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控帝国生物减2费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.帝国公民)
                        {
                            value.费用修正 = -2;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控禅意生物减1费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.禅意谷)
                        {
                            value.费用修正 = -1;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控禅意生物减2费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.禅意谷)
                        {
                            value.费用修正 = -2;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控蛮石生物减1费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.蛮石旷野)
                        {
                            value.费用修正 = -1;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控蛮石生物减2费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.蛮石旷野)
                        {
                            value.费用修正 = -2;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控隐秘生物减1费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.隐秘者)
                        {
                            value.费用修正 = -1;
                            break;
                        }
                    }
                    break;
                case 费用修正类型.操控隐秘生物减2费:
                    value.费用修正 = 0;
                    foreach (战场单位 战场单位 in 当前部署)
                    {
                        if (战场单位 != null && 战场单位.所属玩家INDEX == pc.Index && 战场单位.单位模版.种族 == 种族枚举.隐秘者)
                        {
                            value.费用修正 = -2;
                            break;
                        }
                    }
                    break;
                // These kinds are changed incrementally elsewhere (per round in 补给某玩家, per
                // resolved spell in 法术触发), so recomputing them here would erase the running total.
                case 费用修正类型.每回合加1费:
                case 费用修正类型.每回合减1费:
                case 费用修正类型.正常:
                case 费用修正类型.每结算一次法术减1费:
                    break;
            }
            // Runs for every card, including unchanged ones, so the client always gets a refresh.
            客户端更新手牌费用(pc, value);
        }
    }

    /// <summary>
    /// Moves this round's per-side death counts into 上轮死亡数, then clears all per-round counters on
    /// players and on every unit on the grid. Clearing 已触发攻击前异能 lets each unit's pre-attack ability
    /// fire again in the new round.
    /// </summary>
    private void 清算统计数字()
    {
        本轮死亡数 = 0;
        玩家状态[0].上轮死亡数 = 本轮各方死亡数[0];
        本轮各方死亡数[0] = 0;
        玩家状态[1].上轮死亡数 = 本轮各方死亡数[1];
        本轮各方死亡数[1] = 0;
        本轮各方死亡单位[0] = new List<int>();
        本轮各方死亡单位[1] = new List<int>();
        玩家状态[0].本轮烧卡 = null;
        玩家状态[1].本轮烧卡 = null;
        战场单位[,] 部署 = 当前部署;
        int 列数 = 部署.GetLength(0);
        int 行数 = 部署.GetLength(1);
        for (int i = 0; i < 列数; i++)
        {
            for (int j = 0; j < 行数; j++)
            {
                战场单位 战场单位 = 部署[i, j];
                if (战场单位 != null)
                {
                    战场单位.本轮对生物造成伤害 = 0;
                    战场单位.本轮对敌玩家造成伤害 = 0;
                    战场单位.本轮受到伤害 = 0;
                    战场单位.本轮造成伤害 = 0;
                    战场单位.本轮受到新单位伤害 = 0;
                    战场单位.新进单位 = false;
                    战场单位.本轮伤害过自己的单位.Clear();
                    战场单位.本轮消灭单位数 = 0;
                    战场单位.已触发攻击前异能 = false;
                    战场单位.本轮攻击次数 = 0;
                }
            }
        }
    }

    /// <summary>
    /// Player 0 is supplied before player 1, so on equal terms player 0's draws and mana visuals
    /// come first.
    /// </summary>
    public void 回合开始补给()
    {
        Logdebug(回合数, "回合开始补给");
        补给某玩家(玩家状态[0]);
        补给某玩家(玩家状态[1]);
    }

    /// <summary>
    /// Per-round supply for one player: steps the cards whose cost drifts every round, draws (初始手牌数
    /// cards in round 1, otherwise one), then restores mana.
    /// </summary>
    private void 补给某玩家(playBattleData p)
    {
        foreach (手牌 value in p.CardInHand.Values)
        {
            switch (value.模板.费用修正)
            {
                case 费用修正类型.每回合减1费:
                    value.费用修正--;
                    break;
                case 费用修正类型.每回合加1费:
                    value.费用修正++;
                    break;
            }
            客户端更新手牌费用(p, value);
        }
        抓牌((回合数 == 1) ? p.初始手牌数 : 1, p);
        每轮法力回复(回合数, p);
    }

    /// <summary>
    /// Adds copies of random cards from the opponent's Deck array to p's hand. Returns the number
    /// of attempts counted, stopping early when p's hand is full or the opponent's library list is
    /// empty.
    /// </summary>
    internal int 从对手牌库抓牌(int 数量, playBattleData p)
    {
        int 已抓张数 = 0;
        playBattleData 对手 = 玩家状态[1 - p.Index];
        if (对手.Deck == null || 对手.Deck.Length == 0)
        {
            Logdebug(对手.名称, "：未配置牌库，无法抓牌");
            return 0;
        }
        for (int i = 0; i < 数量; i++)
        {
            if (p.CardInHand.Count >= p.最大手牌数)
            {
                Logdebug(p.名称, "：手牌上限，无法抓牌");
                客户端中心提示("战场提示_手牌上限无法抓牌", p.名称);
                break;
            }
            if (对手.CardInLib.Count == 0)
            {
                Logdebug(对手.名称, "：牌库已空无法抓牌");
                客户端中心提示("战场提示_无牌可抓", p.名称);
                break;
            }
            已抓张数++;
            int index = RD.Next(对手.Deck.Length);
            int 卡牌ID = 对手.Deck[index];
            玩家获得特定卡牌(p, 卡牌ID, 获得卡牌表现枚举.从牌库获得);
        }
        return 已抓张数;
    }

    /// <summary>
    /// Draws up to 数量 cards and returns how many draws were attempted. In random mode a random
    /// entry is removed from CardInLib. Otherwise the next Deck entry is taken in order, wrapping
    /// to the start, and the library list is not consumed. Both modes stop once the hand is full or
    /// CardInLib is empty.
    /// </summary>
    public int 抓牌(int 数量, playBattleData p, float delay = 0f)
    {
        if (p.Deck == null || p.Deck.Length == 0)
        {
            Logdebug(p.名称, "：无牌库配置，无法抓牌");
            客户端中心提示("paiku", p.名称);
            return 0;
        }
        int 已抓张数 = 0;
        for (int i = 0; i < 数量; i++)
        {
            if (p.CardInHand.Count >= p.最大手牌数)
            {
                Logdebug(p.名称,"：手牌上限，无法抓牌");
                客户端中心提示("战场提示_手牌上限无法抓牌", p.名称);
                break;
            }
            if (p.CardInLib.Count == 0)
            {
                Logdebug(p.名称, "：牌库已空无法抓牌");
                客户端中心提示("战场提示_无牌可抓", p.名称);
                break;
            }
            已抓张数++;
            if (p.随机抓牌)
            {
                int index = RD.Next(p.CardInLib.Count);
                int 随机卡牌ID = p.CardInLib[index];
                p.CardInLib.RemoveAt(index);
                玩家获得特定卡牌(p, 随机卡牌ID, 获得卡牌表现枚举.从牌库获得, delay);
                continue;
            }
            // Wrap-around example: with a 30-card Deck, after index 29 the next fixed draw uses
            // index 0 again.
            if (p.固定抓牌顺序 >= p.Deck.Length)
            {
                p.固定抓牌顺序 = 0;
            }
            int 顺序卡牌ID = p.Deck[p.固定抓牌顺序];
            p.固定抓牌顺序++;
            玩家获得特定卡牌(p, 顺序卡牌ID, 获得卡牌表现枚举.从牌库获得, delay);
        }
        return 已抓张数;
    }

    /// <summary>
    /// Mulligan for a human player. Each listed hand card is removed and recorded for replay, the
    /// same number of cards is drawn, and only then are the removed IDs put back into the library
    /// so the redraw cannot pick them. An unknown GUID aborts the call before any draw and leaves
    /// 换牌结束 unset. A null list keeps the hand and just confirms.
    /// </summary>
    public void 执行换卡(List<int> guids, playBattleData 换卡玩家)
    {
        List<int> 换出卡牌ID = new List<int>();
        if (换卡玩家.是AI)
        {
            return;
        }
        if (guids != null)
        {
            foreach (int guid in guids)
            {
                if (!换卡玩家.CardInHand.ContainsKey(guid))
                {
                    DBtools.DebugLog("换卡异常");
                    return;
                }
                换出卡牌ID.Add(换卡玩家.CardInHand[guid].ID);
                失去卡牌(换卡玩家, guid);
                换牌录像处理(换卡玩家, guid);
            }
            抓牌(guids.Count, 换卡玩家);
            foreach (int item in 换出卡牌ID)
            {
                换卡玩家.CardInLib.Add(item);
            }
        }
        换牌阶段摸牌后同步状态(换卡玩家.Index);
        换卡玩家.换牌结束 = true;
    }

    /// <summary>
    /// The three 搜寻 methods return the found card's template ID, or -1 when nothing was added.
    /// </summary>
    public int 搜寻传说(playBattleData p, float delay = 0f)
    {
        搜索条件 sp = (dCard mod) => mod.稀有度 == 卡牌稀有度.传说;
        return 根据条件搜索卡牌(p, delay, sp);
    }

    public int 搜寻法术(playBattleData p, float delay = 0f)
    {
        搜索条件 sp = (dCard mod) => mod.类型 == 卡牌类型.辅助;
        return 根据条件搜索卡牌(p, delay, sp);
    }

    public int 搜寻至少N费卡牌(playBattleData p, int 指定费用, float delay = 0f)
    {
        搜索条件 sp = (dCard mod) => mod.Cost >= 指定费用;
        return 根据条件搜索卡牌(p, delay, sp);
    }

    /// <summary>
    /// Tutor draw shared by the 搜寻 methods. It fails with -1 when there is no deck, the hand is
    /// full or the library is empty. Only in random mode does it pick uniformly among library cards
    /// that pass the filter, remove one copy and add it to the hand; in fixed-order mode it returns
    /// -1.
    /// </summary>
    private int 根据条件搜索卡牌(playBattleData p, float delay, 搜索条件 sp)
    {
        if (p.Deck == null || p.Deck.Length == 0)
        {
            Logdebug(p.名称, "：无牌库配置，无法抓牌");
            客户端中心提示("无牌库", p.名称);
            return -1;
        }
        if (p.CardInHand.Count >= p.最大手牌数)
        {
            Logdebug(p.名称, "：手牌上限，无法抓牌");
            客户端中心提示("战场提示_手牌上限无法抓牌", p.名称);
            return -1;
        }
        if (p.CardInLib.Count == 0)
        {
            Logdebug(p.名称, "：牌库已空无法抓牌");
            客户端中心提示("战场提示_无牌可抓", p.名称);
            return -1;
        }
        if (p.随机抓牌)
        {
            List<int> 符合条件卡牌 = new List<int>();
            foreach (int item in p.CardInLib)
            {
                dCard card = DBtools.GetCardMod(item);
                if (card != null && sp(card))
                {
                    符合条件卡牌.Add(item);
                }
            }
            if (符合条件卡牌.Count == 0)
            {
                return -1;
            }
            int 选中卡牌 = 符合条件卡牌[RD.Next(符合条件卡牌.Count)];
            // List.Remove deletes only the first copy, so duplicates of the same ID stay in the
            // library.
            p.CardInLib.Remove(选中卡牌);
            玩家获得特定卡牌(p, 选中卡牌, 获得卡牌表现枚举.从牌库获得, delay);
            return 选中卡牌;
        }
        return -1;
    }

    /// <summary>
    /// Adds a new hand card built from template ID and returns its GUID, or -1 when the hand is
    /// full or the template is not found. The GUID counter advances even when the template lookup
    /// fails.
    /// </summary>
    public int 玩家获得特定卡牌(playBattleData p, int ID, 获得卡牌表现枚举 表现方式, float 延迟 = 0f, bool 暴露 = false)
    {
        if (p.手牌数 >= p.最大手牌数)
        {
            客户端中心提示("战场提示_手牌上限无法抓牌", p.名称);
            return -1;
        }
        int gUID = 卡牌流水号++;
        dCard cardMod = DBtools.GetCardMod(ID);
        if (cardMod != null)
        {
            手牌 手牌 = new 手牌(gUID, cardMod, 暴露);
            p.CardInHand.Add(gUID, 手牌);
            Logdebug(p.名称, "：获得卡牌【", cardMod.Name, "】手牌数=", p.手牌数);
            客户端获得卡牌表现(p.Index, 手牌, 延迟, 表现方式);
            return gUID;
        }
        Logdebug(p.名称, "：获得卡牌异常ID=", ID);
        return -1;
    }

    /// <summary>
    /// Restores mana for the round: the base is 1 + 回合数 capped at 最大法力, plus the 我方额外法力 of p's own
    /// unsilenced units and the 敌方额外法力 of the opponent's unsilenced units, floored at 0. Example:
    /// round 3, 最大法力 10, one own unit with +1 gives min(10, 4) + 1 = 5. It also clears 结束部署 so the
    /// player can deploy again.
    /// </summary>
    public void 每轮法力回复(int 回合数, playBattleData p)
    {
        int 额外法力 = 0;
        战场单位[,] 部署 = 当前部署;
        int 列数 = 部署.GetLength(0);
        int 行数 = 部署.GetLength(1);
        for (int i = 0; i < 列数; i++)
        {
            for (int j = 0; j < 行数; j++)
            {
                战场单位 战场单位 = 部署[i, j];
                if (战场单位 != null)
                {
                    if (战场单位.所属玩家INDEX == p.Index && 战场单位.数据.我方额外法力 != 0 && 战场单位.数据.沉默 <= 0)
                    {
                        额外法力 += 战场单位.数据.我方额外法力;
                        客户端表现额外法力(p.Index, 战场单位.数据.我方额外法力, 战场单位.X, 战场单位.Y);
                    }
                    if (战场单位.所属玩家INDEX != p.Index && 战场单位.数据.敌方额外法力 != 0 && 战场单位.数据.沉默 <= 0)
                    {
                        额外法力 += 战场单位.数据.敌方额外法力;
                        客户端表现额外法力(p.Index, 战场单位.数据.敌方额外法力, 战场单位.X, 战场单位.Y);
                    }
                }
            }
        }
        p.剩余法力 = Math.Max(0, Math.Min(p.最大法力, 1 + 回合数) + 额外法力);
        p.本轮法力 = p.剩余法力;
        p.结束部署 = false;
        Logdebug(p.名称, "：回复法力：", p.剩余法力);
        客户端恢复法力表现(p.Index, p.剩余法力);
    }

    public virtual void 客户端表现额外法力(int 所属玩家INDEX, int 我方额外法力, int x, int y)
    {
    }

    /// <summary>
    /// Combat for one round as a coroutine. Each pause is made by setting 阶段经过时间 negative and
    /// yielding, which the driver honours before stepping again. The order is: burned cards,
    /// deployment of units, entry spells and abilities, the fist-clash animation, the first-strike
    /// pass over rows 0–2, the normal pass over rows 0–2, end-of-round spells and abilities,
    /// freezing, and expiry of round-only buffs. Any step can end the battle, and the coroutine
    /// stops as soon as the phase is 战斗结束阶段.
    /// </summary>
    private IEnumerator<float> 对垒过程()
    {
        if (玩家状态[0].本轮烧卡 != null)
        {
            客户端表现烧卡(0, 玩家状态[0].本轮烧卡.ID);
            阶段经过时间 = -1f;
            yield return 1f;
        }
        if (玩家状态[1].本轮烧卡 != null)
        {
            客户端表现烧卡(1, 玩家状态[1].本轮烧卡.ID);
            阶段经过时间 = -1f;
            yield return 1f;
        }
        // Longer pause when any unit was actually placed, so its entry animation can play.
        if (实施部署单位())
        {
            阶段经过时间 = -1.3f;
        }
        yield return 1f;
        // Spells resolve their triggers before units do only in the order they enter the queue;
        // the queue order by 结算顺序 decides the actual resolution order.
        法术触发(单位异能触发时机.法术_登场阶段);
        触发(单位异能触发时机.单位_登场阶段);
        IEnumerator<float> 登场效应 = 效应结算().GetEnumerator();
        bool 有登场效应 = false;
        while (登场效应.MoveNext())
        {
            float 登场拖延 = 登场效应.Current;
            有登场效应 = true;
            阶段经过时间 = -登场拖延;
            yield return 1f;
        }
        // Extra pause only if something resolved during entry.
        if (有登场效应)
        {
            阶段经过时间 = -0.7f;
            yield return 1f;
        }
        if (当前阶段 == 游戏阶段.战斗结束阶段)
        {
            yield break;
        }
        拳头相撞动画();
        阶段经过时间 = -1f;
        yield return 1f;
        // All first strikers across the three rows act before any normal attacker; 找出最前排单位 skips
        // first strikers in the later pass once they have attacked.
        for (int i = 0; i < 3; i++)
        {
            foreach (float 先攻拖延 in 单位行动(i, true))
            {
                阶段经过时间 = -先攻拖延;
                yield return 1f;
            }
            if (当前阶段 == 游戏阶段.战斗结束阶段)
            {
                yield break;
            }
        }
        for (int j = 0; j < 3; j++)
        {
            foreach (float 行动拖延 in 单位行动(j))
            {
                阶段经过时间 = -行动拖延;
                yield return 1f;
            }
            if (当前阶段 == 游戏阶段.战斗结束阶段)
            {
                yield break;
            }
        }
        法术触发(单位异能触发时机.法术_回合结束);
        触发(单位异能触发时机.单位_回合结束);
        bool 有回合结束效应 = false;
        foreach (float 决定拖延 in 效应结算())
        {
            有回合结束效应 = true;
            阶段经过时间 = -决定拖延;
            yield return 1f;
        }
        // Freezing buffs are applied after end-of-round effects resolve, so an effect that removes
        // a unit or changes a cell in that step decides whether the unit is frozen.
        if (触发冰封效果())
        {
            客户端中心提示("战场提示_冰封生效阶段提示");
            阶段经过时间 = -1f;
            yield return 1f;
        }
        if (有回合结束效应)
        {
            阶段经过时间 = -1f;
            yield return 1f;
        }
        战场单位[,] 部署 = 当前部署;
        int 列数 = 部署.GetLength(0);
        int 行数 = 部署.GetLength(1);
        for (int k = 0; k < 列数; k++)
        {
            for (int l = 0; l < 行数; l++)
            {
                战场单位 epert = 部署[k, l];
                if (epert == null)
                {
                    continue;
                }
                // FindAll makes a copy, so deleting buffs inside the loop does not disturb the
                // iteration. Each expired buff's triggers are unregistered from the unit's current
                // cell.
                foreach (UnitBuffMod item in epert.Buff列表.FindAll((UnitBuffMod x) => x.回合结束消失))
                {
                    epert.删除BUF(item);
                    注册触发事件(item.添加触发效应, epert.X, epert.Y, epert, In: false);
                    更新单位显示(epert, 0.05f);
                }
            }
        }
        // Only hands over to the end-of-combat phase if nothing in the round ended the battle.
        if (当前阶段 != 游戏阶段.战斗结束阶段)
        {
            单位阶段结束处理();
            阶段经过时间 = 0f;
            当前阶段 = 游戏阶段.对垒结束阶段;
        }
    }

    /// <summary>
    /// Applies one of two buffs to every unit standing on a cell whose state is not 正常; units of
    /// race 冬神使徒 get a different buff from the rest. Returns whether any unit was affected.
    /// </summary>
    private bool 触发冰封效果()
    {
        bool result = false;
        战场单位[,] 部署 = 当前部署;
        int 列数 = 部署.GetLength(0);
        int 行数 = 部署.GetLength(1);
        for (int i = 0; i < 列数; i++)
        {
            for (int j = 0; j < 行数; j++)
            {
                战场单位 战场单位 = 部署[i, j];
                if (战场单位 == null || 格子状态[战场单位.X, 战场单位.Y] == 格子状态枚举.正常)
                {
                    continue;
                }
                result = true;
                if (战场单位.单位模版.种族 == 种族枚举.冬神使徒)
                {
                    战场单位.添加BUF(DBtools.GetBuffMod(200000101));
                    客户端表现对目标特效(0, "buf_B", 战场单位.X, 战场单位.Y, 战场单位.X, 战场单位.Y, 0.4f);
                }
                else
                {
                    战场单位.添加BUF(DBtools.GetBuffMod(200000100));
                    客户端表现对目标特效(0, "nef_B", 战场单位.X, 战场单位.Y, 战场单位.X, 战场单位.Y, 0.4f);
                }
                更新单位显示(战场单位, 0.8f);
            }
        }
        return result;
    }

    /// <summary>
    /// Applies a buff and registers its triggers at the unit's cell. A silenced unit loses its
    /// whole 协战 bonus. Any new highest attack or life is recorded for the owner's side. A null buff
    /// does nothing.
    /// </summary>
    public void 操作BUFF(战场单位 ut, UnitBuffMod buf, float 结算延迟)
    {
        if (buf != null)
        {
            ut.添加BUF(buf);
            注册触发事件(buf.添加触发效应, ut.X, ut.Y, ut);
            if (ut.数据.沉默 > 0)
            {
                失去协战BUFF(ut, 所有: true, 结算延迟);
            }
            Logdebug(ut.单位模版.Name, "+BUFF", buf.ID, ":", buf.说明, "=", ut.数据.攻击, "/", ut.数据.生命);
            if (ut.数据.攻击 > 本次单位最高攻击力[ut.所属玩家INDEX])
            {
                本次单位最高攻击力[ut.所属玩家INDEX] = ut.数据.攻击;
            }
            if (ut.数据.生命 > 本次单位最高生命[ut.所属玩家INDEX])
            {
                本次单位最高生命[ut.所属玩家INDEX] = ut.数据.生命;
            }
            更新单位显示(ut, 结算延迟);
        }
    }

    /// <summary>
    /// Both players are always processed, since |= does not short-circuit; player 0's units enter
    /// the grid first.
    /// </summary>
    protected bool 实施部署单位()
    {
        bool result = false;
        result |= 实施部署某玩家单位(玩家状态[0]);
        result |= 实施部署某玩家单位(玩家状态[1]);
        return result;
    }

    /// <summary>
    /// Spends every planned card from the hand. Unit cards are spawned immediately and counted;
    /// spell cards are only counted and stay in 本轮部署方案 for 法术触发. Returns whether any unit was
    /// spawned.
    /// </summary>
    private bool 实施部署某玩家单位(playBattleData 玩家u)
    {
        bool result = false;
        玩家u.本轮使用生物牌数 = 0;
        玩家u.本轮施法数 = 0;
        for (int i = 0; i < 玩家u.本轮部署方案.Count; i++)
        {
            卡牌使用方案 卡牌使用方案 = 玩家u.本轮部署方案[i];
            失去卡牌(玩家u, 卡牌使用方案.卡牌guID);
            if (卡牌使用方案.单位类型)
            {
                result = true;
                玩家u.本轮使用生物牌数++;
                生成战场单位(卡牌使用方案.卡牌ID, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, 0f);
            }
            else
            {
                玩家u.本轮施法数++;
            }
        }
        玩家u.本轮部署方案.RemoveAll((卡牌使用方案 x) => x.单位类型);
        return result;
    }

    public virtual void 弃牌提示(int PCindex, float delay, dCard 相关卡牌)
    {
    }

    /// <summary>
    /// Discards a uniformly random hand card after showing it. Returns false when the hand is
    /// empty.
    /// </summary>
    public bool 随机失去卡牌(playBattleData 玩家u, float 延迟)
    {
        if (玩家u.手牌数 == 0)
        {
            Logdebug(玩家u.名称, "：没有手牌，无法弃牌");
            return false;
        }
        // Keys are copied into a list so one can be picked by index.
        List<int> 手牌GUID列表 = new List<int>();
        foreach (int key in 玩家u.CardInHand.Keys)
        {
            手牌GUID列表.Add(key);
        }
        int 弃牌GUID = 手牌GUID列表[RD.Next(手牌GUID列表.Count)];
        弃牌提示(玩家u.Index, 延迟, 玩家u.CardInHand[弃牌GUID].模板);
        失去卡牌(玩家u, 弃牌GUID, 失去卡牌表现枚举.被弃掉, 延迟);
        return true;
    }

    /// <summary>
    /// Removes a hand card and plays its loss. The card is looked up before removal so its name can
    /// be logged.
    /// </summary>
    public void 失去卡牌(playBattleData 玩家u, int GUID, 失去卡牌表现枚举 表现方式 = 失去卡牌表现枚举.正常, float 延迟 = 0f)
    {
        if (玩家u.手牌数 != 0)
        {
            Logdebug(玩家u.名称, "：失去卡牌【", 玩家u.CardInHand[GUID].模板.Name, "】，剩余手牌=", 玩家u.手牌数);
            玩家u.CardInHand.Remove(GUID);
            失去手牌客户端表现(玩家u, GUID, 表现方式, 延迟);
        }
    }

    public virtual void 失去手牌客户端表现(playBattleData 玩家u, int GUID, 失去卡牌表现枚举 表现方式, float 延迟)
    {
    }

    /// <summary>
    /// Resolves the spells left in each player's plan for one timing. Each qualifying spell queues
    /// its two effects (twice with 双重施法), possibly queues a return-to-hand event, and steps
    /// cost-per-spell cards. Its slot is then nulled so it never fires again, and after the loop
    /// the nulls are removed, which avoids shifting indices while iterating.
    /// </summary>
    private void 法术触发(单位异能触发时机 type)
    {
        for (int i = 0; i < 2; i++)
        {
            playBattleData playBattleData = 玩家状态[i];
            for (int j = 0; j < playBattleData.本轮部署方案.Count; j++)
            {
                卡牌使用方案 卡牌使用方案 = playBattleData.本轮部署方案[j];
                if (卡牌使用方案 == null || 卡牌使用方案.单位类型)
                {
                    continue;
                }
                dCard_Other dCard_Other = DBtools.GetCardMod(卡牌使用方案.卡牌ID) as dCard_Other;
                // C# evaluates == left to right, so this reads (type == 法术_登场阶段) == !回合结束结算: on
                // the entry call spells without 回合结束结算 fire, and on any other timing only spells
                // with it fire.
                if (type == 单位异能触发时机.法术_登场阶段 == !dCard_Other.回合结束结算)
                {
                    触发效应(playBattleData, dCard_Other.效应1, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, dCard_Other);
                    触发效应(playBattleData, dCard_Other.效应2, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, dCard_Other);
                    if (有多重施法(playBattleData))
                    {
                        触发效应(playBattleData, dCard_Other.效应1, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, dCard_Other);
                        触发效应(playBattleData, dCard_Other.效应2, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, dCard_Other);
                    }
                    // Only the first own unit found with 法术使用后回手 matters; one return event is
                    // queued per spell.
                    战场单位 战场单位 = 寻找法术释放后回手单位(playBattleData);
                    if (战场单位 != null)
                    {
                        EventMod mod = 根据法术卡牌生成回手效应(dCard_Other);
                        TriggeredEvent te = new TriggeredEvent(mod, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, playBattleData, dCard_Other, 战场单位);
                        Logdebug("触发法术释放后回手");
                        已触发效应加入(te);
                    }
                    foreach (手牌 value in playBattleData.CardInHand.Values)
                    {
                        if (value.模板.费用修正 == 费用修正类型.每结算一次法术减1费)
                        {
                            value.费用修正--;
                        }
                        客户端更新手牌费用(playBattleData, value);
                    }
                    playBattleData.本轮部署方案[j] = null;
                    Logdebug(playBattleData.名称, type, "，触发：", dCard_Other.Name);
                }
            }
            playBattleData.本轮部署方案.RemoveAll((卡牌使用方案 x) => x == null);
        }
    }

    /// <summary>
    /// Builds an unconditional event that gives the spell card back to its caster. It borrows the
    /// 结算顺序 of the spell's first non-empty effect so it lands in the same resolution bucket, or 99
    /// when the spell has none.
    /// </summary>
    private EventMod 根据法术卡牌生成回手效应(dCard_Other co)
    {
        EventMod eventMod = new EventMod();
        int 结算顺序 = 99;
        if (!string.IsNullOrEmpty(co.效应1))
        {
            结算顺序 = DBtools.GetEventMod(co.效应1).结算顺序;
        }
        else if (!string.IsNullOrEmpty(co.效应2))
        {
            结算顺序 = DBtools.GetEventMod(co.效应2).结算顺序;
        }
        eventMod.结算顺序 = 结算顺序;
        eventMod.条件 = 效应条件.无;
        eventMod.符合条件效应 = new 效应数据();
        eventMod.符合条件效应.无触发提示 = true;
        eventMod.符合条件效应.参数 = co.ID;
        eventMod.符合条件效应.效应时长 = 0.5f;
        eventMod.符合条件效应.效果 = 效应类型.自己获得固定卡牌;
        eventMod.符合条件效应.数据类型 = 效果数据.固定数值;
        eventMod.不符条件效应 = new 效应数据();
        eventMod.不符条件效应.效果 = 效应类型.无;
        return eventMod;
    }

    private 战场单位 寻找法术释放后回手单位(playBattleData 玩家u)
    {
        foreach (战场单位 item in 遍历某方单位(玩家u.Index))
        {
            if (item.数据.法术使用后回手 > 0)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// True when any unsilenced unit of the player has 双重施法; several such units still give only one
    /// extra cast.
    /// </summary>
    private bool 有多重施法(playBattleData 玩家u)
    {
        foreach (战场单位 战场单位 in 当前部署)
        {
            if (战场单位 != null && 战场单位.数据.双重施法 > 0 && 战场单位.数据.沉默 <= 0 && 战场单位.所属玩家INDEX == 玩家u.Index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks up an event template by name and queues it at (X, Y). For unit cards the event's
    /// subject is the unit now at (X, Y); for other cards it has none. An empty name or unknown
    /// template queues nothing.
    /// </summary>
    private void 触发效应(playBattleData 玩家u, string 效应模版名, int X, int Y, dCard co = null)
    {
        if (string.IsNullOrEmpty(效应模版名))
        {
            return;
        }
        EventMod eventMod = DBtools.GetEventMod(效应模版名);
        if (eventMod != null)
        {
            TriggeredEvent te = new TriggeredEvent(eventMod, X, Y, 玩家u, co, (co.类型 == 卡牌类型.生物) ? 当前部署[X, Y] : null);
            Logdebug(co.Name, "(x", X, "y", Y, ")，触发异能：", eventMod.名称);
            已触发效应加入(te);
        }
    }

    /// <summary>
    /// Keeps the queue sorted ascending by 结算顺序, inserting before the first entry with an equal or
    /// larger order. Example: adding A, B, C all with order 15 gives [C, B, A]; since 效应结算 reads
    /// from the end, they resolve A, B, C, in arrival order.
    /// </summary>
    private void 已触发效应加入(TriggeredEvent te)
    {
        if (已触发效应.Count == 0)
        {
            已触发效应.Add(te);
            return;
        }
        int 插入位置 = 已触发效应.FindIndex((TriggeredEvent x) => x.Mod.结算顺序 >= te.Mod.结算顺序);
        if (插入位置 >= 0)
        {
            已触发效应.Insert(插入位置, te);
        }
        else
        {
            已触发效应.Add(te);
        }
    }

    /// <summary>
    /// Fires one timing on every unit on the grid, scanning column by column.
    /// </summary>
    private void 触发(单位异能触发时机 type)
    {
        战场单位[,] 部署 = 当前部署;
        int 列数 = 部署.GetLength(0);
        int 行数 = 部署.GetLength(1);
        for (int i = 0; i < 列数; i++)
        {
            for (int j = 0; j < 行数; j++)
            {
                战场单位 atker = 部署[i, j];
                if (atker != null)
                {
                    个体单位触发异能(atker, type);
                }
            }
        }
    }

    /// <summary>
    /// Drains the event queue, yielding a delay in seconds after each step that needs one. It takes
    /// the highest 结算顺序 bucket at the end of the list, snapshots data for every event in it before
    /// resolving any, then resolves them. New events raised meanwhile are merged into the sorted
    /// queue. Deaths and the win check run only when the queue is empty, and deaths may queue
    /// further events, so the loop continues. It stops at once when the battle has been decided.
    /// </summary>
    private IEnumerable<float> 效应结算()
    {
        if (单位死亡结算())
        {
            yield return 0.5f;
        }
        if (游戏胜负结算())
        {
            yield break;
        }
        while (已触发效应.Count > 0)
        {
            TriggeredEvent tee = 已触发效应[已触发效应.Count - 1];
            int 当前顺序 = tee.Mod.结算顺序;
            List<TriggeredEvent> tl = new List<TriggeredEvent>();
            for (int i = 已触发效应.Count - 1; i >= 0; i--)
            {
                TriggeredEvent triggeredEvent = 已触发效应[i];
                if (triggeredEvent.Mod.结算顺序 != 当前顺序)
                {
                    break;
                }
                // The snapshot is taken for the whole bucket first so earlier events in the bucket
                // cannot change later ones' trigger-time data.
                triggeredEvent.记录触发时数据(this);
                tl.Add(triggeredEvent);
            }
            foreach (TriggeredEvent te in tl)
            {
                float dt = 结算效应(te);
                已触发效应.Remove(te);
                if (dt > 0f)
                {
                    yield return dt;
                }
            }
            if (已触发效应.Count > 0)
            {
                continue;
            }
            if (单位死亡结算())
            {
                yield return 0.5f;
            }
            if (游戏胜负结算())
            {
                break;
            }
        }
    }

    /// <summary>
    /// Resolves one event and returns the time its presentation needs. The trigger position follows
    /// the subject unit if it still has one, since units can be moved after queuing; otherwise the
    /// unit now on the trigger cell becomes the subject. Support spells without 无触发提示 always show
    /// their prompt for at least one second.
    /// </summary>
    private float 结算效应(TriggeredEvent te)
    {
        if (te.主体单位 != null)
        {
            te.触发坐标X = te.主体单位.X;
            te.触发坐标Y = te.主体单位.Y;
        }
        else
        {
            te.主体单位 = 当前部署[te.触发坐标X, te.触发坐标Y];
        }
        if (te.符合条件(this))
        {
            float 符合结算时间 = te.根据效果类型结算(this, te.Mod.符合条件效应, te.触发时参数_符合, te);
            if (te.相关卡牌 != null && te.相关卡牌.类型 == 卡牌类型.辅助 && !te.Mod.符合条件效应.无触发提示)
            {
                if (符合结算时间 <= 0f)
                {
                    符合结算时间 = 1f;
                }
                客户端提示使用法术(te.相关卡牌, te.OwenPlayer, te.触发坐标X, te.触发坐标Y, 符合结算时间);
            }
            return 符合结算时间;
        }
        float 不符结算时间 = te.根据效果类型结算(this, te.Mod.不符条件效应, te.触发时参数_不符, te);
        if (te.相关卡牌 != null && te.相关卡牌.类型 == 卡牌类型.辅助 && !te.Mod.不符条件效应.无触发提示)
        {
            if (不符结算时间 <= 0f)
            {
                不符结算时间 = 1f;
            }
            客户端提示使用法术(te.相关卡牌, te.OwenPlayer, te.触发坐标X, te.触发坐标Y, 不符结算时间);
        }
        return 不符结算时间;
    }

    /// <summary>
    /// Runs the attack exchange for row y. Two pointers walk from the centre outward (left from
    /// column 2 toward 0, right from 3 toward 5), and each turn the next eligible attacker on each
    /// side strikes. Pre-attack abilities fire once per unit per round. If they resolved anything,
    /// the pair is searched again without using an attack, because the board may have changed. A
    /// pointer only moves past a unit after it has attacked 额外攻击次数 + 1 times.
    /// </summary>
    protected IEnumerable<float> 单位行动(int y, bool 先攻 = false)
    {
        int 左方最前排 = 2;
        int 右方最前排 = 3;
        while (true)
        {
            战场单位 左方最前排单位 = null;
            战场单位 右方最前排单位 = null;
            // The pointers are passed by ref so columns already passed stay passed for the rest of
            // this row.
            找出最前排单位(y, 先攻, ref 右方最前排, ref 右方最前排单位, 5, 1);
            找出最前排单位(y, 先攻, ref 左方最前排, ref 左方最前排单位, 0, -1);
            if (左方最前排单位 == null && 右方最前排单位 == null)
            {
                break;
            }
            if (右方最前排单位 != null && !右方最前排单位.已触发攻击前异能)
            {
                个体单位触发异能(右方最前排单位, 单位异能触发时机.单位_攻击前);
                右方最前排单位.已触发攻击前异能 = true;
            }
            if (左方最前排单位 != null && !左方最前排单位.已触发攻击前异能)
            {
                个体单位触发异能(左方最前排单位, 单位异能触发时机.单位_攻击前);
                左方最前排单位.已触发攻击前异能 = true;
            }
            bool 有效应结算 = false;
            foreach (float 决定拖延时间 in 效应结算())
            {
                有效应结算 = true;
                yield return 决定拖延时间;
            }
            if (当前阶段 == 游戏阶段.战斗结束阶段)
            {
                yield break;
            }
            if (有效应结算)
            {
                continue;
            }
            if (右方最前排单位 != null)
            {
                右方最前排单位.本轮攻击次数++;
                // Example: with 额外攻击次数 1, the first attack makes the count 1 and the pointer
                // stays; the second makes it 2 and the pointer moves on.
                if (右方最前排单位.本轮攻击次数 > 右方最前排单位.数据.额外攻击次数)
                {
                    右方最前排++;
                }
            }
            if (左方最前排单位 != null)
            {
                左方最前排单位.本轮攻击次数++;
                if (左方最前排单位.本轮攻击次数 > 左方最前排单位.数据.额外攻击次数)
                {
                    左方最前排--;
                }
            }
            // A subclass can hold the exchange here; each yield of 0 resumes on the next tick.
            while (攻击前教学中(右方最前排单位, 左方最前排单位))
            {
                yield return 0f;
            }
            // The right unit strikes before the left, but deaths are only processed in 效应结算
            // afterwards, so both attacks land even if one kills the other.
            个体单位攻击(右方最前排单位);
            if (先攻 && 右方最前排单位 != null && 右方最前排单位.本轮攻击次数 == 1)
            {
                客户端提示单位静止异能(右方最前排单位.X, 右方最前排单位.Y, "头顶提示_先攻", 0f);
            }
            个体单位攻击(左方最前排单位);
            if (先攻 && 左方最前排单位 != null && 左方最前排单位.本轮攻击次数 == 1)
            {
                客户端提示单位静止异能(左方最前排单位.X, 左方最前排单位.Y, "头顶提示_先攻", 0f);
            }
            yield return 单位动画时间;
            foreach (float 攻击拖延时间 in 效应结算())
            {
                yield return 攻击拖延时间;
            }
            if (当前阶段 == 游戏阶段.战斗结束阶段)
            {
                yield break;
            }
            // Called even when a side had no attacker; 个体单位触发异能 ignores null.
            个体单位触发异能(右方最前排单位, 单位异能触发时机.单位_攻击后);
            个体单位触发异能(左方最前排单位, 单位异能触发时机.单位_攻击后);
            foreach (float 攻击后拖延时间 in 效应结算())
            {
                yield return 攻击后拖延时间;
            }
            if (当前阶段 == 游戏阶段.战斗结束阶段)
            {
                break;
            }
        }
    }

    public virtual void 表现异能产生卡牌(Vect 触发格, int ID, float 延迟)
    {
    }

    /// <summary>
    /// Base rule never pauses; a subclass returns true to keep the exchange waiting.
    /// </summary>
    protected virtual bool 攻击前教学中(战场单位 右方最前排单位, 战场单位 左方最前排单位)
    {
        return false;
    }

    /// <summary>
    /// Advances 最前排X in direction add until it finds an attacker, leaving the pointer on that unit
    /// or past max. Multiplying both sides by add makes one test serve both directions: for add =
    /// -1 and max = 0 it reads -X &lt;= 0, that is X &gt;= 0. Units with 守军 or no attack are
    /// skipped. In the first-strike pass only 先攻 units qualify; in the normal pass a 先攻 unit
    /// qualifies only if it has not attacked yet this round.
    /// </summary>
    private void 找出最前排单位(int y, bool 先攻, ref int 最前排X, ref 战场单位 最前排单位, int max, int add)
    {
        while (最前排X * add <= max * add)
        {
            战场单位 战场单位 = 当前部署[最前排X, y];
            if (战场单位 != null && 战场单位.数据.守军 <= 0 && 战场单位.数据.攻击 > 0)
            {
                if (先攻)
                {
                    if (战场单位.数据.先攻 > 0)
                    {
                        最前排单位 = 战场单位;
                        break;
                    }
                }
                else if (战场单位.数据.先攻 == 0 || 战场单位.本轮攻击次数 == 0)
                {
                    最前排单位 = 战场单位;
                    break;
                }
            }
            最前排X += add;
        }
    }

    /// <summary>
    /// Moves a unit to a given cell by leaving and re-entering, so its triggers and 协战 bonuses are
    /// recomputed at the new place. It always reports success.
    /// </summary>
    internal bool 转移单位(战场单位 ut, playBattleData owenPlayer, float 延迟, int 转移位置X, int 转移位置Y)
    {
        Logdebug(ut.单位模版.Name, " 转移单位");
        心灵操控表现(ut, 转移位置X, 转移位置Y, 延迟);
        单位离场(ut, 单位离场表现枚举.瞬间消失, 0f);
        单位入场(ut, 转移位置X, 转移位置Y);
        return true;
    }

    /// <summary>
    /// Moves an opposing unit to the free cell that mirrors its position, or the nearest free one
    /// on that side. Fails when the unit already belongs to owenPlayer or no cell is free.
    /// </summary>
    internal bool 心灵操控单位(战场单位 ut, playBattleData owenPlayer, float 延迟)
    {
        if (ut.所属玩家INDEX == owenPlayer.Index)
        {
            return false;
        }
        Vect vect = 寻找对应空格(ut.X, ut.Y);
        if (vect == null)
        {
            return false;
        }
        Logdebug(ut.单位模版.Name, " 被操控");
        心灵操控表现(ut, vect.X, vect.Y, 延迟);
        单位离场(ut, 单位离场表现枚举.无, 延迟);
        单位入场(ut, vect.X, vect.Y);
        return true;
    }

    /// <summary>
    /// Places a unit on the grid, counts it for its owner and registers its template triggers. A
    /// new unit then gets its 自带BUFF, which registers its own triggers through 操作BUFF. A returning
    /// unit re-registers the triggers of the buffs it kept, because leaving had removed them.
    /// Finally adjacency bonuses are updated.
    /// </summary>
    private void 单位入场(战场单位 ut, int X, int Y, bool 新单位 = false)
    {
        ut.已离场 = false;
        ut.X = X;
        ut.Y = Y;
        当前部署[X, Y] = ut;
        玩家状态[ut.所属玩家INDEX].生物数++;
        注册触发事件(ut.单位模版.绑定触发效应, X, Y, ut);
        Logdebug(ut.单位模版.Name, "(x", ut.X, "y", ut.Y, ") 进场");
        if (新单位)
        {
            if (ut.单位模版.自带BUFF > 0)
            {
                操作BUFF(ut, DBtools.GetBuffMod(ut.单位模版.自带BUFF), 0.1f);
            }
        }
        else
        {
            for (int i = 0; i < ut.Buff列表.Count; i++)
            {
                注册触发事件(ut.Buff列表[i].添加触发效应, ut.X, ut.Y, ut);
            }
        }
        引发协战(ut);
    }

    /// <summary>
    /// Each adjacent unsilenced unit with 协战 gains one stack for the newcomer, and the newcomer
    /// with 协战 gains one stack per occupied neighbour. Example: a unit with 协战 2 entering next to
    /// three units gains +6 attack and 协战数 6.
    /// </summary>
    private void 引发协战(战场单位 ut)
    {
        foreach (Vect item in 迭代相邻格(ut.X, ut.Y))
        {
            战场单位 战场单位 = 当前部署[item.X, item.Y];
            if (战场单位 != null && 战场单位.数据.协战 > 0 && 战场单位.数据.沉默 <= 0)
            {
                Logdebug("引发相邻单位协战 x", item.X, " y", item.Y, " =", 战场单位.单位模版.Name);
                添加协战BUFF(战场单位);
            }
        }
        if (ut.数据.协战 > 0 && ut.数据.沉默 <= 0)
        {
            int 相邻单位数 = 计算相邻单位数(ut.X, ut.Y);
            if (相邻单位数 > 0)
            {
                Logdebug("引发自身协战", 相邻单位数);
                添加协战BUFF(ut, 相邻单位数);
            }
        }
    }

    /// <summary>
    /// Counts occupied cells among the same-half neighbours given by 迭代相邻格.
    /// </summary>
    private int 计算相邻单位数(int x, int y)
    {
        int 相邻单位数 = 0;
        foreach (Vect item in 迭代相邻格(x, y))
        {
            if (当前部署[item.X, item.Y] != null)
            {
                相邻单位数++;
            }
        }
        return 相邻单位数;
    }

    /// <summary>
    /// Yields the orthogonal neighbours of (x, y) that lie on the same half; the centre line
    /// between columns 2 and 3 is never crossed. Example: (1,0) yields (2,0), (0,0) and (1,1);
    /// (2,2) yields only (1,2) and (2,1).
    /// </summary>
    private IEnumerable<Vect> 迭代相邻格(int x, int y)
    {
        if (x == 1 || x == 0)
        {
            yield return new Vect(x + 1, y);
        }
        else if (x == 5 || x == 4)
        {
            yield return new Vect(x - 1, y);
        }
        if (x == 1 || x == 2)
        {
            yield return new Vect(x - 1, y);
        }
        else if (x == 3 || x == 4)
        {
            yield return new Vect(x + 1, y);
        }
        if (y != 0)
        {
            yield return new Vect(x, y - 1);
        }
        if (y != 2)
        {
            yield return new Vect(x, y + 1);
        }
    }

    /// <summary>
    /// Removes 协战 attack: with 所有 the full accumulated 协战数, otherwise one stack equal to the
    /// current 协战 value.
    /// </summary>
    private void 失去协战BUFF(战场单位 nu, bool 所有 = false, float delay = 0f)
    {
        if (所有)
        {
            nu.数据.攻击 -= nu.协战数;
            nu.协战数 = 0;
        }
        else
        {
            nu.数据.攻击 -= nu.数据.协战;
            nu.协战数 -= nu.数据.协战;
        }
        更新单位显示(nu, delay);
    }

    /// <summary>
    /// Adds 协战 × 相邻单位数 to both attack and the 协战数 tally that 失去协战BUFF later subtracts.
    /// </summary>
    private void 添加协战BUFF(战场单位 ut, int 相邻单位数 = 1)
    {
        ut.协战数 += ut.数据.协战 * 相邻单位数;
        ut.数据.攻击 += ut.数据.协战 * 相邻单位数;
        客户端表现对目标特效(ut.所属玩家INDEX, "xiezhan", ut.X, ut.Y, ut.X, ut.Y, 0f);
        更新单位显示(ut, 0f);
    }

    /// <summary>
    /// Returns the mirror cell (5 - x, y) if empty. Otherwise it tries the 查询位置顺序 offsets around
    /// it, with the X offset reversed on the right half so positive offsets point toward the centre
    /// line. Rows outside 0–2 and cells across the centre are rejected, and null means no free cell
    /// was found. Example: mirror (4,1) occupied tries (3,1), then (5,1), then (4,2), (4,0), and so
    /// on.
    /// </summary>
    private Vect 寻找对应空格(int x, int y)
    {
        Vect 对称格 = new Vect(5 - x, y);
        if (当前部署[对称格.X, 对称格.Y] == null)
        {
            return 对称格;
        }
        foreach (Vect 偏移 in 查询位置顺序)
        {
            int 候选Y = 对称格.Y + 偏移.Y;
            if (候选Y > 2 || 候选Y < 0)
            {
                continue;
            }
            int 候选X = (对称格.X > 2) ? (对称格.X - 偏移.X) : (对称格.X + 偏移.X);
            if (候选X < 0 || 候选X > 5)
            {
                continue;
            }
            if (对称格.X > 2 && 候选X < 3)
            {
                continue;
            }
            if (对称格.X < 3 && 候选X > 2)
            {
                continue;
            }
            if (当前部署[候选X, 候选Y] == null)
            {
                return new Vect(候选X, 候选Y);
            }
        }
        return null;
    }

    /// <summary>
    /// Fires one timing for a unit that is on the grid and not silenced. The unit's cell container
    /// supplies the effect names, including effects other units registered onto that cell, and each
    /// is queued under the unit's owner. Death triggers still work because 单位死亡 calls this before
    /// the unit leaves the grid.
    /// </summary>
    public void 个体单位触发异能(战场单位 atker, 单位异能触发时机 type)
    {
        if (atker == null || 当前部署[atker.X, atker.Y] == null || atker.数据.沉默 > 0)
        {
            return;
        }
        // A dying unit with 传承 queues an event that passes the 传承 value to one random friendly
        // unit in the cross pattern around it.
        if (atker.数据.传承 > 0 && type == 单位异能触发时机.单位_死亡)
        {
            效应数据 符合条件效应 = new 效应数据
            {
                阵营 = 影响阵营.我方,
                范围 = 效应范围.十字,
                参数 = atker.数据.传承,
                数据类型 = 效果数据.固定数值,
                效应时长 = 2.1f,
                结算点延迟 = 1f,
                效果 = 效应类型.传承,
                方式 = 范围使用方式.范围内随机1,
                特效播放方式 = 特效播放方式枚举.每个目标格播放一次
            };
            EventMod mod = new EventMod
            {
                名称 = "传承",
                一次性 = false,
                说明文本 = "异能提示_传承",
                说明参数 = atker.数据.传承,
                条件 = 效应条件.无,
                结算顺序 = 15,
                符合条件效应 = 符合条件效应,
                不符条件效应 = new 效应数据
                {
                    效果 = 效应类型.无,
                    数据类型 = 效果数据.固定数值
                }
            };
            TriggeredEvent te = new TriggeredEvent(mod, atker.X, atker.Y, 玩家状态[atker.所属玩家INDEX], atker.单位模版, atker);
            Logdebug(atker.单位模版.Name, "x", atker.X, "y", atker.Y, "  触发传承");
            已触发效应加入(te);
        }
        List<触发效应关系> 触发关系列表 = 触发效应容器容器表[atker.X, atker.Y].Dic[type];
        if (触发关系列表.Count == 0)
        {
            return;
        }
        for (int i = 0; i < 触发关系列表.Count; i++)
        {
            触发效应关系 triggered = 触发关系列表[i];
            // One-shot effects are remembered by name on the registering unit, so each fires at
            // most once for that unit however many cells or timings reach it.
            if (triggered.mod.一次性 && triggered.所属 != null)
            {
                if (triggered.所属.已触发效应.Contains(triggered.mod.名称))
                {
                    continue;
                }
                triggered.所属.已触发效应.Add(triggered.mod.名称);
            }
            触发效应(玩家状态[atker.所属玩家INDEX], 触发关系列表[i].mod.名称, atker.X, atker.Y, atker.单位模版);
        }
    }

    /// <summary>
    /// Revives up to 数量 units of side Index that died this round onto cell (X, Y), choosing at
    /// random and removing each chosen ID from the per-round list so it cannot be revived twice.
    /// Because the target cell is filled by the first revival, a call revives at most one unit; a
    /// negative Index or an occupied cell revives none.
    /// </summary>
    internal int 复活本轮死亡单位(int 数量, int Index, float 结算点延迟, int X, int Y)
    {
        int 复活数 = 0;
        List<int> 死亡单位ID列表 = new List<int>();
        if (Index >= 0)
        {
            死亡单位ID列表 = 本轮各方死亡单位[Index];
        }
        for (int i = 0; i < 数量; i++)
        {
            if (死亡单位ID列表.Count == 0 || 当前部署[X, Y] != null)
            {
                return 复活数;
            }
            int index = RD.Next(死亡单位ID列表.Count);
            生成战场单位(死亡单位ID列表[index], X, Y, 结算点延迟);
            死亡单位ID列表.RemoveAt(index);
            复活数++;
        }
        return 复活数;
    }

    /// <summary>
    /// Swaps attack and life, keeping life at least 1. Example: 0/4 becomes 4/1 and 5/2 becomes
    /// 2/5.
    /// </summary>
    internal void 单位切换攻防(战场单位 ut, float 结算延迟)
    {
        int 生命 = ut.数据.生命;
        ut.数据.生命 = Math.Max(1, ut.数据.攻击);
        ut.数据.攻击 = 生命;
        Logdebug(ut.单位模版.Name, "  切换攻防=", ut.数据.攻击, "/", ut.数据.生命);
        更新单位显示(ut, 结算延迟);
    }

    /// <summary>
    /// Resolves one unit's attack along its row. Targets are the enemy units in that row that are
    /// not 虚体, ordered from the centre outward. With 穿透 the list stays empty and the blow goes
    /// straight to the enemy player. With 践踏, any attack left after a target is consumed carries
    /// over to the next target and finally to the player.
    /// </summary>
    protected void 个体单位攻击(战场单位 atker)
    {
        if (atker == null || 当前部署[atker.X, atker.Y] == null || atker.数据.守军 > 0 || atker.数据.攻击 <= 0)
        {
            return;
        }
        List<战场单位> 攻击目标列表 = new List<战场单位>();
        if (atker.数据.穿透 <= 0)
        {
            if (atker.X < 3)
            {
                for (int i = 3; i < 6; i++)
                {
                    战场单位 战场单位 = 当前部署[i, atker.Y];
                    if (战场单位 != null && 战场单位.数据.虚体 <= 0)
                    {
                        攻击目标列表.Add(战场单位);
                    }
                }
            }
            else
            {
                for (int i = 2; i >= 0; i--)
                {
                    战场单位 战场单位 = 当前部署[i, atker.Y];
                    if (战场单位 != null && 战场单位.数据.虚体 <= 0)
                    {
                        攻击目标列表.Add(战场单位);
                    }
                }
            }
        }
        else
        {
            客户端提示单位静止异能(atker.X, atker.Y, "头顶提示_穿透", 0f);
        }
        int 剩余攻击力 = 攻击单位(atker, (攻击目标列表.Count > 0) ? 攻击目标列表[0] : null, atker.数据.攻击);
        if (atker.数据.践踏 > 0)
        {
            bool 已践踏 = false;
            // Terminates because 攻击单位 returns 0 once the list is empty and the player is hit.
            while (剩余攻击力 > 0)
            {
                已践踏 = true;
                攻击目标列表.RemoveAt(0);
                Logdebug(atker.单位模版.Name, "  践踏，剩余攻击力=", 剩余攻击力);
                剩余攻击力 = 攻击单位(atker, (攻击目标列表.Count > 0) ? 攻击目标列表[0] : null, 剩余攻击力);
            }
            if (已践踏)
            {
                客户端提示单位静止异能(atker.X, atker.Y, "头顶提示_践踏", 0f);
            }
        }
    }

    /// <summary>
    /// Deals 剩余攻击力 to target, or to the enemy player when target is null, and returns the attack
    /// left over for trampling. Against a unit, 普攻护甲 soaks part of the blow. Example: attack 5 on a
    /// target with life 3 and 普攻护甲 1 uses 4, passes 3 to 单位受伤 and returns 1. If the armour soaks
    /// everything, nothing carries over.
    /// </summary>
    private int 攻击单位(战场单位 atker, 战场单位 target, int 剩余攻击力)
    {
        if (剩余攻击力 <= 0)
        {
            return 0;
        }
        单位行动表现(atker, 攻击动作枚举.普攻);
        卡牌数据 value = null;
        if (target == null)
        {
            Logdebug(atker.单位模版.Name, "(x", atker.X, "y", atker.Y, ")(", atker.数据.攻击, "/", atker.数据.生命, ")  攻击玩家");
            if (atker.数据.对国王额外伤害 > 0)
            {
                // A bonus of 100 or more counts as a bonus equal to the attacker's current attack.
                int 额外伤害 = (atker.数据.对国王额外伤害 >= 100) ? atker.数据.攻击 : atker.数据.对国王额外伤害;
                Logdebug(atker.单位模版.Name, "  对玩家额外伤害=", 额外伤害);
                客户端提示单位静止异能(atker.X, atker.Y, "头顶提示_对玩家伤害", 0.5f, 额外伤害);
                玩家受伤(1 - atker.所属玩家INDEX, 剩余攻击力 + 额外伤害, atker, 0.5f);
                if (atker.数据.回命 > 0)
                {
                    Logdebug(atker.单位模版.Name, "  回命");
                    客户端表现对目标特效(atker.所属玩家INDEX, "lifelink", atker.X, atker.Y, atker.X, atker.Y, 0.5f);
                    玩家回复生命(atker.所属玩家INDEX, 剩余攻击力 + 额外伤害, 0.5f);
                }
                return 0;
            }
            玩家受伤(1 - atker.所属玩家INDEX, 剩余攻击力, atker, 0.5f);
            // The stats lookup here runs only on the path without bonus damage.
            if (Player.玩家数据.卡牌数值统计.TryGetValue(atker.单位模版.ID, out value))
            {
                value.对玩家造成伤害 += 剩余攻击力;
            }
            if (atker.数据.回命 > 0)
            {
                Logdebug(atker.单位模版.Name, "  回命");
                客户端表现对目标特效(atker.所属玩家INDEX, "lifelink", atker.X, atker.Y, atker.X, atker.Y, 0.5f);
                玩家回复生命(atker.所属玩家INDEX, 剩余攻击力, 0.5f);
            }
            return 0;
        }
        Logdebug(atker.单位模版.Name, "(", atker.数据.攻击, "/", atker.数据.生命, ")  攻击对面单位：", target.单位模版.Name, "(", target.数据.攻击, "/", target.数据.生命, ")");
        int 目标护甲 = (target.数据.普攻护甲 <= 0) ? 0 : target.数据.普攻护甲;
        // Damage beyond life plus armour is not consumed, which is what leaves attack for
        // trampling.
        int 消耗攻击力 = Math.Min(target.数据.生命 + 目标护甲, 剩余攻击力);
        if (目标护甲 > 0)
        {
            客户端表现对目标特效(target.所属玩家INDEX, "hujia", target.X, target.Y, target.X, target.Y, 0.5f);
            if (消耗攻击力 <= 目标护甲)
            {
                return 0;
            }
        }
        单位受伤(atker, target, 消耗攻击力 - 目标护甲, 0.5f);
        if (atker.数据.死触 > 0)
        {
            客户端表现对目标特效(atker.所属玩家INDEX, "deathtouch", atker.X, atker.Y, target.X, target.Y, 0.5f);
            target.消灭印记 = true;
        }
        // Retaliation uses the target's attack reduced by the attacker's 普攻护甲; 单位受伤 ignores a
        // result of 0 or less.
        if (target.数据.受伤时反击 > 0)
        {
            int 攻击者护甲 = (atker.数据.普攻护甲 <= 0) ? 0 : atker.数据.普攻护甲;
            if (攻击者护甲 > 0)
            {
                客户端表现对目标特效(atker.所属玩家INDEX, "hujia", atker.X, atker.Y, atker.X, atker.Y, 0.5f);
            }
            单位受伤(target, atker, target.数据.攻击 - 攻击者护甲, 0.5f);
        }
        return 剩余攻击力 - 消耗攻击力;
    }

    /// <summary>
    /// Adds 费用修正 to the permanent cost modifier of up to 张数 distinct random hand cards; an enum
    /// value of 0 means no limit (99 cards). This modifier is separate from the per-round 费用修正 that
    /// 修正某玩家手牌费用 overwrites. Returns whether any card was changed.
    /// </summary>
    internal bool 修正费用(范围使用方式 张数, int 费用修正, playBattleData p, float delay)
    {
        int 已修正张数 = 0;
        List<int> 候选手牌GUID = new List<int>();
        foreach (手牌 value in p.CardInHand.Values)
        {
            候选手牌GUID.Add(value.GUID);
        }
        int 最多张数 = 99;
        if (张数 != 0)
        {
            最多张数 = (int)张数;
        }
        for (int i = 0; i < 最多张数; i++)
        {
            if (候选手牌GUID.Count == 0)
            {
                break;
            }
            已修正张数++;
            int index = RD.Next(候选手牌GUID.Count);
            int 选中GUID = 候选手牌GUID[index];
            候选手牌GUID.Remove(选中GUID);
            p.CardInHand[选中GUID].永久费用修正 += 费用修正;
            客户端更新手牌费用(p, p.CardInHand[选中GUID]);
        }
        return 已修正张数 > 0;
    }

    /// <summary>
    /// Same as 修正费用 but picks only cards not yet revealed and reveals each one it changes.
    /// </summary>
    internal bool 洞察并修正费用(范围使用方式 张数, int 费用修正, playBattleData p, float delay)
    {
        int 已修正张数 = 0;
        List<int> 候选手牌GUID = new List<int>();
        foreach (手牌 value in p.CardInHand.Values)
        {
            if (!value.暴露)
            {
                候选手牌GUID.Add(value.GUID);
            }
        }
        int 最多张数 = 99;
        if (张数 != 0)
        {
            最多张数 = (int)张数;
        }
        for (int i = 0; i < 最多张数; i++)
        {
            if (候选手牌GUID.Count == 0)
            {
                break;
            }
            已修正张数++;
            int index = RD.Next(候选手牌GUID.Count);
            int 选中GUID = 候选手牌GUID[index];
            候选手牌GUID.Remove(选中GUID);
            暴露指定手牌(p, delay, 选中GUID);
            p.CardInHand[选中GUID].永久费用修正 += 费用修正;
            客户端更新手牌费用(p, p.CardInHand[选中GUID]);
        }
        return 已修正张数 > 0;
    }

    /// <summary>
    /// Reveals up to 张数 distinct random cards that are not yet revealed; returns false when none
    /// were left to reveal.
    /// </summary>
    internal bool 洞察(int 张数, playBattleData p, float delay)
    {
        int 已暴露张数 = 0;
        List<int> 候选手牌GUID = new List<int>();
        foreach (手牌 value in p.CardInHand.Values)
        {
            if (!value.暴露)
            {
                候选手牌GUID.Add(value.GUID);
            }
        }
        for (int i = 0; i < 张数; i++)
        {
            if (候选手牌GUID.Count == 0)
            {
                break;
            }
            已暴露张数++;
            int index = RD.Next(候选手牌GUID.Count);
            int 选中GUID = 候选手牌GUID[index];
            候选手牌GUID.Remove(选中GUID);
            暴露指定手牌(p, delay, 选中GUID);
        }
        return 已暴露张数 > 0;
    }

    public void 暴露指定手牌(playBattleData p, float delay, int seeguid)
    {
        p.CardInHand[seeguid].暴露 = true;
        客户端表现暴露卡牌(seeguid, p, delay);
    }

    /// <summary>
    /// Copies a unit onto the free cell mirroring it. The copy re-applies each of the source's
    /// buffs, then takes the source's current life, and inherits the list of one-shot effects
    /// already used. It is not flagged as new, so 免疫新进单位伤害 does not apply to its attacks. Nothing
    /// happens if no free cell exists.
    /// </summary>
    internal void 克隆战场单位(战场单位 ut, float 延迟)
    {
        Vect vect = 寻找对应空格(ut.X, ut.Y);
        if (vect != null)
        {
            战场单位 战场单位 = new 战场单位(ut.单位模版, vect.X, vect.Y);
            单位入场(战场单位, vect.X, vect.Y);
            foreach (UnitBuffMod buff in ut.Buff列表)
            {
                操作BUFF(战场单位, buff, 延迟);
            }
            战场单位.数据.生命 = ut.数据.生命;
            战场单位.新进单位 = false;
            战场单位.已触发效应 = new List<string>();
            if (ut.已触发效应 != null)
            {
                foreach (string item in ut.已触发效应)
                {
                    战场单位.已触发效应.Add(item);
                }
            }
            显示生成单位(战场单位.单位模版.ID, vect.X, vect.Y, 延迟, 单位生成表现枚举.克隆);
        }
    }

    /// <summary>
    /// Damages a player. It records the damage on the attacking unit and in the card stats, lowers
    /// life and adds to 上轮受伤, then fires each side's reaction timing on all of that side's units.
    /// Zero damage does nothing and returns false.
    /// </summary>
    public bool 玩家受伤(int pIndex, int Dam, 战场单位 atker, float 结算延迟)
    {
        if (Dam == 0)
        {
            return false;
        }
        if (atker != null)
        {
            atker.本轮造成伤害 += Dam;
            if (pIndex != atker.所属玩家INDEX)
            {
                atker.本轮对敌玩家造成伤害 += Dam;
                if (Player.玩家数据.卡牌数值统计.TryGetValue(atker.单位模版.ID, out data))
                {
                    data.对玩家造成伤害 += Dam;
                }
            }
        }
        玩家状态[pIndex].生命 -= Dam;
        玩家状态[pIndex].上轮受伤 += Dam;
        foreach (战场单位 己方单位 in 遍历某方单位(pIndex))
        {
            个体单位触发异能(己方单位, 单位异能触发时机.单位_我方受伤时);
        }
        foreach (战场单位 敌方单位 in 遍历某方单位(1 - pIndex))
        {
            个体单位触发异能(敌方单位, 单位异能触发时机.单位_敌方受伤时);
        }
        Logdebug(玩家状态[pIndex].名称, "：受伤", Dam, " =", 玩家状态[pIndex].生命);
        玩家受伤表现(Dam, pIndex, 结算延迟, "受伤");
        return true;
    }

    /// <summary>
    /// Heals a player. One own unit with 己方无法获得生命 or one enemy unit with 敌方无法获得生命 blocks it. Any
    /// own 双倍获得生命 unit doubles it once; two such units still give ×2, not ×4. Zero healing does
    /// nothing and returns false.
    /// </summary>
    public bool 玩家回复生命(int pIndex, int HEAL, float 结算延迟)
    {
        if (HEAL == 0)
        {
            return false;
        }
        if (有获得生命禁止单位(pIndex))
        {
            return false;
        }
        if (有获得生命加倍单位(pIndex))
        {
            HEAL *= 2;
        }
        玩家状态[pIndex].生命 += HEAL;
        Logdebug(玩家状态[pIndex].名称, "：获得生命:", HEAL, "  剩余：", 玩家状态[pIndex].生命);
        玩家受伤表现(-HEAL, pIndex, 结算延迟, "回复");
        foreach (战场单位 己方单位 in 遍历某方单位(pIndex))
        {
            个体单位触发异能(己方单位, 单位异能触发时机.单位_我方获得生命时);
        }
        foreach (战场单位 敌方单位 in 遍历某方单位(1 - pIndex))
        {
            个体单位触发异能(敌方单位, 单位异能触发时机.单位_敌方获得生命时);
        }
        return true;
    }

    private bool 有获得生命禁止单位(int pIndex)
    {
        foreach (战场单位 己方单位 in 遍历某方单位(pIndex))
        {
            if (己方单位.数据.己方无法获得生命 > 0)
            {
                return true;
            }
        }
        foreach (战场单位 敌方单位 in 遍历某方单位(1 - pIndex))
        {
            if (敌方单位.数据.敌方无法获得生命 > 0)
            {
                return true;
            }
        }
        return false;
    }

    private bool 有获得生命加倍单位(int pIndex)
    {
        foreach (战场单位 己方单位 in 遍历某方单位(pIndex))
        {
            if (己方单位.数据.双倍获得生命 > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lazily yields one side's units, column by column over columns index*3 to index*3+2.
    /// </summary>
    private IEnumerable<战场单位> 遍历某方单位(int index)
    {
        int 起始列 = index * 3;
        for (int i = 起始列; i < 起始列 + 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (当前部署[i, j] != null)
                {
                    yield return 当前部署[i, j];
                }
            }
        }
    }

    /// <summary>
    /// Applies damage to a unit. Flat 护甲 is subtracted first and absorbs hits no larger than
    /// itself. Units flagged 免疫新进单位伤害 ignore attackers that entered this round. A lethal hit only
    /// marks the unit; removal waits for 单位死亡结算, so the unit can still act within the same step.
    /// Example: 4 damage against 护甲 1 deals 3.
    /// </summary>
    public void 单位受伤(战场单位 atker, 战场单位 target, int 实际伤害, float 结算延迟)
    {
        if (实际伤害 <= 0)
        {
            return;
        }
        int 目标护甲 = (target.数据.护甲 <= 0) ? 0 : target.数据.护甲;
        if (目标护甲 > 0)
        {
            if (实际伤害 <= 目标护甲)
            {
                Logdebug(target.单位模版.Name, "(x", target.X, "y", target.Y, ")  受到伤害", 实际伤害, "被护甲抵抗", Math.Min(实际伤害, 目标护甲));
                客户端提示单位静止异能(target.X, target.Y, "头顶提示_护甲抵抗", 结算延迟, Math.Min(实际伤害, 目标护甲));
                return;
            }
            实际伤害 -= 目标护甲;
        }
        if (atker != null)
        {
            if (target.数据.免疫新进单位伤害 > 0 && atker.新进单位)
            {
                Logdebug(target.单位模版.Name, "(x", target.X, "y", target.Y, ")  受到伤害", 实际伤害, "免疫新单位伤害");
                客户端提示单位静止异能(target.X, target.Y, "头顶提示_免疫新单位伤害", 结算延迟);
                return;
            }
            atker.本轮造成伤害 += 实际伤害;
            atker.本轮对生物造成伤害 += 实际伤害;
            target.本轮伤害过自己的单位.Add(atker);
            if (atker.新进单位)
            {
                target.本轮受到新单位伤害 += 实际伤害;
            }
        }
        target.本轮受到伤害 += 实际伤害;
        target.数据.生命 -= 实际伤害;
        Logdebug(target.单位模版.Name, "(x", target.X, "y", target.Y, ")  受到伤害", 实际伤害, "=", target.数据.攻击, "/", target.数据.生命);
        if (target.数据.生命 <= 0)
        {
            Logdebug(target.单位模版.Name, "(x", target.X, "y", target.Y, ")  标记被消灭");
            target.消灭印记 = true;
        }
        else
        {
            个体单位触发异能(target, 单位异能触发时机.单位_受伤时);
        }
        单位受伤表现(实际伤害, target, 结算延迟);
    }

    public virtual void 表现复制单位到手牌(战场单位 ut, float 算出延迟时间)
    {
    }

    /// <summary>
    /// Raises life to exactly heal when it is below that value; heal is a target life, not an
    /// amount added. Example: life 2 and heal 5 sets 5 and reports 3 healed. Returns false if life
    /// is already at or above heal.
    /// </summary>
    public bool 治疗单位(战场单位 target, int heal, float 延迟)
    {
        if (target.数据.生命 >= heal)
        {
            return false;
        }
        int 实际治疗量 = heal - target.数据.生命;
        target.数据.生命 = heal;
        Logdebug(target.单位模版.Name, "(x", target.X, "y", target.Y, ")  回复生命至", heal);
        治疗单位表现(target, 实际治疗量, 延迟);
        return true;
    }

    /// <summary>
    /// Removes every marked or zero-life unit first, and only then lets the survivors react, once
    /// per death. A survivor whose side lost 2 units while the other side lost 1 fires 其他单位死亡 three
    /// times, 其他友军死亡 twice and 其他敌军死亡 once. Returns whether anyone died.
    /// </summary>
    protected virtual bool 单位死亡结算()
    {
        int 死亡数 = 0;
        int[] 各方死亡数 = new int[2];
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                战场单位 战场单位 = 当前部署[i, j];
                if (战场单位 == null)
                {
                    continue;
                }
                if (战场单位.消灭印记 || 战场单位.数据.生命 <= 0)
                {
                    死亡数++;
                    各方死亡数[战场单位.所属玩家INDEX]++;
                    Logdebug(战场单位.单位模版.Name, "(x", i, "y", j, ")  死亡");
                    单位死亡(战场单位);
                }
            }
        }
        if (死亡数 > 0)
        {
            战场单位[,] 部署 = 当前部署;
            int 列数 = 部署.GetLength(0);
            int 行数 = 部署.GetLength(1);
            for (int k = 0; k < 列数; k++)
            {
                for (int l = 0; l < 行数; l++)
                {
                    战场单位 存活单位 = 部署[k, l];
                    if (存活单位 != null)
                    {
                        for (int m = 0; m < 各方死亡数[存活单位.所属玩家INDEX]; m++)
                        {
                            个体单位触发异能(存活单位, 单位异能触发时机.单位_其他单位死亡);
                            个体单位触发异能(存活单位, 单位异能触发时机.单位_其他友军死亡);
                        }
                        for (int n = 0; n < 各方死亡数[1 - 存活单位.所属玩家INDEX]; n++)
                        {
                            个体单位触发异能(存活单位, 单位异能触发时机.单位_其他单位死亡);
                            个体单位触发异能(存活单位, 单位异能触发时机.单位_其他敌军死亡);
                        }
                    }
                }
            }
        }
        return 死亡数 > 0;
    }

    /// <summary>
    /// Checks both players at once, so a mutual kill becomes a random result instead of a win for
    /// whichever side is checked first.
    /// </summary>
    private bool 游戏胜负结算()
    {
        if (玩家状态[0].生命 <= 0 && 玩家状态[1].生命 <= 0)
        {
            RD = new MersenneTwister(Math.Abs(DateTime.Now.Millisecond));
            游戏结束(RD.Next(2), 游戏结束原因.平局随机胜负);
            return true;
        }
        if (玩家状态[0].生命 <= 0)
        {
            游戏结束(1, 游戏结束原因.玩家生命为0);
            return true;
        }
        if (玩家状态[1].生命 <= 0)
        {
            游戏结束(0, 游戏结束原因.玩家生命为0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Kills a unit. Its death ability fires while it still occupies its cell. The death is counted
    /// for the round and the battle, and every unit that damaged it this round gets a kill. Then it
    /// leaves the grid and its life is pinned to 0.
    /// </summary>
    public void 单位死亡(战场单位 ut)
    {
        个体单位触发异能(ut, 单位异能触发时机.单位_死亡);
        本轮死亡数++;
        本轮各方死亡数[ut.所属玩家INDEX]++;
        if (本轮各方死亡单位[ut.所属玩家INDEX] == null)
        {
            本轮各方死亡单位[ut.所属玩家INDEX] = new List<int>();
        }
        本轮各方死亡单位[ut.所属玩家INDEX].Add(ut.单位模版.ID);
        总死亡数++;
        for (int i = 0; i < ut.本轮伤害过自己的单位.Count; i++)
        {
            ut.本轮伤害过自己的单位[i].本轮消灭单位数++;
            if (Player.玩家数据.卡牌数值统计.TryGetValue(ut.本轮伤害过自己的单位[i].单位模版.ID, out data))
            {
                data.杀死单位数量++;
            }
        }
        单位离场(ut);
        客户端表现结算效应(ut.X, ut.Y, ut.所属玩家INDEX, "异能提示_阵亡", 0, 0.5f, ut.单位模版, null, 异能提示类型.单位死亡);
        死亡处理表现(ut);
        ut.数据.生命 = 0;
    }

    /// <summary>
    /// Takes a unit off the grid. Its template and buff triggers are unregistered from its current
    /// cell, the owner's unit count drops and the cell is cleared. Adjacent 协战 units lose one stack
    /// each, and the leaving unit loses all of its own. A second call on a unit already gone is
    /// ignored.
    /// </summary>
    public void 单位离场(战场单位 ut, 单位离场表现枚举 表现方式 = 单位离场表现枚举.渐隐消失, float 表现延迟时间 = 0f)
    {
        if (ut == null || ut.已离场)
        {
            return;
        }
        注册触发事件(ut.单位模版.绑定触发效应, ut.X, ut.Y, ut, In: false);
        for (int i = 0; i < ut.Buff列表.Count; i++)
        {
            注册触发事件(ut.Buff列表[i].添加触发效应, ut.X, ut.Y, ut, In: false);
        }
        玩家状态[ut.所属玩家INDEX].生物数--;
        当前部署[ut.X, ut.Y] = null;
        Logdebug(ut.单位模版.Name, "(x", ut.X, "y", ut.Y, ")  离场");
        if (表现方式 != 单位离场表现枚举.无)
        {
            单位离场表现(ut, 表现延迟时间, 表现方式);
        }
        // Runs after the cell is cleared but uses the unit's unchanged X and Y, so neighbours are
        // found relative to the vacated cell.
        foreach (Vect item in 迭代相邻格(ut.X, ut.Y))
        {
            战场单位 战场单位 = 当前部署[item.X, item.Y];
            if (战场单位 != null && 战场单位.数据.协战 > 0 && 战场单位.数据.沉默 <= 0)
            {
                失去协战BUFF(战场单位, 所有: false, 表现延迟时间);
                if (表现方式 != 单位离场表现枚举.系统)
                {
                    客户端表现对目标特效(ut.所属玩家INDEX, "losxiezhan", 战场单位.X, 战场单位.Y, 战场单位.X, 战场单位.Y, 0f);
                }
            }
        }
        if (ut.数据.协战 > 0 && ut.数据.沉默 <= 0)
        {
            失去协战BUFF(ut, 所有: true, 表现延迟时间);
        }
        ut.已离场 = true;
    }

    public virtual void 单位离场表现(战场单位 战场单位, float 表现延迟时间, 单位离场表现枚举 表现方式)
    {
    }

    /// <summary>
    /// Swaps a unit with the first occupied neighbour in 迭代相邻格 order. Both leave before either
    /// enters so the cells are free and triggers and 协战 are rebuilt for the new positions. Returns
    /// the neighbour swapped with, or null if there is none.
    /// </summary>
    internal 战场单位 相邻换位(战场单位 ut, float 结算延迟)
    {
        foreach (Vect item in 迭代相邻格(ut.X, ut.Y))
        {
            战场单位 战场单位 = 当前部署[item.X, item.Y];
            if (战场单位 != null)
            {
                心灵操控表现(战场单位, ut.X, ut.Y, 结算延迟);
                单位离场(战场单位, 单位离场表现枚举.无, 结算延迟);
                单位离场(ut, 单位离场表现枚举.无, 结算延迟);
                单位入场(战场单位, ut.X, ut.Y);
                单位入场(ut, item.X, item.Y);
                return 战场单位;
            }
        }
        return null;
    }
}
