/*
 * Serialised replay operation: its round, time, kind, acting player and the 卡牌使用方案 that was
 * played.
 */
using ProtoBuf;

[ProtoContract]
public class 操作记录
{
    [ProtoMember(1)]
    public int 操作回合;
    [ProtoMember(2)]
    public float 操作时间;
    [ProtoMember(3)]
    public 玩家操作记录类型 类型;
    [ProtoMember(4)]
    public int 操作玩家;
    [ProtoMember(5)]
    public 卡牌使用方案 方案;

    public 操作记录()
    {

    }
}
