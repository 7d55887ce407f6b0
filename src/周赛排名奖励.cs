/*
 * Serialised weekly-contest rank reward: a lowest rank plus the gold, dust and card counts.
 */
using ProtoBuf;

[ProtoContract]
public class 周赛排名奖励
{
	[ProtoMember(1)]
	public int 最低名次;
	[ProtoMember(2)]
	public int 金币;
	[ProtoMember(3)]
	public int 粉尘;
	[ProtoMember(4)]
	public int 橙卡;
	[ProtoMember(5)]
	public int 紫卡;

	public 周赛排名奖励() { }
}
