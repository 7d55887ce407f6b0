/*
 * Carries a pack-shop entry request as a protobuf-net message; the second constructor sets the
 * pack ID.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_进入卡包购买
{
    [ProtoMember(1)]
    public int 卡包ID;

    public 消息_进入卡包购买() { }

    public 消息_进入卡包购买(int 卡包ID)
    {
        this.卡包ID = 卡包ID;
    }
}
