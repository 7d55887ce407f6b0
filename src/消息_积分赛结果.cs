/*
 * Carries a ranked-league match result as a protobuf-net message: whether it was won and the score
 * change.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_积分赛结果
{
    [ProtoMember(1)]
    public bool 是获胜;
    [ProtoMember(2)]
    public int 积分变化;

    public 消息_积分赛结果() { }
}
