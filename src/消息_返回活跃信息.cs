/*
 * Carries activity status as a protobuf-net message: daily and weekly activity points with the
 * daily and weekly reward lists.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 消息_返回活跃信息
{
    [ProtoMember(1)]
    public int 天活跃度;
    [ProtoMember(2)]
    public int 周活跃度;
    [ProtoMember(3)]
    public List<int> 天活跃领奖 = new List<int>();
    [ProtoMember(4)]
    public List<int> 周活跃领奖 = new List<int>();

    public 消息_返回活跃信息() { }
}
