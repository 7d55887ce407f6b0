/*
 * A live unit on the board, built from a dCard_Unit and given its own deep copy of the stats, plus
 * its cell, buffs and per-round counters. 添加BUF and 删除BUF add or subtract a buff's UnitData deltas
 * into 数据.
 */
using System.Collections.Generic;
using System.Reflection;
using ProtoBuf;

public class 战场单位
{
    public dCard_Unit 单位模版;

    public UnitData 数据;

    public int X;

    public int Y;

    public List<UnitBuffMod> Buff列表 = new List<UnitBuffMod>();

    public int 协战数;

    public bool 已离场;

    public bool 已触发攻击前异能;

    public List<string> 已触发效应 = new List<string>();

    public bool 新进单位;

    public bool 消灭印记;

    public List<战场单位> 本轮伤害过自己的单位 = new List<战场单位>();

    public int 本轮攻击次数;

    public int 本轮受到伤害;

    public int 本轮受到新单位伤害;

    public int 本轮对敌玩家造成伤害;

    public int 本轮对生物造成伤害;

    public int 本轮造成伤害;

    public int 本轮消灭单位数;

    public 战场单位(dCard card, int x, int y)
    {
        // The cast throws InvalidCastException when card is not a dCard_Unit.
        单位模版 = (dCard_Unit)card;
        数据 = Serializer.DeepClone(单位模版.数据);
        X = x;
        Y = y;
        新进单位 = true;
    }

    // Columns 0-2 belong to player 0 and 3-5 to player 1, so moving a unit changes its owner.
    public int 所属玩家INDEX
    {
        get { return X < 3 ? 0 : 1; }
    }

    public int ID
    {
        get { return 单位模版.ID; }
    }

    public void 添加BUF(UnitBuffMod buf)
    {
        Buff列表.Add(buf);
        修正数据(buf, 1);
    }

    public void 删除BUF(UnitBuffMod buf)
    {
        // Deltas are undone only if the buff was actually in the list, so removing an absent buff
        // changes nothing.
        if (Buff列表.Remove(buf))
        {
            修正数据(buf, -1);
        }
    }

    private void 修正数据(UnitBuffMod buf, int sign)
    {
        foreach (FieldInfo field in typeof(UnitData).GetFields())
        {
            // Example: 攻击 3 plus the 冰封 buff (攻击 -1) gives 3 + 1×(-1) = 2, and removing the buff
            // gives 2 − 1×(-1) = 3.
            field.SetValue(数据, (int)field.GetValue(数据) + sign * (int)field.GetValue(buf.数据));
        }
    }
}
