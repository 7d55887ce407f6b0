/*
 * Carries a weekly-tournament battle result as a protobuf-net message: the win flag, the
 * eliminated races and one revived race.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_周赛战斗结果
{
    [ProtoMember(1)]
    public bool 获胜;
    [ProtoMember(2)]
    public List<int> 淘汰种族 = new List<int>();
    [ProtoMember(3)]
    public int 复活种族;

    public 消息_周赛战斗结果() { }
}
