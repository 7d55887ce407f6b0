/*
 * Carries a single query-type number as a protobuf-net message; the second constructor sets it
 * directly.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_查询玩家数据
{
    [ProtoMember(1)]
    public int 查询类型;

    public 消息_查询玩家数据() { }

    public 消息_查询玩家数据(int 查询类型)
    {
        this.查询类型 = 查询类型;
    }
}
