/*
 * Carries the day's tasks as a protobuf-net message: the task list and, in a separate list, the
 * day's task races.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_每日任务刷新
{
    [ProtoMember(1)]
    public List<任务枚举> 今日任务 = new List<任务枚举>();
    [ProtoMember(2)]
    public List<int> 今日任务种族 = new List<int>();

    public 消息_每日任务刷新() { }
}
