/*
 * Carries a gift claim reply as a protobuf-net message: a result code, the gift ID and the items
 * received.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_领取礼包结果
{
    [ProtoMember(1)]
    public int 结果;
    [ProtoMember(2)]
    public int 礼包ID;
    [ProtoMember(3)]
    public List<领取结果> 领取结果列表 = new List<领取结果>();

    public 消息_领取礼包结果() { }
}
