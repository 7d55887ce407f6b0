/*
 * Carries a task reward claim reply as a protobuf-net message: an enum result, the task, the
 * claimed stage and the items received.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_领取任务结果
{
    [ProtoMember(1)]
    public 领取任务结果枚举 结果;
    [ProtoMember(2)]
    public 任务枚举 任务;
    [ProtoMember(3)]
    public int 领取阶段;
    [ProtoMember(4)]
    public List<领取结果> 领取结果列表 = new List<领取结果>();

    public 消息_领取任务结果() { }
}
