/*
 * Carries sign-in status as a protobuf-net message: the current round, the days signed in that
 * round and the rewards received.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_签到信息
{
    [ProtoMember(1)]
    public int 当前签到轮数;
    [ProtoMember(2)]
    public int 该轮签到天数;
    [ProtoMember(3)]
    public List<领取结果> 领取结果列表 = new List<领取结果>();

    public 消息_签到信息() { }
}
