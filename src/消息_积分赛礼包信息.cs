/*
 * Carries ranked-league gift status as a protobuf-net message: the league tier, the claim period
 * and the current period.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_积分赛礼包信息
{
    [ProtoMember(1)]
    public int 积分赛段位;
    [ProtoMember(2)]
    public int 领取周期;
    [ProtoMember(3)]
    public int 当前周期;

    public 消息_积分赛礼包信息() { }
}
