/*
 * Carries an expedition battle result as a protobuf-net message: win flag, reward count, batch
 * number and two failed races.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_远征星海结果
{
    [ProtoMember(1)]
    public bool 是否获胜;
    [ProtoMember(2)]
    public int 奖励数量;
    [ProtoMember(3)]
    public int 星海批次;
    [ProtoMember(4)]
    public int 失败种族1;
    [ProtoMember(5)]
    public int 失败种族2;

    public 消息_远征星海结果() { }
}
