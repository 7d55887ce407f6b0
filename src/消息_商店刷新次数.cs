/*
 * Carries a shop's refresh count as a protobuf-net message, keyed by the shop type.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_商店刷新次数
{
    [ProtoMember(1)]
    public int 商店类型;
    [ProtoMember(2)]
    public int 刷新次数;

    public 消息_商店刷新次数() { }
}
