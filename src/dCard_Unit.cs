/*
 * Unit card template, protobuf subclass 100 of dCard, whose base stats are in 数据; 攻击 and 生命 read
 * straight from it.
 */
using ProtoBuf;

[ProtoContract]
public class dCard_Unit : dCard
{
    /// <summary>
    /// 战场单位 deep-clones this, so buffs on the board never touch the template.
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    public UnitData 数据 = new UnitData();
    [ProtoMember(2)]
    public 绑定触发效果 绑定触发效应;
    [ProtoMember(3)]
    public int 自带BUFF;
    [ProtoMember(4)]
    public BattleState.单位离场表现枚举 死亡表现;
    [ProtoMember(5)]
    public float 战场卡牌中偏移X;
    [ProtoMember(6)]
    public float 战场卡牌中偏移Y;

    public int 攻击
    {
        get { return 数据.攻击; }
    }

    public int 生命
    {
        get { return 数据.生命; }
    }

    public dCard_Unit()
    {

    }
}
