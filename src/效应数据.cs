/*
 * Serialised description of one effect: its kind, how 参数 becomes a value, its timing, the side and
 * cells it reaches, and how its visuals play.
 */
using ProtoBuf;

[ProtoContract]
public class 效应数据
{
    [ProtoMember(1)]
    public 效应类型 效果;
    [ProtoMember(2)]
    public 效果数据 数据类型;
    [ProtoMember(3)]
    public int 参数;
    [ProtoMember(4)]
    public float 效应时长;
    [ProtoMember(5)]
    public float 结算点延迟;
    [ProtoMember(6)]
    public bool 无触发提示;
    [ProtoMember(7)]
    public 影响阵营 阵营;
    [ProtoMember(8)]
    public 效应范围 范围;
    [ProtoMember(9)]
    public 范围使用方式 方式;
    [ProtoMember(10)]
    public 特效播放方式枚举 特效播放方式;
    // The Fx prefab played on each target (客户端表现对目标特效).
    [ProtoMember(11)]
    public string 目标格特效ID;

    public 效应数据()
    {

    }
}
