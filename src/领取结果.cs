/*
 * Carries one reward entry as protobuf-net data: a reward type, an ID and a quantity; many reply
 * messages carry lists of these.
 */
using ProtoBuf;

[ProtoContract]
public class 领取结果
{
	[ProtoMember(1)]
	public int 领取类型;
	[ProtoMember(2)]
	public int ID;
	[ProtoMember(3)]
	public int 数量;

	public 领取结果() { }
}
