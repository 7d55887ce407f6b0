/*
 * Carries a stage-challenge request as a protobuf-net message: campaign number, stage number and
 * deck number, which the three-argument constructor sets together.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_请求挑战关卡
{
    [ProtoMember(1)]
    public int 战役编号;
    [ProtoMember(2)]
    public int 关卡编号;
    [ProtoMember(3)]
    public int 套牌编号;

    public 消息_请求挑战关卡() { }

    public 消息_请求挑战关卡(int 战役编号, int 关卡编号, int 套牌编号)
    {
        this.战役编号 = 战役编号;
        this.关卡编号 = 关卡编号;
        this.套牌编号 = 套牌编号;
    }
}
