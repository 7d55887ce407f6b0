/*
 * Protobuf message holding a template kind plus string arguments, which default to an empty array.
 */
using ProtoBuf;

[ProtoContract]
public class LampMsg
{
    [ProtoMember(1)]
    public 走马灯模板枚举 类型;
    [ProtoMember(2)]
    public string[] 参数 = new string[0];

    public LampMsg() { }
}
