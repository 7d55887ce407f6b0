/*
 * Carries a deck rename as a protobuf-net message: the new name and the index of the deck it
 * applies to.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_修改套牌名
{
    [ProtoMember(1)]
    public string 套牌名;
    [ProtoMember(2)]
    public int 套牌索引值;

    public 消息_修改套牌名() { }

    public 消息_修改套牌名(string 套牌名, int 套牌索引值)
    {
        this.套牌名 = 套牌名;
        this.套牌索引值 = 套牌索引值;
    }
}
