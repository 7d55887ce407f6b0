/*
 * Carries an avatar activation as a protobuf-net message: the avatar ID, a permanent flag and an
 * expiry time.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class 消息_激活头像
{
    [ProtoMember(1)]
    public int 头像ID;
    [ProtoMember(2)]
    public bool 永久;
    [ProtoMember(3)]
    public DateTime 到期时间;

    public 消息_激活头像() { }
}
