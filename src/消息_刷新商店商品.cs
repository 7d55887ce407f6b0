/*
 * Carries a shop refresh request as a protobuf-net message: the shop type and a refresh count.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_刷新商店商品
{
    [ProtoMember(1)]
    public int 商店类型;
    [ProtoMember(2)]
    public int 次数;

    public 消息_刷新商店商品() { }
}
