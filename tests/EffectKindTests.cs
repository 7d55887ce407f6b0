/*
 * Checks each effect kind of the data's events in the server's battle. For every kind except 无, it
 * takes the first event whose matching effect has that kind, and the first card that uses that
 * event as a unit's own trigger or as a spell's effect. It builds a fixed board, queues the event,
 * resolves the queue with 结算, then asserts that kind's change to the board. Data is loaded once in
 * the static constructor, and the class shares the "游戏数据" collection so it does not run alongside
 * the other loaders of the same statics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Each effect kind of the data's events, resolved through TriggeredEvent on a board set up by the
// rules' own code, in the server's own battle (no presentation).
[Collection("游戏数据")]
public class EffectKindTests
{
    /// <summary>The server's battle, with its death step at hand.</summary>
    class 战场 : ServerBattle
    {
        /// <summary>
        /// Exposes the death step so a test can run it after marking units with 消灭印记.
        /// </summary>
        public bool 死亡结算() { return 单位死亡结算(); }
    }

    /// <summary>
    /// Runs once before first use, loading the configuration; ??= keeps a save that another test
    /// has already set.
    /// </summary>
    static EffectKindTests()
    {
        GameDatas.初始化();
        GameDatas.读取配置();
        Player.玩家数据 ??= new 玩家存档数据();
    }

    // Both players hold three cards of a deck of every card; player 0 lost a unit this round and has
    // one at (2,1); player 1 has 巨石投手 (4/3) at (3,1) and 帝国新兵 (1/2) at (4,0).
    static 战场 新战场()
    {
        // The fixed seed 5 makes draws and random picks repeat from run to run.
        战场 bs = new 战场 { RD = new MersenneTwister(5) };
        int[] 全部卡牌 = GameDatas.Cards_Dic.Keys.ToArray();
        for (int i = 0; i < 2; i++)
        {
            bs.玩家状态[i] = new playBattleData(i) { 名称 = "P" + i, 生命 = 30, 随机抓牌 = true, Deck = 全部卡牌, CardInLib = 全部卡牌.ToList() };
            bs.本轮各方死亡单位[i] = new List<int>();
            // Each side draws 3 from a library holding every card once, so the library holds the
            // card count minus 3.
            bs.抓牌(3, bs.玩家状态[i]);
        }
        // The unit is killed at once so that 本轮各方死亡单位[0] has an entry for 复活本轮死亡单位 to bring back.
        bs.生成战场单位(1001, 0, 0, 0f).消灭印记 = true;
        bs.死亡结算();
        bs.生成战场单位(1001, 2, 1, 0f);
        bs.生成战场单位(1104, 3, 1, 0f);
        bs.生成战场单位(1001, 4, 0, 0f);
        return bs;
    }

    // As BattleState.结算效应 does, for every queued effect.
    static float 结算(战场 bs)
    {
        float wait = 0f;
        // Works on a copy taken in reverse, from the last queued effect to the first, so the queue
        // can be cleared at the end; effects queued while resolving are not resolved in this pass.
        foreach (TriggeredEvent te in Enumerable.Reverse(bs.已触发效应.ToList()))
        {
            te.记录触发时数据(bs);
            if (te.主体单位 != null)
            {
                te.触发坐标X = te.主体单位.X;
                te.触发坐标Y = te.主体单位.Y;
            }
            else
            {
                // With no subject unit, as for a spell, whatever stands at the trigger cell
                // becomes the subject, which may be null.
                te.主体单位 = bs.当前部署[te.触发坐标X, te.触发坐标Y];
            }
            // Resolves with the matching or non-matching effect and its parameters, and sums the
            // returned wait times.
            wait += te.符合条件(bs) ? te.根据效果类型结算(bs, te.Mod.符合条件效应, te.触发时参数_符合, te)
                : te.根据效果类型结算(bs, te.Mod.不符条件效应, te.触发时参数_不符, te);
        }
        bs.已触发效应.Clear();
        return wait;
    }

    static IEnumerable<战场单位> 单位(战场 bs, int side)
    {
        // Flattens the 2D grid, skipping empty cells.
        return bs.当前部署.Cast<战场单位>().Where(u => u != null && u.所属玩家INDEX == side);
    }

    public static IEnumerable<object[]> 效应类型表()
    {
        return Enum.GetValues<效应类型>().Where(k => k != 效应类型.无).Select(k => new object[] { k });
    }

    [Theory]
    [MemberData(nameof(效应类型表))]
    public void 每种效应按其名改变战场(效应类型 kind)
    {
        // First throws if no event or card uses the kind, so every kind needs data behind it.
        EventMod mod = GameDatas.Events_Dic.Values.First(e => e.符合条件效应.效果 == kind);
        dCard card = GameDatas.Cards_Dic.Values.First(c => (c as dCard_Unit)?.绑定触发效应?.效应_自身l == mod.名称
            || (c as dCard_Other)?.效应1 == mod.名称 || (c as dCard_Other)?.效应2 == mod.名称);
        战场 bs = 新战场();
        playBattleData 我 = bs.玩家状态[0], 敌 = bs.玩家状态[1];
        int 我手牌 = 我.手牌数, 敌手牌 = 敌.手牌数, 我单位 = 我.生物数, 敌单位 = 敌.生物数;
        战场单位 友军 = bs.当前部署[2, 1], 敌军 = bs.当前部署[3, 1];
        int 敌军总生命 = 单位(bs, 1).Sum(u => u.数据.生命);
        战场单位 主体 = null;
        if (card is dCard_Other spell)
        {
            // Enemy-area spells trigger at (3,1) on the enemy 巨石投手; others trigger at (0,1), which
            // is empty after the setup's death.
            int x = spell.区域类型 == 区域类型.敌区域 ? 3 : 0;
            bs.已触发效应.Add(new TriggeredEvent(mod, x, 1, 我, card, null));
        }
        else
        {
            // Placed at (1,1), next to the friendly unit at (2,1).
            主体 = bs.生成战场单位(card.ID, 1, 1, 0f);
            if (kind == 效应类型.治疗单位)
            {
                // 3 damage first gives the heal something to restore.
                bs.单位受伤(null, 主体, 3, 0f);
            }
            // Death-timed events fire through the death step; all others fire at the event's own
            // timing.
            if (mod.触发时机 == 单位异能触发时机.单位_死亡)
            {
                主体.消灭印记 = true;
                bs.死亡结算();
            }
            else
            {
                bs.个体单位触发异能(主体, mod.触发时机);
            }
        }

        Assert.Equal(mod.符合条件效应.效应时长, 结算(bs));
        // New cards are taken to be those past the hand's earlier count.
        List<手牌> 新牌 = 我.CardInHand.Values.Skip(我手牌).ToList();
        switch (kind)
        {
            case 效应类型.自己获得固定卡牌:
                Assert.Equal(mod.符合条件效应.参数, Assert.Single(新牌).ID);
                break;
            case 效应类型.抓牌:
            case 效应类型.从对手牌库抓牌:
                Assert.Single(新牌);
                // For example, with N cards the library starts at N - 3; 抓牌 takes one more from
                // it, while drawing from the opponent's library leaves it at N - 3.
                Assert.Equal(GameDatas.Cards_Dic.Count - 3 - (kind == 效应类型.抓牌 ? 1 : 0), 我.CardInLib.Count);
                break;
            case 效应类型.搜寻传说:
                Assert.Equal(卡牌稀有度.传说, Assert.Single(新牌).模板.稀有度);
                break;
            case 效应类型.搜寻法术:
                Assert.Equal(卡牌类型.辅助, Assert.Single(新牌).模板.类型);
                break;
            case 效应类型.搜寻至少N费卡牌:
                Assert.True(Assert.Single(新牌).模板.Cost >= 6);
                break;
            case 效应类型.随机弃牌:
                Assert.Equal(敌手牌 - 1, 敌.手牌数);
                break;
            case 效应类型.洞察手牌:
                Assert.Equal(2, 敌.CardInHand.Values.Count(c => c.暴露));
                break;
            case 效应类型.修正手牌费用:
            case 效应类型.洞察并修正费用:
                手牌 加费 = Assert.Single(敌.CardInHand.Values, c => c.永久费用修正 == 1);
                Assert.Equal(kind == 效应类型.洞察并修正费用, 加费.暴露);
                break;
            case 效应类型.玩家受伤:
                // 30 - 1 = 29, and the heal below gives 30 + 1 = 31.
                Assert.Equal(29, 敌.生命);
                break;
            case 效应类型.玩家回复生命:
                Assert.Equal(31, 我.生命);
                break;
            case 效应类型.传承:
                // The friend is a 1001, which is 1/2, so the inheritance adds +1/+1 for 2/3.
                Assert.Equal((2, 3), (友军.数据.攻击, 友军.数据.生命));
                break;
            case 效应类型.单位受伤:
                Assert.Equal(敌军总生命 - 1, 单位(bs, 1).Sum(u => u.数据.生命));
                break;
            case 效应类型.治疗单位:
                Assert.Equal(主体.单位模版.数据.生命, 主体.数据.生命);
                break;
            case 效应类型.消灭单位:
                // The kill only marks the unit; the death step empties (3,1).
                bs.死亡结算();
                Assert.Null(bs.当前部署[3, 1]);
                break;
            case 效应类型.添加BUFF:
                Assert.Equal(2, 友军.数据.攻击);
                Assert.Contains(DBtools.GetBuffMod(mod.符合条件效应.参数), 主体.Buff列表);
                break;
            case 效应类型.召唤单位:
            case 效应类型.复活本轮死亡单位:
            case 效应类型.克隆单位:
                // +2 counts the unit placed at (1,1) plus the one summoned, revived or cloned.
                Assert.Equal(我单位 + 2, 我.生物数);
                Assert.Equal(敌单位, 敌.生物数);
                break;
            case 效应类型.单位回手:
                Assert.Null(bs.当前部署[3, 1]);
                Assert.Equal(1104, 敌.CardInHand.Values.Last().ID);
                break;
            case 效应类型.复制单位到手牌:
                Assert.Contains(Assert.Single(新牌).ID, new[] { 1001, 1104 });
                Assert.Equal(敌单位, 敌.生物数);
                break;
            case 效应类型.心灵操控:
                Assert.Equal(0, 敌军.所属玩家INDEX);
                Assert.Same(敌军, bs.当前部署[敌军.X, 敌军.Y]);
                break;
            case 效应类型.转移单位:
                Assert.Null(bs.当前部署[1, 1]);
                // The subject moves one cell from (1,1), and the grid holds it at its new cell.
                Assert.Equal(1, Math.Abs(主体.X - 1) + Math.Abs(主体.Y - 1));
                Assert.Same(主体, bs.当前部署[主体.X, 主体.Y]);
                break;
            case 效应类型.相邻换位:
                Assert.Same(主体, bs.当前部署[2, 1]);
                Assert.Same(友军, bs.当前部署[1, 1]);
                break;
            case 效应类型.切换攻防:
                // The 4/3 巨石投手 becomes 3/4.
                Assert.Equal((3, 4), (敌军.数据.攻击, 敌军.数据.生命));
                break;
            case 效应类型.冰封格子:
                Assert.Equal(1, bs.双方冰封格数[1]);
                Assert.Equal(1, bs.格子状态.Cast<格子状态枚举>().Count(s => s == 格子状态枚举.冰封));
                break;
            default:
                // A kind added to the enum without a case here fails the test.
                Assert.Fail("no check for " + kind);
                break;
        }
    }

    [Fact]
    public void 范围内没有目标的效应不改变战场也不等待()
    {
        战场 bs = 新战场();
        bs.单位离场(bs.当前部署[3, 1]);
        bs.单位离场(bs.当前部署[4, 0]);
        // Both enemy units are removed first, so 1002's entry ability finds no target: no wait,
        // and the enemy stays at 30.
        bs.个体单位触发异能(bs.生成战场单位(1002, 1, 1, 0f), 单位异能触发时机.单位_登场阶段);

        Assert.Equal(0f, 结算(bs));
        Assert.Equal(30, bs.玩家状态[1].生命);
    }
}
