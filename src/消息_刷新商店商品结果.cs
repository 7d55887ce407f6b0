/*
 * Carries a shop refresh reply as a protobuf-net message: the shop type and count echoed with a
 * result code.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_刷新商店商品结果
{
    [ProtoMember(1)]
    public int 商店类型;
    [ProtoMember(2)]
    public int 次数;
    [ProtoMember(3)]
    public int 结果;

    public 消息_刷新商店商品结果() { }
}
