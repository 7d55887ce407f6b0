/*
 * Holds one triggered battle effect: the cell, player, card and unit that set it off, plus the two
 * numbers fixed when it fires. 记录触发时数据 must run at trigger time so numbers based on this round's
 * deaths use that moment's count. 符合条件 tells whether the mod's condition holds, and 根据效果类型结算 then
 * picks targets for a given effect data, applies it to each and asks BattleState for the client
 * display. The board is 6 by 3 cells, columns 0-2 being player 0's side and 3-5 player 1's; a
 * player target is written as (index, -1).
 */
using System;
using System.Collections.Generic;

// A triggered effect waiting in BattleState.已触发效应 to resolve.
public class TriggeredEvent
{
    public EventMod Mod;

    /// <summary>
    /// Cell that set the event off; it is the centre for range checks and the start point of the
    /// client effects.
    /// </summary>
    public int 触发坐标X;

    public int 触发坐标Y;

    public playBattleData OwenPlayer;

    public dCard 相关卡牌;

    public 战场单位 主体单位;

    /// <summary>
    /// Filled by 记录触发时数据 from Mod.符合条件效应 and Mod.不符条件效应; zero until then.
    /// </summary>
    public int 触发时参数_符合;

    public int 触发时参数_不符;

    public TriggeredEvent(EventMod mod, int x, int y, playBattleData owner, dCard card, 战场单位 subject)
    {
        Mod = mod;
        触发坐标X = x;
        触发坐标Y = y;
        OwenPlayer = owner;
        相关卡牌 = card;
        主体单位 = subject;
    }

    public void 记录触发时数据(BattleState bs)
    {
        // Both numbers are fixed now: with 参数 2 and three units dead this round, a 每个本轮死亡单位 effect
        // stores 6 however many die later; other data types keep 参数 as it is.
        触发时参数_符合 = 计算参数(bs, Mod.符合条件效应);
        触发时参数_不符 = 计算参数(bs, Mod.不符条件效应);
    }

    private static int 计算参数(BattleState bs, 效应数据 eff)
    {
        switch (eff.数据类型)
        {
            case 效果数据.每个本轮死亡单位:
                return eff.参数 * bs.本轮死亡数;
            default:
                return eff.参数;
        }
    }

    /// <summary>
    /// Only the two listed conditions are checked and any other counts as met; the damage condition
    /// is false when there is no subject unit.
    /// </summary>
    public bool 符合条件(BattleState bs)
    {
        switch (Mod.条件)
        {
            case 效应条件.本轮施放过法术:
                return OwenPlayer.本轮施法数 > 0;
            case 效应条件.主体本轮受过伤害:
                return 主体单位 != null && 主体单位.本轮受到伤害 > 0;
            default:
                return true;
        }
    }

    /// <summary>
    /// Resolves eff with the given number and returns its 效应时长, or 0 when the effect is 无 or finds
    /// no target. Targeting, effects and display all go through te, the event passed in.
    /// </summary>
    public float 根据效果类型结算(BattleState bs, 效应数据 eff, int 参数, TriggeredEvent te)
    {
        if (eff.效果 == 效应类型.无)
        {
            return 0f;
        }
        List<Vect> 目标 = te.选择目标(bs, eff);
        if (目标.Count == 0)
        {
            return 0f;
        }
        // Units are looked up once before any effect runs, so an effect on one target does not
        // change which unit a later target refers to; player targets map to null.
        List<战场单位> 目标单位 = 目标.ConvertAll((Vect v) => (v.Y < 0) ? null : bs.当前部署[v.X, v.Y]);
        List<Vect> 影响区域 = new List<Vect>();
        for (int i = 0; i < 目标.Count; i++)
        {
            Vect v = 目标[i];
            te.实施效果(bs, eff, 参数, v, 目标单位[i]);
            if (v.Y >= 0)
            {
                // Only board cells go into the area shown to the client; when there are none, null
                // is passed instead.
                影响区域.Add(v);
            }
            bs.客户端表现对目标特效(te.OwenPlayer.Index, eff.目标格特效ID, te.触发坐标X, te.触发坐标Y, v.X, v.Y, eff.结算点延迟);
        }
        if (!eff.无触发提示)
        {
            // The hint shows as helpful when the effect aims at the owner's side and as harmful
            // otherwise.
            bs.客户端表现结算效应(te.触发坐标X, te.触发坐标Y, te.OwenPlayer.Index, te.Mod.说明文本, 参数, eff.效应时长, te.相关卡牌,
                (影响区域.Count > 0) ? 影响区域 : null, (eff.阵营 == 影响阵营.我方) ? BattleState.异能提示类型.有益 : BattleState.异能提示类型.有害);
        }
        return eff.效应时长;
    }

