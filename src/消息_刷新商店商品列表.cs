/*
 * Carries a shop's stock as a protobuf-net message: the shop type, its item IDs and their
 * discounts, both arrays starting empty.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_刷新商店商品列表
{
    [ProtoMember(1)]
    public int 商店类型;
    [ProtoMember(2)]
    public int[] 商品列表 = new int[0];
    [ProtoMember(3)]
    public int[] 商品折扣列表 = new int[0];

    public 消息_刷新商店商品列表() { }
}
