/*
 * Carries a registration as a protobuf-net message; the account handler validates account,
 * password and email, then refuses an existing account.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_账号注册
{
    [ProtoMember(1)]
    public string 账号;
    [ProtoMember(2)]
    public string 密码;
    [ProtoMember(3)]
    public string 电子邮件;

    public 消息_账号注册() { }
}
