/*
 * Carries a login as a protobuf-net message: three version numbers, which the server checks before
 * anything else and answers with a version or configuration result on mismatch, then channel,
 * device and locale details, the account and 密码.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_账号登录
{
    [ProtoMember(1)]
    public int 游戏大版本号;
    [ProtoMember(2)]
    public int 游戏中版本号;
    [ProtoMember(3)]
    public int 游戏小版本号;
    [ProtoMember(4)]
    public string 渠道;
    [ProtoMember(5)]
    public string Android_ID;
    [ProtoMember(6)]
    public string 账号;
    [ProtoMember(7)]
    public string 系统版本号;
    [ProtoMember(8)]
    public string 设备型号;
    [ProtoMember(9)]
    public string 国家;
    [ProtoMember(10)]
    public string 语言;
    [ProtoMember(11)]
    public string GAID;
    [ProtoMember(12)]
    public string 设备平台;
    /// <summary>
    /// Either the account's registered password or the sign-in token the login handler builds from
    /// a fixed prefix and the account name.
    /// </summary>
    [ProtoMember(13)]
    public string 密码;

    public 消息_账号登录() { }
}
