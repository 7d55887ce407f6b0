/*
 * Carries a leaderboard as a protobuf-net message: a version number and the list of ranking
 * entries.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_排行榜
{
    [ProtoMember(1)]
    public int 排行榜版本号;
    [ProtoMember(2)]
    public List<排行榜单位> 排行榜数据 = new List<排行榜单位>();

    public 消息_排行榜() { }
}
