/*
 * Serialised data for one campaign stage: its map position, unlock requirements, enemy preview
 * cards, and gold and card rewards for the first, second and third wins. WarMapItem places a
 * stage's button at 坐标X and 坐标Y.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 关卡
{
	[ProtoMember(1)]
	public int 编号;
	[ProtoMember(2)]
	public string 名称;
	/// <summary>
	/// This is stored as an int rather than as the 关卡类型 enum.
	/// </summary>
	[ProtoMember(3)]
	public int 关卡类型;
	[ProtoMember(4)]
	public string 图标名称;
	[ProtoMember(5)]
	public int 关卡图标显示卡牌编号;
	[ProtoMember(6)]
	public int 挑战需完成的关卡数;
	[ProtoMember(7)]
	public int 挑战需完成的战役编号;
	[ProtoMember(8)]
	public int 完成所需通关次数;
	[ProtoMember(9)]
	public float 坐标X;
	[ProtoMember(10)]
	public float 坐标Y;
	[ProtoMember(11)]
	public List<int> 关卡显示敌方卡牌编号 = new List<int>();
	[ProtoMember(12)]
	public int 首胜奖励金钱数;
	[ProtoMember(13)]
	public List<int> 首胜奖励卡牌编号 = new List<int>();
	[ProtoMember(14)]
	public int 两胜奖励金钱数;
	[ProtoMember(15)]
	public List<int> 两胜奖励卡牌编号 = new List<int>();
	[ProtoMember(16)]
	public int 三胜奖励金钱数;
	[ProtoMember(17)]
	public List<int> 三胜奖励卡牌编号 = new List<int>();
	[ProtoMember(18)]
	public int 挑战所需活力值;

	public 关卡() { }
}
