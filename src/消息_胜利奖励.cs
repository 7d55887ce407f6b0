/*
 * Carries a battle reward as a protobuf-net message: the win flag, the battle type, a money reward
 * and a list of card IDs awarded.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_胜利奖励
{
    [ProtoMember(1)]
    public bool 是否获胜;
    [ProtoMember(2)]
    public int 战斗类型;
    [ProtoMember(3)]
    public int 金钱奖励;
    [ProtoMember(4)]
    public List<int> 卡牌奖励 = new List<int>();

    public 消息_胜利奖励() { }
}
