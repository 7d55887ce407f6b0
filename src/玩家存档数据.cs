/*
 * Holds a player's whole save as one protobuf-net contract: currencies and level, cards and decks,
 * shop, pack and payment counters, daily tasks and achievements, activity and sign-in, campaign
 * records and tournament and event statistics. Saved data binds to tag numbers rather than names,
 * so renumbering a member would read old saves into the wrong field; the tags run 1 to 88 without
 * a gap, so a new field takes a number above 88. The only logic is 获取战役记录, a campaign lookup, and
 * 更新进度, which stores task progress.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class 玩家存档数据
{
	[ProtoMember(1)]
	public int 金钱;
	[ProtoMember(2)]
	public int 钻石;
	[ProtoMember(3)]
	public int 粉尘;
	[ProtoMember(4)]
	public int 活力;
	[ProtoMember(5)]
	public int 等级;
	[ProtoMember(6)]
	public int 经验;
	[ProtoMember(7)]
	public int 头像;
	[ProtoMember(8)]
	public int 国家;
	[ProtoMember(9)]
	public bool 新手账号;
	[ProtoMember(10)]
	public DateTime 角色创建时间;
	[ProtoMember(11)]
	public int 活力气球数;
	[ProtoMember(12)]
	public int 卡包抽取积分;
	[ProtoMember(13)]
	public int 付费金额;
	[ProtoMember(14)]
	public int 充值钻石;
	[ProtoMember(15)]
	public int 最高战力;
	/// <summary>
	/// Every collection starts empty, and protobuf-net writes nothing for an empty one, so after
	/// loading they are empty rather than null.
	/// </summary>
	[ProtoMember(16)]
	public List<int> 拥有卡牌 = new List<int>();
	[ProtoMember(17)]
	public List<int> 新卡列表 = new List<int>();
	[ProtoMember(18)]
	public List<套牌> 套牌列表 = new List<套牌>();
	[ProtoMember(19)]
	public Dictionary<int, int> 碎片 = new Dictionary<int, int>();
	[ProtoMember(20)]
	public Dictionary<int, Buff> BUFFS = new Dictionary<int, Buff>();
	[ProtoMember(21)]
	public List<int> 永久头像激活 = new List<int>();
	[ProtoMember(22)]
	public List<int> 已查看公告 = new List<int>();
	[ProtoMember(23)]
	public Dictionary<int, 卡牌数据> 卡牌数值统计 = new Dictionary<int, 卡牌数据>();
	[ProtoMember(24)]
	public Dictionary<int, int[]> 商店商品 = new Dictionary<int, int[]>();
	[ProtoMember(25)]
	public Dictionary<int, int[]> 商店商品折扣 = new Dictionary<int, int[]>();
	[ProtoMember(26)]
	public Dictionary<int, bool[]> 商店商品购买记录 = new Dictionary<int, bool[]>();
	[ProtoMember(27)]
	public Dictionary<int, 商店刷新数据> 商店刷新信息 = new Dictionary<int, 商店刷新数据>();
	[ProtoMember(28)]
	public long 商店自动刷新时间;
	[ProtoMember(29)]
	public Dictionary<int, int> 库商品购买次数 = new Dictionary<int, int>();
	[ProtoMember(30)]
	public Dictionary<int, int> 卡包抽取次数 = new Dictionary<int, int>();
	[ProtoMember(31)]
	public Dictionary<int, int> 每天卡包付费抽取次数 = new Dictionary<int, int>();
	[ProtoMember(32)]
	public Dictionary<卡包类型, int> 已购卡包 = new Dictionary<卡包类型, int>();
	[ProtoMember(33)]
	public int 开包数量;
	[ProtoMember(34)]
	public Dictionary<付费类型枚举, int> 付费次数 = new Dictionary<付费类型枚举, int>();
	[ProtoMember(35)]
	public Dictionary<string, int> 钻石付费次数 = new Dictionary<string, int>();
	[ProtoMember(36)]
	public Dictionary<int, int> 奖励礼包次数 = new Dictionary<int, int>();
	[ProtoMember(37)]
	public Dictionary<int, DateTime> 奖励礼包领取时间记录 = new Dictionary<int, DateTime>();
	[ProtoMember(38)]
	public Dictionary<int, int> 积分领取奖励 = new Dictionary<int, int>();
	/// <summary>
	/// Holds progress of tasks whose t_task row has TaskType 0; 更新进度 sends every other task type to
	/// 成就进度.
	/// </summary>
	[ProtoMember(39)]
	public Dictionary<任务枚举, TaskSave> 今日任务 = new Dictionary<任务枚举, TaskSave>();
	[ProtoMember(40)]
	public List<int> 今日任务种族 = new List<int>();
	[ProtoMember(41)]
	public int 天活跃度;
	[ProtoMember(42)]
	public int 周活跃度;
	[ProtoMember(43)]
	public Dictionary<int, int> 天活跃领奖 = new Dictionary<int, int>();
	[ProtoMember(44)]
	public Dictionary<int, int> 周活跃领奖 = new Dictionary<int, int>();
	[ProtoMember(45)]
	public int 上次获得活跃度天数;
	[ProtoMember(46)]
	public int 签到轮数;
	[ProtoMember(47)]
	public int 签到天数;
	[ProtoMember(48)]
	public List<玩家战役记录> 战役记录列表 = new List<玩家战役记录>();
	[ProtoMember(49)]
	public int 总挑战次数;
	[ProtoMember(50)]
	public int 总获胜次数;
	[ProtoMember(51)]
	public int 总金币收益;
	[ProtoMember(52)]
	public int 总粉尘收益;
	[ProtoMember(53)]
	public int 段位积分;
	[ProtoMember(54)]
	public int 段位历史最佳;
	[ProtoMember(55)]
	public int 段位参赛次数;
	[ProtoMember(56)]
	public int 段位获胜场次;
	[ProtoMember(57)]
	public int 上次段位;
	[ProtoMember(58)]
	public int 娱乐PVP次数;
	[ProtoMember(59)]
	public int 娱乐PVP获胜次数;
	[ProtoMember(60)]
	public int 本日金库获胜次数;
	[ProtoMember(61)]
	public int 本日金库失败数;
	[ProtoMember(62)]
	public int 金库全胜次数;
	[ProtoMember(63)]
	public int 周赛获胜次数;
	[ProtoMember(64)]
	public int 上周赛获胜次数;
	[ProtoMember(65)]
	public int 周赛最佳名次;
	[ProtoMember(66)]
	public int 周赛冠军次数;
	[ProtoMember(67)]
	public int 周赛亚军次数;
	[ProtoMember(68)]
	public int 周赛季军次数;
	[ProtoMember(69)]
	public List<int> 周赛无法使用的种族 = new List<int>();
	[ProtoMember(70)]
	public 星海难度 本次星海难度;
	[ProtoMember(71)]
	public List<int> 本次星海关卡表 = new List<int>();
	[ProtoMember(72)]
	public int 星海今日通关数;
	[ProtoMember(73)]
	public int 远征星海上次刷新日;
	[ProtoMember(74)]
	public int 远征星海胜场数;
	[ProtoMember(75)]
	public List<int> 远征星海无法使用的种族 = new List<int>();
	[ProtoMember(76)]
	public int 普通星海通关次数;
	[ProtoMember(77)]
	public int 噩梦星海通关次数;
	[ProtoMember(78)]
	public int 地狱星海通关次数;
	[ProtoMember(79)]
	public bool 限制赛参赛中;
	[ProtoMember(80)]
	public int 限制赛失败次数;
	[ProtoMember(81)]
	public int 本次限制赛获胜次数;
	[ProtoMember(82)]
	public int 限制赛可开包数;
	[ProtoMember(83)]
	public List<int> 限制赛新卡牌 = new List<int>();
	[ProtoMember(84)]
	public List<int> 限制赛套牌 = new List<int>();
	[ProtoMember(85)]
	public int 限制赛下包种族;
	[ProtoMember(86)]
	public int 限制赛全胜次数;
	/// <summary>The server's day number of the last sign-in.</summary>
	[ProtoMember(87)]
	public int 上次签到日;
	/// <summary>The achievements (t_task rows of TaskType 1) and their progress.</summary>
	[ProtoMember(88)]
	public Dictionary<任务枚举, TaskSave> 成就进度 = new Dictionary<任务枚举, TaskSave>();

	public 玩家存档数据() { }

	/// <summary>
	/// Returns the first record with that campaign number, or null when the player has none for it
	/// yet.
	/// </summary>
	public 玩家战役记录 获取战役记录(int 战役编号)
	{
		return 战役记录列表.Find(x => x.战役编号 == 战役编号);
	}

	/// <summary>
	/// A task already in 今日任务 is updated there directly; otherwise its t_task row chooses 今日任务
	/// (TaskType 0) or 成就进度 (any other type), and an entry is created there if missing. E.g. an
	/// achievement first reported with progress 3 gets a new TaskSave in 成就进度 with 进度 3; a later
	/// report only overwrites 进度.
	/// </summary>
	public void 更新进度(消息_任务进度更新 msg)
	{
		TaskSave save;
		if (!今日任务.TryGetValue(msg.任务, out save))
		{
			// achievements (TaskType 1) keep their progress in 成就进度, not among the day's tasks
			T_taskBean bean = SrcFactory.t_taskContainer.GetBean((int)msg.任务);
			// A task with no t_task row is ignored, and its update is dropped.
			if (bean == null)
			{
				return;
			}
			Dictionary<任务枚举, TaskSave> 任务表 = bean.TaskType == 0 ? 今日任务 : 成就进度;
			if (!任务表.TryGetValue(msg.任务, out save))
			{
				save = new TaskSave();
				任务表.Add(msg.任务, save);
			}
		}
		// The reported value replaces the stored one; nothing is accumulated here.
		save.进度 = msg.进度;
	}
}
