/*
 * Protobuf reply to a GM command: its kind plus a 领取结果.
 */
using ProtoBuf;

[ProtoContract]
public class GM命令执行结果
{
    [ProtoMember(1)]
    public GM命令执行结果枚举 GM执行类型;
    [ProtoMember(2)]
    public 领取结果 结果;

    public GM命令执行结果() { }
}
