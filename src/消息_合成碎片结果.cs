/*
 * Carries a fragment-synthesis reply as a protobuf-net message: a result code and the fragment ID.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_合成碎片结果
{
    [ProtoMember(1)]
    public int 结果;
    [ProtoMember(2)]
    public int 碎片ID;

    public 消息_合成碎片结果() { }
}
