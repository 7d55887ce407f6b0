/*
 * Protobuf contract for one turn's deployment: turn number, seed, and each player's card uses and
 * burned cards.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 回合部署记录
{
	[ProtoMember(1)]
	public int 回合数;

	[ProtoMember(2)]
	public int 种子;

	[ProtoMember(3)]
	public List<卡牌使用方案> 玩家1卡使用;

	[ProtoMember(4)]
	public List<卡牌使用方案> 玩家2卡使用;

	[ProtoMember(5)]
	public Vect 玩家1烧卡;

	[ProtoMember(6)]
	public Vect 玩家2烧卡;
}
