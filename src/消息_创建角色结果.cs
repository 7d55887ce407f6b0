/*
 * Carries a character-creation reply as a protobuf-net message: a numeric result code and the
 * player name.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_创建角色结果
{
    [ProtoMember(1)]
    public int 创建结果;
    [ProtoMember(2)]
    public string 玩家名称;

    public 消息_创建角色结果() { }
}
