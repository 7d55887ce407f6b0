/*
 * Carries a pack-purchase request as a protobuf-net message: the pack ID and today's paid purchase
 * count.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_购买卡包请求
{
    [ProtoMember(1)]
    public int 购买卡包ID;
    [ProtoMember(2)]
    public int 本日付费购买此卡包次数;

    public 消息_购买卡包请求() { }
}
