/*
 * Serialised message giving a task and its progress value.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_任务进度更新
{
    [ProtoMember(1)]
    public 任务枚举 任务;
    [ProtoMember(2)]
    public int 进度;

    public 消息_任务进度更新() { }
}
