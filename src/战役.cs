/*
 * Serialised campaign: display flag, race limits, art names, and its map pages, each of which
 * holds stages.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 战役
{
	[ProtoMember(1)]
	public int 编号;
	[ProtoMember(2)]
	public string 名称;
	[ProtoMember(3)]
	public bool 是否显示;
	[ProtoMember(4)]
	public int 总挑战数;
	[ProtoMember(5)]
	public int 主要种族限制;
	[ProtoMember(6)]
	public int 主要种族最少卡牌数量;
	[ProtoMember(7)]
	public string 背景图文件名;
	[ProtoMember(8)]
	public string 小岛图标名称;
	[ProtoMember(9)]
	public string 大岛图标名称;
	[ProtoMember(10)]
	public List<战役地图> 地图列表 = new List<战役地图>();

	public 战役() { }

	/// <summary>
	/// Searches the maps in order and returns the first stage with this 编号, or null if no map has
	/// it.
	/// </summary>
	public 关卡 获取关卡(int 关卡编号)
	{
		foreach (战役地图 地图 in 地图列表)
		{
			关卡 关卡 = 地图.关卡列表.Find(x => x.编号 == 关卡编号);
			if (关卡 != null)
			{
				return 关卡;
			}
		}
		return null;
	}
}
