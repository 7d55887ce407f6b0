/*
 * Carries a matchmaking request as a protobuf-net message; the one-argument constructor sets only
 * the match type and leaves the deck number at 0.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_匹配对手
{
    [ProtoMember(1)]
    public 匹配类型枚举 匹配类型;
    [ProtoMember(2)]
    public int 套牌编号;

    public 消息_匹配对手() { }

    public 消息_匹配对手(匹配类型枚举 匹配类型)
    {
        this.匹配类型 = 匹配类型;
    }
}
