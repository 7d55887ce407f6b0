/*
 * One campaign map page: a background sprite name and its stages.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 战役地图
{
	[ProtoMember(1)]
	public string 背景图精灵名;
	[ProtoMember(2)]
	public List<关卡> 关卡列表 = new List<关卡>();

	public 战役地图() { }
}
