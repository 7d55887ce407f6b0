/*
 * Protobuf contract of an effect template: a trigger timing, a one-shot flag, text with a
 * parameter, a condition, an order key, and an effect for each outcome.
 */
using ProtoBuf;

[ProtoContract]
public class EventMod
{
    [ProtoMember(1)]
    public string 名称;
    [ProtoMember(2)]
    public 单位异能触发时机 触发时机;
    [ProtoMember(3)]
    public bool 一次性;
    [ProtoMember(4)]
    public string 说明文本;
    [ProtoMember(5)]
    public int 说明参数;
    [ProtoMember(6)]
    public 效应条件 条件;
    [ProtoMember(7)]
    public int 结算顺序;
    [ProtoMember(8)]
    public 效应数据 符合条件效应;
    [ProtoMember(9)]
    public 效应数据 不符条件效应;

    public EventMod()
    {

    }
}
