/*
 * Carries a weekly ranking reward as a protobuf-net message: the placing, gold, dust and a list of
 * card IDs.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_周赛排名奖励
{
    [ProtoMember(1)]
    public int 名次;
    [ProtoMember(2)]
    public int 金币;
    [ProtoMember(3)]
    public int 粉尘;
    [ProtoMember(4)]
    public List<int> 卡 = new List<int>();

    public 消息_周赛排名奖励() { }
}
