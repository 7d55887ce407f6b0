/*
 * Serialised request to save a deck at a slot index; the one-argument constructor leaves Deck
 * null.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_保存当前套牌
{
    [ProtoMember(1)]
    public int 套牌索引值;
    [ProtoMember(2)]
    public 套牌 Deck;

    public 消息_保存当前套牌() { }

    public 消息_保存当前套牌(int 套牌索引值)
    {
        this.套牌索引值 = 套牌索引值;
    }
}
