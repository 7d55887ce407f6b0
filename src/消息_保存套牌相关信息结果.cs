/*
 * Serialised result of saving deck info: a 结果信息 and the deck.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_保存套牌相关信息结果
{
    [ProtoMember(1)]
    public 结果信息 结果;
    [ProtoMember(2)]
    public 套牌 deckInfo;

    public 消息_保存套牌相关信息结果() { }
}
