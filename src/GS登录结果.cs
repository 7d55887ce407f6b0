/*
 * Protobuf login reply: a result, the save data, the player name, the account, a token and an
 * address.
 */
using FistNet;
using ProtoBuf;

[ProtoContract]
public class GS登录结果
{
    [ProtoMember(1)]
    public 账号登录结果 结果;
    [ProtoMember(2)]
    public 玩家存档数据 数据;
    [ProtoMember(3)]
    public string 玩家名称;
    [ProtoMember(4)]
    public string 账号;
    [ProtoMember(5)]
    public string TOKEN;
    [ProtoMember(6)]
    public IPaddress 地址;

    public GS登录结果() { }
}
