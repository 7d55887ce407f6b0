/*
 * Holds an expedition's stage list as protobuf-net data; only the list is serialized, so the ID
 * lookup stays empty until 初始化关卡字典 rebuilds it.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 远征星海
{
	[ProtoMember(1)]
	public List<活动特殊关卡> 关卡列表 = new List<活动特殊关卡>();

	public Dictionary<int, 活动特殊关卡> 关卡ID字典 = new Dictionary<int, 活动特殊关卡>();

	public 远征星海() { }

	public void 初始化关卡字典()
	{
		关卡ID字典.Clear();
		foreach (活动特殊关卡 关卡 in 关卡列表)
		{
			// A duplicate 编号 keeps the later stage instead of throwing.
			关卡ID字典[关卡.编号] = 关卡;
		}
	}
}
