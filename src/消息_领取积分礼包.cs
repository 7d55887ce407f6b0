/*
 * Carries a points-gift claim as a protobuf-net message: the gift ID and the index of the chosen
 * reward.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_领取积分礼包
{
    [ProtoMember(1)]
    public int 礼包ID;
    [ProtoMember(2)]
    public int 选择奖励Index;

    public 消息_领取积分礼包() { }
}
