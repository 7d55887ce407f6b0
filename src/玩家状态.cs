/*
 * Holds both battle players side by side as protobuf-net data, each p0 field paired with a p1
 * field: name, a random draw value, AI flag, avatar, starting hand size, country, rank and two
 * races. Battle fills it from its two sides, keeps it in the replay and sends it to each client
 * with that client's own index.
 */
using ProtoBuf;

[ProtoContract]
public class 玩家状态
{
    [ProtoMember(1)]
    public string p0name;
    [ProtoMember(2)]
    public string p1name;
    /// <summary>
    /// Battle sets both draw values, and both 段位 fields, to -1.
    /// </summary>
    [ProtoMember(3)]
    public int p0随机抽牌;
    [ProtoMember(4)]
    public int p1随机抽牌;
    [ProtoMember(5)]
    public bool p0是否AI;
    [ProtoMember(6)]
    public bool p1是否AI;
    [ProtoMember(7)]
    public int p0头像;
    [ProtoMember(8)]
    public int p1头像;
    [ProtoMember(9)]
    public int p0初始手牌;
    [ProtoMember(10)]
    public int p1初始手牌;
    [ProtoMember(11)]
    public int p0国家;
    [ProtoMember(12)]
    public int p1国家;
    [ProtoMember(13)]
    public int p0段位;
    [ProtoMember(14)]
    public int p1段位;
    [ProtoMember(15)]
    public 种族枚举 p0种族1;
    [ProtoMember(16)]
    public 种族枚举 p0种族2;
    [ProtoMember(17)]
    public 种族枚举 p1种族1;
    [ProtoMember(18)]
    public 种族枚举 p1种族2;

    public 玩家状态()
    {

    }
}