    // The players (index, -1) or the cells in range on the 阵营's side, in board order; then as many
    // as 方式 names (0 = all) drawn from bs.RD, so that the server draws the same ones.
    private List<Vect> 选择目标(BattleState bs, 效应数据 eff)
    {
        List<Vect> list = new List<Vect>();
        // Effect values up to 玩家回复生命 aim at a player, never at a cell, and use no random draw.
        if (eff.效果 <= 效应类型.玩家回复生命)
        {
            // 1 - Index gives the other player, so player indexes are 0 and 1.
            list.Add(new Vect((eff.阵营 == 影响阵营.我方) ? OwenPlayer.Index : (1 - OwenPlayer.Index), -1));
            return list;
        }
        for (int x = 0; x < 6; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                // A cell passes only if its side matches the wanted camp and it lies in range of
                // the trigger cell.
                bool 我方格 = ((x < 3) ? 0 : 1) == OwenPlayer.Index;
                if (我方格 != (eff.阵营 == 影响阵营.我方) || !在范围内(eff.范围, x, y))
                {
                    continue;
                }
                switch (eff.效果)
                {
                    // Placing effects need an empty cell, freezing needs a normal cell, and every
                    // other effect needs a unit there.
                    case 效应类型.召唤单位:
                    case 效应类型.复活本轮死亡单位:
                    case 效应类型.转移单位:
                        if (bs.当前部署[x, y] == null)
                        {
                            list.Add(new Vect(x, y));
                        }
                        break;
                    case 效应类型.冰封格子:
                        if (bs.格子状态[x, y] == 格子状态枚举.正常)
                        {
                            list.Add(new Vect(x, y));
                        }
                        break;
                    default:
                        if (bs.当前部署[x, y] != null)
                        {
                            list.Add(new Vect(x, y));
                        }
                        break;
                }
            }
        }
        if (eff.方式 == 范围使用方式.全部)
        {
            return list;
        }
        List<Vect> picked = new List<Vect>();
        // Each pick is removed from the list, so no cell is drawn twice: with 方式 worth 2 and five
        // candidates two distinct cells come back, with one candidate only one.
        for (int i = 0; i < (int)eff.方式 && list.Count > 0; i++)
        {
            int index = bs.RD.Next(list.Count);
            picked.Add(list[index]);
            list.RemoveAt(index);
        }
        return picked;
    }

    private bool 在范围内(效应范围 范围, int x, int y)
    {
        switch (范围)
        {
            case 效应范围.十字:
                // From (1,1) the cross is (1,1), (0,1), (2,1), (1,0) and (1,2); after the side
                // filter, an enemy cross from (2,1) for player 0 leaves only (3,1).
                return Math.Abs(x - 触发坐标X) + Math.Abs(y - 触发坐标Y) <= 1;
            case 效应范围.单格:
                return x == 触发坐标X && y == 触发坐标Y;
            case 效应范围.横排:
                // A whole row across both sides; the side filter in 选择目标 then keeps three of its
                // six cells.
                return y == 触发坐标Y;
            default:
                return true;
        }
    }

    private void 实施效果(BattleState bs, 效应数据 eff, int 参数, Vect v, 战场单位 ut)
    {
        // p is set only for a player target; cases that use p expect such a target, since for a
        // cell it is null.
        playBattleData p = (v.Y < 0) ? bs.玩家状态[v.X] : null;
        float delay = eff.结算点延迟;
        // A unit's own ability is dealt by it; a spell's by no unit.
        战场单位 来源 = (相关卡牌 != null && 相关卡牌.类型 == 卡牌类型.生物) ? 主体单位 : null;
        switch (eff.效果)
        {
            case 效应类型.自己获得固定卡牌:
                bs.表现异能产生卡牌(new Vect(触发坐标X, 触发坐标Y), 参数, delay);
                bs.玩家获得特定卡牌(p, 参数, BattleState.获得卡牌表现枚举.直接出现, delay);
                break;
            case 效应类型.传承:
                // The event carries only the dead unit's 传承 amount: the heir gains that much attack and life.
                ut.数据.攻击 += 参数;
                ut.数据.生命 += 参数;
                bs.更新单位显示(ut, delay);
                break;
            case 效应类型.抓牌:
                bs.抓牌(参数, p, delay);
                break;
            case 效应类型.从对手牌库抓牌:
                bs.从对手牌库抓牌(参数, p);
                break;
            case 效应类型.搜寻传说:
                bs.搜寻传说(p, delay);
                break;
            case 效应类型.搜寻法术:
                bs.搜寻法术(p, delay);
                break;
            case 效应类型.搜寻至少N费卡牌:
                bs.搜寻至少N费卡牌(p, 参数, delay);
                break;
            case 效应类型.随机弃牌:
                for (int i = 0; i < 参数; i++)
                {
                    bs.随机失去卡牌(p, delay);
                }
                break;
            case 效应类型.洞察手牌:
                bs.洞察(参数, p, delay);
                break;
            case 效应类型.修正手牌费用:
                bs.修正费用(eff.方式, 参数, p, delay);
                break;
            case 效应类型.洞察并修正费用:
                bs.洞察并修正费用(eff.方式, 参数, p, delay);
                break;
            case 效应类型.玩家受伤:
                bs.玩家受伤(p.Index, 参数, 来源, delay);
                break;
            case 效应类型.玩家回复生命:
                bs.玩家回复生命(p.Index, 参数, delay);
                break;
            case 效应类型.单位受伤:
                bs.单位受伤(来源, ut, 参数, delay);
                break;
            case 效应类型.治疗单位:
                // Healing is capped at the template's life: with template life 5, current life 3
                // and 参数 4 the unit is set to 5.
                bs.治疗单位(ut, Math.Min(ut.单位模版.数据.生命, ut.数据.生命 + 参数), delay);
                break;
            case 效应类型.消灭单位:
                // Only marks the unit; nothing in this method removes it from the board.
                ut.消灭印记 = true;
                break;
            case 效应类型.添加BUFF:
                bs.操作BUFF(ut, DBtools.GetBuffMod(参数), delay);
                break;
            case 效应类型.召唤单位:
                bs.生成战场单位(参数, v.X, v.Y, delay);
                break;
            case 效应类型.复活本轮死亡单位:
                // Revives one unit for each chosen empty cell, on the owner's behalf, at that
                // cell.
                bs.复活本轮死亡单位(1, OwenPlayer.Index, delay, v.X, v.Y);
                break;
            case 效应类型.克隆单位:
                bs.克隆战场单位(ut, delay);
                break;
            case 效应类型.单位回手:
                // The owner is read before the unit leaves, and the card goes back to that owner
                // rather than to OwenPlayer.
                playBattleData 原主 = bs.玩家状态[ut.所属玩家INDEX];
                bs.单位离场(ut, BattleState.单位离场表现枚举.回手, delay);
                bs.玩家获得特定卡牌(原主, ut.ID, BattleState.获得卡牌表现枚举.从场上获得, delay);
                break;
            case 效应类型.复制单位到手牌:
                bs.表现复制单位到手牌(ut, delay);
                bs.玩家获得特定卡牌(OwenPlayer, ut.ID, BattleState.获得卡牌表现枚举.从场上获得, delay);
                break;
            case 效应类型.心灵操控:
                bs.心灵操控单位(ut, OwenPlayer, delay);
                break;
            case 效应类型.转移单位:
                // Moves the subject unit, not a unit at v, into the empty cell v, and only while
                // it is still on the board.
                if (主体单位 != null && !主体单位.已离场)
                {
                    bs.转移单位(主体单位, OwenPlayer, delay, v.X, v.Y);
                }
                break;
            case 效应类型.相邻换位:
                bs.相邻换位(ut, delay);
                break;
            case 效应类型.切换攻防:
                bs.单位切换攻防(ut, delay);
                break;
            case 效应类型.冰封格子:
                bs.格子状态[v.X, v.Y] = 格子状态枚举.冰封;
                bs.冰封格数++;
                // Counts the frozen cell in the total and for the side it lies on, 0 for columns
                // below 3.
                bs.双方冰封格数[(v.X < 3) ? 0 : 1]++;
                bs.客户端表现冰封格子(v.X, v.Y, delay);
                break;
        }
    }
}
