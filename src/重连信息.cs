using System.Collections.Generic;
using ProtoBuf;

// The reconnecting player's deployment of the current round, inside 战场状态.
[ProtoContract]
public class 重连信息
{
    [ProtoMember(1)]
    public int p0Mana;
    [ProtoMember(2)]
    public int p1Mana;
    [ProtoMember(3)]
    public 手牌 本轮烧卡;
    [ProtoMember(4)]
    public List<卡牌使用方案> 本轮部署 = new List<卡牌使用方案>();

    public 重连信息()
    {

    }
}
