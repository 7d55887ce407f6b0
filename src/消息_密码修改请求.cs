/*
 * Carries a password change as a protobuf-net message; the account handler accepts it only when
 * 验证码 equals the account's nonzero issued code.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_密码修改请求
{
    [ProtoMember(1)]
    public string 账号;
    [ProtoMember(2)]
    public string 新密码;
    [ProtoMember(3)]
    public int 验证码;

    public 消息_密码修改请求() { }
}
