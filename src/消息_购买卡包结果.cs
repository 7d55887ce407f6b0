/*
 * Carries a pack-purchase reply as a protobuf-net message: an enum result, the pack ID, today's
 * paid purchases of it and the pack's card IDs.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_购买卡包结果
{
    [ProtoMember(1)]
    public 购买卡包结果枚举 结果;
    [ProtoMember(2)]
    public int 购买卡包ID;
    [ProtoMember(3)]
    public int 本日付费购买此卡包次数;
    [ProtoMember(4)]
    public List<int> cardPack = new List<int>();

    public 消息_购买卡包结果() { }
}
