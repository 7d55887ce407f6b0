/*
 * Serialised replay: the player info, a 战场状态 snapshot for each round, and the list of recorded
 * player operations.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 战斗录像存档
{
    // below 0: the replay has expired
    [ProtoMember(1)]
    public int ID;
    [ProtoMember(2)]
    public 玩家状态 玩家信息;
    [ProtoMember(3)]
    public List<战场状态> 每回合初始状态 = new List<战场状态>();
    [ProtoMember(4)]
    public List<操作记录> 操作记录表 = new List<操作记录>();

    public 战斗录像存档()
    {

    }
}
