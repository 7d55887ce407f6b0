/*
 * Carries a shop purchase request as a protobuf-net message: the shop type, the stall index and
 * the item ID.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_购买商店商品
{
    [ProtoMember(1)]
    public int 商店类型;
    [ProtoMember(2)]
    public int 摊位Index;
    [ProtoMember(3)]
    public int 物品ID;

    public 消息_购买商店商品() { }
}
