/*
 * Carries a reconnect handshake as a protobuf-net message; the server accepts it only when the
 * versions match and 会话令牌 equals the token set at the account's last login.
 */
using ProtoBuf;

[ProtoContract]
public class 消息_重连握手数据
{
    [ProtoMember(1)]
    public string 会话令牌;
    [ProtoMember(2)]
    public string 账号;
    [ProtoMember(3)]
    public int 游戏大版本号;
    [ProtoMember(4)]
    public int 游戏中版本号;
    [ProtoMember(5)]
    public int 游戏小版本号;
    [ProtoMember(6)]
    public string 安卓id;

    public 消息_重连握手数据() { }
}
