/*
 * A serialised saved deck: its card IDs, two races each with a card count, a power value and a
 * flag saying whether the deck can be used.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 套牌
{
	[ProtoMember(1)]
	public string 名称;
	[ProtoMember(2)]
	public List<int> Deck = new List<int>();
	[ProtoMember(3)]
	public int 种族1;
	[ProtoMember(4)]
	public int Race1Num;
	[ProtoMember(5)]
	public int 种族2;
	[ProtoMember(6)]
	public int Race2Num;
	[ProtoMember(7)]
	public int 战斗力;
	[ProtoMember(8)]
	public bool 可用;

	public 套牌() { }
}
