/*
 * Serialised event stage: number, name, icon, map position, enemy preview cards and a reward
 * amount, with a single reward count where 关卡 has several rewards.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 活动特殊关卡
{
	[ProtoMember(1)]
	public int 编号;
	[ProtoMember(2)]
	public string 名称;
	[ProtoMember(3)]
	public string 图标名称;
	[ProtoMember(4)]
	public float 坐标X;
	[ProtoMember(5)]
	public float 坐标Y;
	[ProtoMember(6)]
	public int 关卡图标显示卡牌编号;
	[ProtoMember(7)]
	public List<int> 关卡显示敌方卡牌编号 = new List<int>();
	[ProtoMember(8)]
	public int 奖励数量;

	public 活动特殊关卡() { }
}
