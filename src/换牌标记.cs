/*
 * Serialised card-swap record: a seed, the GUIDs of the swapped cards and the player's index.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 换牌标记
{
    [ProtoMember(1)]
    public int seed;
    [ProtoMember(2)]
    public List<int> guids = new List<int>();
    [ProtoMember(3)]
    public int 玩家index;

    public 换牌标记()
    {

    }
}
