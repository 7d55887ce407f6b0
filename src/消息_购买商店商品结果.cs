/*
 * Carries a shop purchase reply as a protobuf-net message: a result code, the shop type and stall
 * index echoed, and the items received.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_购买商店商品结果
{
    [ProtoMember(1)]
    public int 结果;
    [ProtoMember(2)]
    public int 商店类型;
    [ProtoMember(3)]
    public int 摊位Index;
    [ProtoMember(4)]
    public List<领取结果> 购买结果列表 = new List<领取结果>();

    public 消息_购买商店商品结果() { }
}
