/*
 * A unit's stats and keyword counters, all protobuf-serialised ints: cards keep a base copy, buffs
 * keep signed deltas, and 战场单位 adds the deltas into a live unit's copy field by field.
 */
using ProtoBuf;

[ProtoContract]
public class UnitData
{
    /// <summary>
    /// Every public field must stay an int, because 战场单位.修正数据 walks all public fields by reflection
    /// and casts each one to int.
    /// </summary>
    [ProtoMember(1)]
    public int 攻击;
    [ProtoMember(2)]
    public int 生命;
    [ProtoMember(3)]
    public int 先攻;
    [ProtoMember(4)]
    public int 践踏;
    [ProtoMember(5)]
    public int 普攻护甲;
    [ProtoMember(6)]
    public int 护甲;
    [ProtoMember(7)]
    public int 辟邪;
    [ProtoMember(8)]
    public int 帷幕;
    [ProtoMember(9)]
    public int 回命;
    [ProtoMember(10)]
    public int 沉默;
    [ProtoMember(11)]
    public int 额外攻击次数;
    [ProtoMember(12)]
    public int 协战;
    [ProtoMember(13)]
    public int 亡语;
    [ProtoMember(14)]
    public int 守军;
    [ProtoMember(15)]
    public int 传承;
    [ProtoMember(16)]
    public int 触发式异能;
    [ProtoMember(17)]
    public int 免疫新进单位伤害;
    [ProtoMember(18)]
    public int 双倍获得生命;
    [ProtoMember(19)]
    public int 双重施法;
    [ProtoMember(20)]
    public int 受伤时反击;
    [ProtoMember(21)]
    public int 对国王额外伤害;
    [ProtoMember(22)]
    public int 己方无法获得生命;
    [ProtoMember(23)]
    public int 敌方无法获得生命;
    [ProtoMember(24)]
    public int 我方额外法力;
    [ProtoMember(25)]
    public int 敌方额外法力;
    [ProtoMember(26)]
    public int 死触;
    [ProtoMember(27)]
    public int 法术使用后回手;
    [ProtoMember(28)]
    public int 穿透;
    [ProtoMember(29)]
    public int 虚体;
    [ProtoMember(30)]
    public int 部署前洞察;
    [ProtoMember(31)]
    public int 部署前暴露;

    public UnitData()
    {

    }
}
