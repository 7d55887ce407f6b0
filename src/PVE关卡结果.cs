/*
 * Protobuf PVE result: a win flag, the campaign ID and the stage ID.
 */
using ProtoBuf;

[ProtoContract]
public class PVE关卡结果
{
    [ProtoMember(1)]
    public bool 是否获胜;
    [ProtoMember(2)]
    public int 战役ID;
    [ProtoMember(3)]
    public int 关卡ID;

    public PVE关卡结果() { }
}
