/*
 * Serialised snapshot of one board unit inside a 战场状态: card ID, cell, current life, stacked buff
 * counts and a list of strings, TEs.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 战场单位原数据
{
    [ProtoMember(1)]
    public int ID;
    [ProtoMember(2)]
    public int X;
    [ProtoMember(3)]
    public int Y;
    [ProtoMember(4)]
    public int 生命;
    // buff ID -> how many times it is stacked
    [ProtoMember(5)]
    public Dictionary<int, int> Buff = new Dictionary<int, int>();
    [ProtoMember(6)]
    public List<string> TEs = new List<string>();

    public 战场单位原数据()
    {

    }
}
