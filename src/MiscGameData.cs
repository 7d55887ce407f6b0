/*
 * Protobuf contract of game-wide tuning values: deck limits, stamina, per-mode win and loss gold,
 * match time limits, power requirements, daily limits and opening schedules. It also nests two
 * settings types, one for league opening times and one for 流星拳赛.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class MiscGameData
{
	[ProtoContract]
	public class 联赛开放时间设定
	{
		/// <summary>
		/// protobuf-net runs the constructor by default, so a message without this field leaves an
		/// empty array, not null.
		/// </summary>
		[ProtoMember(1)]
		public 联赛开放时间设定item[] 开放时间 = new 联赛开放时间设定item[0];

		public 联赛开放时间设定() { }
	}

	[ProtoContract]
	public class 流星拳赛设定
	{
		[ProtoMember(1)]
		public int 允许失败次数;
		[ProtoMember(2)]
		public int 参赛所需活力;
		[ProtoMember(3)]
		public int 可开包数;
		/// <summary>
		/// The list starts empty, so hours that arrive are appended to an empty list.
		/// </summary>
		[ProtoMember(4)]
		public List<int> 开启UTC时段 = new List<int>();
		[ProtoMember(5)]
		public int 最大胜利次数;
		[ProtoMember(6)]
		public int 每次胜利奖励金币;

		public 流星拳赛设定() { }
	}

	/// <summary>
	/// Tags 1 to 35 identify the fields on the wire; changing or reusing a tag breaks reading data
	/// written with the old numbering.
	/// </summary>
	[ProtoMember(1)]
	public int 配置版本号;
	[ProtoMember(2)]
	public List<int> 粉尘转换价格 = new List<int>();
	[ProtoMember(3)]
	public List<int> 稀有度对应战斗力 = new List<int>();
	[ProtoMember(4)]
	public int 卡组张数限制;
	[ProtoMember(5)]
	public int 卡组生物数建议值;
	[ProtoMember(6)]
	public int 低费生物数建议值;
	[ProtoMember(7)]
	public int 玩家活力值上限;
	[ProtoMember(8)]
	public int 玩家活力恢复时间间隔;
	[ProtoMember(9)]
	public int 活力气球回复量;
	[ProtoMember(10)]
	public int 活力气球刷间隔小时;
	[ProtoMember(11)]
	public int 金库失败次数每日上限;
	[ProtoMember(12)]
	public double 金库匹配时间上限;
	[ProtoMember(13)]
	public int 金库胜利奖励金币数量;
	[ProtoMember(14)]
	public int 金库要求战力;
	[ProtoMember(15)]
	public int 金库胜利次数上限;
	[ProtoMember(16)]
	public int 星海解锁战力要求;
	/// <summary>
	/// The nested settings have no initializer and stay null when the message omits them.
	/// </summary>
	[ProtoMember(17)]
	public 联赛开放时间设定 周赛开放时间设定;
	[ProtoMember(18)]
	public double 周赛匹配时间上限;
	[ProtoMember(19)]
	public int 周赛每次胜利奖励金钱;
	[ProtoMember(20)]
	public 周赛排名奖励[] 周赛新手排名奖励配置 = new 周赛排名奖励[0];
	[ProtoMember(21)]
	public 周赛排名奖励[] 周赛排名奖励配置 = new 周赛排名奖励[0];
	/// <summary>
	/// Like 周赛开放时间设定, this stays null when absent.
	/// </summary>
	[ProtoMember(22)]
	public 流星拳赛设定 流星拳赛相关;
	[ProtoMember(23)]
	public double 积分赛匹配时间上限;
	[ProtoMember(24)]
	public int 积分赛要求战力;
	[ProtoMember(25)]
	public int 单日娱乐赛次数限制;
	[ProtoMember(26)]
	public int 单日积分赛次数限制;
	[ProtoMember(27)]
	public int 娱乐赛获胜奖励金币;
	[ProtoMember(28)]
	public int 积分赛获胜奖励金币;
	[ProtoMember(29)]
	public int 积分赛失败奖励金币;
	[ProtoMember(30)]
	public float 梅基幻术盒粉尘加成比例;
	[ProtoMember(31)]
	public int 米拉财富解锁开包数;
	[ProtoMember(32)]
	public List<渠道对应下载地址> 各渠道新版下载地址 = new List<渠道对应下载地址>();
	// The server's schedules: the first opening (UTC), how long it lasts and the minutes to the next;
	// for 积分赛 also the first season's end and number (the first season starts on the day of the first
	// opening, the next ones are as long).
	[ProtoMember(33)]
	public 消息_PVP开放时间 积分赛开放时间;
	[ProtoMember(34)]
	public 消息_PVP开放时间 娱乐赛开放时间;
	[ProtoMember(35)]
	public 消息_PVP开放时间 金库开放时间;

	public MiscGameData() { }
}
