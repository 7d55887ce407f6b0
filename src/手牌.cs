/*
 * A card in a player's hand. GUID, ID, exposure and both cost modifiers are serialised; 模板 is not.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class 手牌
{
    [ProtoMember(1)]
    public int GUID;
    [ProtoMember(2)]
    public int ID;
    [ProtoMember(3)]
    public bool 暴露;
    [ProtoMember(4)]
    public int 费用修正;
    [ProtoMember(5)]
    public int 永久费用修正;

    // Set from ID by whoever receives the card.
    public dCard 模板;

    public 手牌()
    {

    }
    public 手牌(int guid, dCard 模板, bool 暴露)
    {
        GUID = guid;
        ID = 模板.ID;
        this.模板 = 模板;
        this.暴露 = 暴露;
    }

    public int 实际费用
    {
        // 模板 must be set before this is read. Example: Cost 3, 费用修正 -2 and 永久费用修正 -2 give max(0,
        // -1) = 0.
        get { return Math.Max(0, 模板.Cost + 费用修正 + 永久费用修正); }
    }
}
