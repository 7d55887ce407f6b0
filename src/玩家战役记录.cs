/*
 * Holds one campaign's stage records as protobuf-net data. Its two win counts sum stage wins, over
 * every stage or over island stages only, each capped by the stage's required clears when PveDB
 * knows the campaign and stage.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 玩家战役记录
{
	[ProtoMember(1)]
	public int 战役编号;
	[ProtoMember(2)]
	public bool 已进入;
	[ProtoMember(3)]
	public List<玩家关卡记录> 关卡记录列表 = new List<玩家关卡记录>();

	public 玩家战役记录() { }

	public int 获胜次数
	{
		get { return 统计胜利次数(false); }
	}

	public int 小岛获胜次数
	{
		get { return 统计胜利次数(true); }
	}

	// each stage's wins count up to its 完成所需通关次数
	private int 统计胜利次数(bool 只算小岛)
	{
		战役 战役 = PveDB.获取战役(战役编号);
		int 胜利总数 = 0;
		foreach (玩家关卡记录 记录 in 关卡记录列表)
		{
			if (记录.是小岛 || !只算小岛)
			{
				关卡 关卡 = 战役 == null ? null : 战役.获取关卡(记录.编号);
				// E.g. a stage needing 3 clears with 5 wins adds 3; with no campaign or stage data
				// found, all 5 count.
				胜利总数 += 关卡 == null ? 记录.胜利次数 : Math.Min(记录.胜利次数, 关卡.完成所需通关次数);
			}
		}
		return 胜利总数;
	}

	public 玩家关卡记录 取得关卡记录(int 关卡编号)
	{
		return 关卡记录列表.Find(x => x.编号 == 关卡编号);
	}

	public void 增加关卡记录(玩家关卡记录 记录)
	{
		关卡记录列表.Add(记录);
	}
}
