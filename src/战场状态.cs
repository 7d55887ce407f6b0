using System.Collections.Generic;
using ProtoBuf;

// A snapshot of the whole battle: the start of a battle, a reconnect, a replay round.
[ProtoContract]
public class 战场状态
{
    [ProtoMember(1)]
    public 游戏阶段 阶段;
    [ProtoMember(2)]
    public int 回合数;
    [ProtoMember(3)]
    public int Seed;
    [ProtoMember(4)]
    public int 卡牌流水号;
    [ProtoMember(5)]
    public bool 是否存在换牌阶段;
    [ProtoMember(6)]
    public int[] p0Deck = new int[0];
    [ProtoMember(7)]
    public int[] p1Deck = new int[0];
    [ProtoMember(8)]
    public List<int> p0Lib = new List<int>();
    [ProtoMember(9)]
    public List<int> p1Lib = new List<int>();
    [ProtoMember(10)]
    public List<手牌> p0Hand = new List<手牌>();
    [ProtoMember(11)]
    public List<手牌> p1Hand = new List<手牌>();
    [ProtoMember(12)]
    public int p0mana;
    [ProtoMember(13)]
    public int p1mana;
    [ProtoMember(14)]
    public int p0Life;
    [ProtoMember(15)]
    public int p1Life;
    [ProtoMember(16)]
    public List<战场单位原数据> 战场中单位 = new List<战场单位原数据>();
    // 18 cells, index Y*6+X
    [ProtoMember(17, OverwriteList = true)]
    public 格子状态枚举[] 格子状态 = new 格子状态枚举[18];
    // set only in a reconnect snapshot
    [ProtoMember(18)]
    public 重连信息 重连信息;

    public 战场状态()
    {

    }
}
