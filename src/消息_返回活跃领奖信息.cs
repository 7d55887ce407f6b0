/*
 * Carries an activity reward claim reply as a protobuf-net message: a result code, an ID and the
 * items received.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_返回活跃领奖信息
{
    [ProtoMember(1)]
    public int 领奖结果;
    [ProtoMember(2)]
    public int ID;
    [ProtoMember(3)]
    public List<领取结果> 领取结果列表 = new List<领取结果>();

    public 消息_返回活跃领奖信息() { }
}
