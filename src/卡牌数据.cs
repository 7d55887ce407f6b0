/*
 * Serialised per-card battle statistics: appearances, wins, damage dealt to players and units
 * killed.
 */
using ProtoBuf;

[ProtoContract]
public class 卡牌数据
{
	[ProtoMember(1)]
	public int ID;
	[ProtoMember(2)]
	public int 参战次数;
	[ProtoMember(3)]
	public int 胜利次数;
	[ProtoMember(4)]
	public int 对玩家造成伤害;
	[ProtoMember(5)]
	public int 杀死单位数量;

	public 卡牌数据() { }
}
