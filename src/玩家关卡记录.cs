/*
 * Carries one stage record as protobuf-net data; 玩家战役记录 sums its wins, counting island stages
 * separately through 是小岛.
 */
using ProtoBuf;

[ProtoContract]
public class 玩家关卡记录
{
	[ProtoMember(1)]
	public int 编号;
	[ProtoMember(2)]
	public int 挑战次数;
	[ProtoMember(3)]
	public int 胜利次数;
	[ProtoMember(4)]
	public bool 是小岛;

	public 玩家关卡记录() { }
}
