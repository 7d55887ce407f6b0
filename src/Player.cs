/*
 * Holds the signed-in player's save data and derived values in static fields and applies gameplay
 * changes to that save. 玩家数据 is set by 载入数据 or replaced by 消息处理_玩家数据同步 from a protobuf stream, and
 * most methods dereference it without a check, so one of those must run first. Buffs stored in the
 * save feed 重新计算玩家BUFF属性, which rebuilds four bonus fields; 增加金币, 增加粉尘 and the display helpers
 * then apply two of them as percentages. Currency changes broadcast a UI refresh through 刷新信息,
 * while the rank, unlock and integral helpers compare save values against SrcFactory tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;
using SimpleJSON;
using UnityEngine;

public class Player
{
	public static string 名称;

	public static 玩家存档数据 玩家数据 = null;

	public static int 开包数量 = 0;

	public static 战役 当前战役 = null;

	public static 玩家战役记录 当前战役记录 = null;

	public static 关卡 当前准备挑战关卡 = null;

	public static string 当前准备挑战关卡名称;

	/// <summary>
	/// Seven counters indexed 0 to 6; the unlock checks map condition types 11 to 17 onto these
	/// indices in a non-sequential order.
	/// </summary>
	public static List<int> 各个种族卡牌数量 = new List<int>
	{
		0,
		0,
		0,
		0,
		0,
		0,
		0
	};

	public static int 在赛事界面序号 = 0;

	public static bool 是否在战斗中 = false;

	public static double 体力恢复剩余时间;

	public static DateTime 扣除体力时间;

	public static int 当前套牌编号 = 0;

	internal static string 登录账号;

	public static List<CardBattleRecord> cardRecordList = new List<CardBattleRecord>();

	/// <summary>
	/// This and the next three fields are rebuilt from scratch by 重新计算玩家BUFF属性; the two 收益比例 fields
	/// are percentages added on top of coin and dust gains.
	/// </summary>
	public static int 热气球运输体力 = 0;

	public static int 卡组上限 = 0;

	public static int 金币收益比例 = 0;

	public static int 粉尘收益比例 = 0;

	/// <summary>
	/// Recomputed from 卡包抽取次数 at the start of each unlock check.
	/// </summary>
	public static int 开包总数 = 0;

	public static int 米拉专用开包数 = 0;

	public static int 已购米拉次数 = 0;

	/// <summary>
	/// Scratch set shared by the two deck record methods so each distinct card is counted once per
	/// call.
	/// </summary>
	private static HashSet<int> cardSet = new HashSet<int>();

	public static void 载入数据(玩家存档数据 数据)
	{
		Player.玩家数据 = 数据;
		// Restores the last campaign from a per-account PlayerPrefs key, defaulting to 1; the
		// result is null if campaigns are not loaded or none has that number.
		Player.当前战役 = PveDB.获取战役(PlayerPrefs.GetInt(ClientSetting.Account + "WarIndex", 1));
		Player.重新计算玩家BUFF属性();
	}

	public static 玩家战役记录 获取玩家战役记录(int 战役编号)
	{
		if (Player.玩家数据 != null && Player.玩家数据.战役记录列表 != null)
		{
			foreach (玩家战役记录 玩家战役记录 in Player.玩家数据.战役记录列表)
			{
				if (玩家战役记录.战役编号 == 战役编号)
				{
					return 玩家战役记录;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sums wins per level, capped at that level's 完成所需通关次数; e.g. 5 wins on a level needing 3 add
	/// 3, and 2 wins add 2. Levels are looked up in 当前战役, not in the campaign named by 战役编号, and
	/// records whose level is not found there add nothing.
	/// </summary>
	public static int 获取玩家战役有效胜利次数(int 战役编号)
	{
		int 有效次数 = 0;
		玩家战役记录 玩家战役记录 = Player.获取玩家战役记录(战役编号);
		if (玩家战役记录 != null)
		{
			foreach (玩家关卡记录 玩家关卡记录 in 玩家战役记录.关卡记录列表)
			{
				关卡 关卡 = Player.当前战役.获取关卡(玩家关卡记录.编号);
				if (关卡 != null)
				{
					int 所需次数 = Player.当前战役.获取关卡(玩家关卡记录.编号).完成所需通关次数;
					if (玩家关卡记录.胜利次数 < 所需次数)
					{
						有效次数 += 玩家关卡记录.胜利次数;
					}
					else
					{
						有效次数 += 所需次数;
					}
				}
			}
		}
		return 有效次数;
	}

	public static 玩家关卡记录 获取玩家关卡记录(int 战役编号, int 关卡编号)
	{
		if (Player.玩家数据 != null && Player.玩家数据.战役记录列表 != null)
		{
			foreach (玩家战役记录 玩家战役记录 in Player.玩家数据.战役记录列表)
			{
				if (玩家战役记录.战役编号 == 战役编号)
				{
					return 玩家战役记录.取得关卡记录(关卡编号);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Adds copies one at a time, each checked against the current count. The cap is 3 copies, or 1
	/// for 传说 rarity, and any copy over the cap becomes dust at that rarity's price, with the dust
	/// bonus applied. E.g. owning 2 of a normal card and receiving 3 adds one copy and converts
	/// two.
	/// </summary>
	public static void 获得卡牌(int CardId, int num = 1)
	{
		dCard cardMod = DBtools.GetCardMod(CardId);
		for (int i = 0; i < num; i++)
		{
			int count = Player.玩家数据.拥有卡牌.FindAll((int x) => x == CardId).Count;
			int 持有上限 = 3;
			if (cardMod.稀有度 == 卡牌稀有度.传说)
			{
				持有上限 = 1;
			}
			if (count >= 持有上限)
			{
				Player.增加粉尘(GameDatas.clientGameData.粉尘转换价格[(int)cardMod.稀有度]);
				continue;
			}
			// Only the first copy adds the card to 新卡列表.
			if (count == 0)
			{
				Player.玩家数据.新卡列表.Add(CardId);
			}
			Player.玩家数据.拥有卡牌.Add(CardId);
		}
	}

	/// <summary>
	/// Sums 已购卡包 counts across all pack types; with no save loaded it returns 0 and leaves 开包数量
	/// unchanged.
	/// </summary>
	public static int 刷新开包数量()
	{
		if (Player.玩家数据 == null)
		{
			return 0;
		}
		Player.开包数量 = 0;
		foreach (KeyValuePair<卡包类型, int> keyValuePair in Player.玩家数据.已购卡包)
		{
			Player.开包数量 += keyValuePair.Value;
		}
		return Player.开包数量;
	}

	/// <summary>
	/// Replaces the whole save with the decoded message. 当前战役记录 is set only when a record matches
	/// the campaign index stored in PlayerPrefs (default -1 here), otherwise it keeps its previous
	/// value; 当前战役 and the buff bonus fields are not touched here.
	/// </summary>
	public static void 消息处理_玩家数据同步(MemoryStream ms)
	{
		玩家存档数据 data = Serializer.Deserialize<玩家存档数据>(ms);
		Player.玩家数据 = data;
		int @int = PlayerPrefs.GetInt(ClientSetting.Account + "WarIndex", -1);
		foreach (玩家战役记录 玩家战役记录 in Player.玩家数据.战役记录列表)
		{
			if (玩家战役记录.战役编号 == @int)
			{
				Player.当前战役记录 = 玩家战役记录;
				break;
			}
		}
		FOTEventDispatch.BroardcastEvent(EventType.玩家数据更新, null);
	}

	/// <summary>
	/// Accumulates Max_exp down the rank table and returns the first rank whose running total
	/// exceeds value. E.g. with Max_exp 100 then 200, value 99 gives the first rank, 100 and 150
	/// give the second (running total 300), and 300 or more gives the last rank's Id. Returns 1
	/// when no save is loaded or value is 0 or less.
	/// </summary>
	public static int 获取玩家段位(int value)
	{
		if (Player.玩家数据 == null || value <= 0)
		{
			return 1;
		}
		int num = 0;
		int id = 0;
		for (int i = 0; i < SrcFactory.t_arenaRankContainer.GetList.Count; i++)
		{
			T_arenaRankBean t_arenaRankBean = SrcFactory.t_arenaRankContainer.GetList[i];
			num += t_arenaRankBean.Max_exp;
			id = t_arenaRankBean.Id;
			if (value < num)
			{
				return t_arenaRankBean.Id;
			}
		}
		if (value >= num)
		{
			return id;
		}
		return 1;
	}

	public static string 获取段位名称(int 段位)
	{
		T_arenaRankBean bean = SrcFactory.t_arenaRankContainer.GetBean(段位);
		if (bean == null)
		{
			return string.Empty;
		}
		return LanguageTool.GetTextByKey(bean.Rank, new object[0]);
	}

	/// <summary>
	/// Returns the running Max_exp total up to and including 段位, the score at which the next rank
	/// starts; with Max_exp 100 then 200, the second rank gives 300. An Id not in the table gives
	/// 0.
	/// </summary>
	public static int 获取段位分数上限(int 段位)
	{
		int num = 0;
		for (int i = 0; i < SrcFactory.t_arenaRankContainer.GetList.Count; i++)
		{
			T_arenaRankBean t_arenaRankBean = SrcFactory.t_arenaRankContainer.GetList[i];
			num += t_arenaRankBean.Max_exp;
			if (段位 == t_arenaRankBean.Id)
			{
				return num;
			}
		}
		return 0;
	}

	public static void 增加金币(int coin)
	{
		Player.玩家数据.总金币收益 += coin;
		// The bonus is an integer percentage of the base: with 金币收益比例 25, coin 10 adds 10 +
		// 250/100 = 12. 总金币收益 records only the base amount.
		Player.玩家数据.金钱 += coin + Player.金币收益比例 * coin / 100;
		Player.刷新信息();
	}

	public static void 增加钻石(int coin)
	{
		Player.玩家数据.钻石 += coin;
		Player.刷新信息();
	}

	public static void 增加粉尘(int fenchen)
	{
		Player.玩家数据.总粉尘收益 += fenchen;
		// Same integer-percentage rule as coins: with 粉尘收益比例 50, 7 dust adds 7 + 350/100 = 10,
		// while 总粉尘收益 grows by 7.
		Player.玩家数据.粉尘 += fenchen + Player.粉尘收益比例 * fenchen / 100;
		Player.刷新信息();
	}

	public static string 显示金币加成文本(int coin)
	{
		if (Player.金币收益比例 <= 0)
		{
			return "+" + coin;
		}
		// Uses the same integer math as 增加金币, so coin 10 at 25% shows +10 followed by (+2) in a
		// color tag, matching the 12 actually added.
		return new StringBuilder().Append("+").Append(coin).Append("<color=#79FF2CFF>(+").Append(Player.金币收益比例 * coin / 100).Append(")</color>").ToString();
	}

	public static string 显示粉尘文本(int fenchen)
	{
		if (Player.粉尘收益比例 <= 0)
		{
			return string.Empty;
		}
		// Returns only the bonus part, not the base amount, and an empty string when no dust bonus
		// is active.
		return new StringBuilder().Append("<color=#79FF2CFF>(+").Append(Mathf.FloorToInt((float)(Player.粉尘收益比例 * fenchen / 100))).Append(")</color>").ToString();
	}

	public static void 刷新信息()
	{
		Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UICurrency_Refresh);
	}

	/// <summary>
	/// Creates and stores a new record with only ID set on first request, so callers can increment
	/// its counters directly; returns null only when the statistics map itself is missing.
	/// </summary>
	public static 卡牌数据 获得卡牌数据(int cardId)
	{
		if (Player.玩家数据.卡牌数值统计 == null)
		{
			return null;
		}
		卡牌数据 卡牌数据;
		if (Player.玩家数据.卡牌数值统计.ContainsKey(cardId))
		{
			卡牌数据 = Player.玩家数据.卡牌数值统计[cardId];
		}
		else
		{
			卡牌数据 = new 卡牌数据();
			卡牌数据.ID = cardId;
			Player.玩家数据.卡牌数值统计.Add(cardId, 卡牌数据);
		}
		return 卡牌数据;
	}

	/// <summary>
	/// Adds one win to each distinct card in the current deck, so three copies of a card count
	/// once. Requires 卡牌数值统计 to be non-null, since a null record from 获得卡牌数据 would be dereferenced.
	/// </summary>
	public static void RefreshCardsWinRecord()
	{
		Player.cardSet.Clear();
		for (int i = 0; i < Player.玩家数据.套牌列表[Player.当前套牌编号].Deck.Count; i++)
		{
			if (!Player.cardSet.Contains(Player.玩家数据.套牌列表[Player.当前套牌编号].Deck[i]))
			{
				Player.获得卡牌数据(Player.玩家数据.套牌列表[Player.当前套牌编号].Deck[i]).胜利次数++;
				Player.cardSet.Add(Player.玩家数据.套牌列表[Player.当前套牌编号].Deck[i]);
			}
		}
	}

	/// <summary>
	/// Counts deck appearances in 参战次数 with the same one-per-distinct-card rule as the win record.
	/// </summary>
	public static void RefreshCardsBattleRecord()
	{
		Player.cardSet.Clear();
		for (int i = 0; i < Player.玩家数据.套牌列表[Player.当前套牌编号].Deck.Count; i++)
		{
			if (!Player.cardSet.Contains(Player.玩家数据.套牌列表[Player.当前套牌编号].Deck[i]))
			{
				Player.获得卡牌数据(Player.玩家数据.套牌列表[Player.当前套牌编号].Deck[i]).参战次数++;
				Player.cardSet.Add(Player.玩家数据.套牌列表[Player.当前套牌编号].Deck[i]);
			}
		}
	}

	/// <summary>
	/// IDs not in the tool-buff table are ignored. For a buff already held, BuffType 1 extends its
	/// expiry by BuffTime minutes regardless of num, BuffType 2 adds num to its count, and other
	/// types leave it unchanged. A new buff starts with count num, expires BuffTime minutes after
	/// now in UTC, and BuffTime 0 marks it permanent. The bonus fields are recomputed afterwards.
	/// </summary>
	public static void 增加BUFF(int ID, int num = 1)
	{
		T_toolsbufBean bean = SrcFactory.t_toolsbufContainer.GetBean(ID);
		if (bean == null)
		{
			return;
		}
		Buff buff = null;
		if (Player.玩家数据.BUFFS.ContainsKey(ID))
		{
			buff = Player.玩家数据.BUFFS[ID];
			if (bean.BuffType == 1)
			{
				buff.到期时间 = buff.到期时间.AddMinutes((double)bean.BuffTime);
			}
			else if (bean.BuffType == 2)
			{
				buff.数量 += num;
			}
		}
		else
		{
			buff = new Buff();
			buff.ID = ID;
			buff.数量 = num;
			buff.到期时间 = DateTime.UtcNow.AddMinutes((double)bean.BuffTime);
			if (bean.BuffTime == 0)
			{
				buff.永久 = true;
			}
			else
			{
				buff.永久 = false;
			}
		}
		Player.玩家数据.BUFFS[buff.ID] = buff;
		Player.重新计算玩家BUFF属性();
	}

	/// <summary>
	/// Removes non-permanent buffs whose UTC expiry has passed and recomputes bonuses only if
	/// something was removed. It loops over a copy of the values because removing from the
	/// dictionary while enumerating it would throw.
	/// </summary>
	public static void 刷新BUFF()
	{
		List<Buff> list = new List<Buff>();
		list.AddRange(Player.玩家数据.BUFFS.Values);
		List<int> list2 = new List<int>();
		bool 有过期 = false;
		foreach (Buff buff in list)
		{
			if (!buff.永久)
			{
				if (buff.到期时间 < DateTime.UtcNow)
				{
					Player.玩家数据.BUFFS.Remove(buff.ID);
					list2.Add(buff.ID);
					有过期 = true;
				}
			}
		}
		if (有过期)
		{
			Player.重新计算玩家BUFF属性();
		}
	}

	/// <summary>
	/// Resets the four bonus fields, then sums every held buff's effects. BuffEffect is JSON parsed
	/// as an array of [type, value] pairs: type 1 adds to 热气球运输体力, 2 to 卡组上限, 3 to 金币收益比例 and 4 to
	/// 粉尘收益比例, each times the buff's count. E.g. [[3,10]] with count 2 adds 20 to the coin
	/// percentage. Other types, and buffs missing from the table, add nothing.
	/// </summary>
	public static void 重新计算玩家BUFF属性()
	{
		Player.热气球运输体力 = 0;
		Player.卡组上限 = 0;
		Player.金币收益比例 = 0;
		Player.粉尘收益比例 = 0;
		foreach (Buff buff in Player.玩家数据.BUFFS.Values)
		{
			T_toolsbufBean bean = SrcFactory.t_toolsbufContainer.GetBean(buff.ID);
			if (bean == null)
			{
				continue;
			}
			JSONNode jsonnode = JSON.Parse(bean.BuffEffect);
			JSONArray asArray = jsonnode.AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				switch (asArray[i][0].AsInt)
				{
				case 1:
					Player.热气球运输体力 += asArray[i][1].AsInt * buff.数量;
					break;
				case 2:
					Player.卡组上限 += asArray[i][1].AsInt * buff.数量;
					break;
				case 3:
					Player.金币收益比例 += asArray[i][1].AsInt * buff.数量;
					break;
				case 4:
					Player.粉尘收益比例 += asArray[i][1].AsInt * buff.数量;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Recomputes 开包总数 as a side effect, then reads the function table row: an unknown ID counts as
	/// unlocked and an unknown type as locked. Numeric types pass when the player's value is at
	/// least bean.Value; types 18 to 20 also require that pack key to exist, and type 21 treats
	/// bean.Value as a buff ID that must be held.
	/// </summary>
	public static bool 判断是否满足解锁条件(int ID)
	{
		Player.开包总数 = 0;
		foreach (int num in Player.玩家数据.卡包抽取次数.Values)
		{
			Player.开包总数 += num;
		}
		T_functionBean bean = SrcFactory.t_functionContainer.GetBean(ID);
		if (bean == null)
		{
			return true;
		}
		switch (bean.Type)
		{
		case 1:
			return bean.Value <= Player.开包总数;
		case 2:
			return bean.Value <= Player.玩家数据.最高战力;
		case 3:
			// Compares against fractional days since character creation, so 2.5 days meets a
			// threshold of 2.
			return bean.Value <= (DateTime.UtcNow - Player.玩家数据.角色创建时间).TotalDays;
		case 4:
			return bean.Value <= Player.玩家数据.拥有卡牌.Count;
		case 5:
			return bean.Value <= Player.玩家数据.等级;
		case 11:
			return bean.Value <= Player.各个种族卡牌数量[6];
		case 12:
			return bean.Value <= Player.各个种族卡牌数量[4];
		case 13:
			return bean.Value <= Player.各个种族卡牌数量[2];
		case 14:
			return bean.Value <= Player.各个种族卡牌数量[1];
		case 15:
			return bean.Value <= Player.各个种族卡牌数量[3];
		case 16:
			return bean.Value <= Player.各个种族卡牌数量[0];
		case 17:
			return bean.Value <= Player.各个种族卡牌数量[5];
		case 18:
			return Player.玩家数据.卡包抽取次数.ContainsKey(1) && bean.Value <= Player.玩家数据.卡包抽取次数[1];
		case 19:
			return Player.玩家数据.卡包抽取次数.ContainsKey(2) && bean.Value <= Player.玩家数据.卡包抽取次数[2];
		case 20:
			return Player.玩家数据.卡包抽取次数.ContainsKey(3) && bean.Value <= Player.玩家数据.卡包抽取次数[3];
		case 21:
			return Player.玩家数据.BUFFS.ContainsKey(bean.Value);
		case 22:
			return bean.Value <= Player.玩家数据.付费金额;
		case 23:
			return bean.Value <= Player.玩家数据.充值钻石;
		default:
			return false;
		}
	}

	/// <summary>
	/// Same dispatch as 判断是否满足解锁条件 but needs an exact match, so it is true only while the value
	/// equals the threshold. Type 3 truncates elapsed days first, e.g. 2.9 days counts as 2; type
	/// 21 and unknown IDs behave as in the other method.
	/// </summary>
	public static bool 判断是否刚好达到解锁条件(int ID)
	{
		Player.开包总数 = 0;
		foreach (int num in Player.玩家数据.卡包抽取次数.Values)
		{
			Player.开包总数 += num;
		}
		T_functionBean bean = SrcFactory.t_functionContainer.GetBean(ID);
		if (bean == null)
		{
			return true;
		}
		switch (bean.Type)
		{
		case 1:
			return bean.Value == Player.开包总数;
		case 2:
			return bean.Value == Player.玩家数据.最高战力;
		case 3:
			return bean.Value == (int)(DateTime.UtcNow - Player.玩家数据.角色创建时间).TotalDays;
		case 4:
			return bean.Value == Player.玩家数据.拥有卡牌.Count;
		case 5:
			return bean.Value == Player.玩家数据.等级;
		case 11:
			return bean.Value == Player.各个种族卡牌数量[6];
		case 12:
			return bean.Value == Player.各个种族卡牌数量[4];
		case 13:
			return bean.Value == Player.各个种族卡牌数量[2];
		case 14:
			return bean.Value == Player.各个种族卡牌数量[1];
		case 15:
			return bean.Value == Player.各个种族卡牌数量[3];
		case 16:
			return bean.Value == Player.各个种族卡牌数量[0];
		case 17:
			return bean.Value == Player.各个种族卡牌数量[5];
		case 18:
			return Player.玩家数据.卡包抽取次数.ContainsKey(1) && bean.Value == Player.玩家数据.卡包抽取次数[1];
		case 19:
			return Player.玩家数据.卡包抽取次数.ContainsKey(2) && bean.Value == Player.玩家数据.卡包抽取次数[2];
		case 20:
			return Player.玩家数据.卡包抽取次数.ContainsKey(3) && bean.Value == Player.玩家数据.卡包抽取次数[3];
		case 21:
			return Player.玩家数据.BUFFS.ContainsKey(bean.Value);
		case 22:
			return bean.Value == Player.玩家数据.付费金额;
		case 23:
			return bean.Value == Player.玩家数据.充值钻石;
		default:
			return false;
		}
	}

	/// <summary>
	/// Applies each reward by its 领取类型, and a null or empty list does nothing. With 是否享受buff加成
	/// false, dust and coin are added raw, skipping both the percentage bonus and the 总…收益 totals.
	/// Fragments and gift packs accumulate per ID, creating the entry on first receipt, and 解锁战役
	/// changes nothing here.
	/// </summary>
	public static void 获取奖励(List<领取结果> results, bool 是否享受buff加成 = true)
	{
		if (results == null || results.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < results.Count; i++)
		{
			Debug.Log("获得奖励 【类型】" + (领取类型)results[i].领取类型 + " 数量 " + results[i].数量);
			switch ((领取类型)results[i].领取类型)
			{
			case 领取类型.卡牌:
				Player.获得卡牌((int)results[i].ID, results[i].数量);
				break;
			case 领取类型.体力:
				Player.玩家数据.活力 += results[i].数量;
				Player.刷新信息();
				break;
			case 领取类型.粉尘:
				if (是否享受buff加成)
				{
					Player.增加粉尘(results[i].数量);
				}
				else
				{
					Player.玩家数据.粉尘 += results[i].数量;
					Player.刷新信息();
				}
				break;
			case 领取类型.金钱:
				if (是否享受buff加成)
				{
					Player.增加金币(results[i].数量);
				}
				else
				{
					Player.玩家数据.金钱 += results[i].数量;
					Player.刷新信息();
				}
				break;
			case 领取类型.钻石:
				Player.增加钻石(results[i].数量);
				break;
			case 领取类型.碎片:
				if (Player.玩家数据.碎片.ContainsKey((int)results[i].ID))
				{
					Player.玩家数据.碎片[(int)results[i].ID] += results[i].数量;
				}
				else
				{
					Player.玩家数据.碎片.Add((int)results[i].ID, results[i].数量);
				}
				break;
			case 领取类型.礼包:
				if (Player.玩家数据.奖励礼包次数.ContainsKey((int)results[i].ID))
				{
					Player.玩家数据.奖励礼包次数[(int)results[i].ID] += results[i].数量;
				}
				else
				{
					Player.玩家数据.奖励礼包次数.Add((int)results[i].ID, results[i].数量);
				}
				break;
			case 领取类型.解锁战役:
				break;
			}
		}
	}

	/// <summary>
	/// Returns the held count of pieceID, or 0 if the piece is not in the table or not held. Types
	/// 1 and 3 pair with piece 101 and types 2 and 4 with piece 102; with isUseWanNeng set and that
	/// piece held, its count is added, and if pieceID is that piece it is returned once instead of
	/// doubled. E.g. 4 of a type-1 piece plus 6 of piece 101 gives 10.
	/// </summary>
	public static int getPieceCount(int pieceID, bool isUseWanNeng = false)
	{
		T_cardpieceBean bean = SrcFactory.t_cardpieceContainer.GetBean(pieceID);
		if (bean == null)
		{
			return 0;
		}
		if (!Player.玩家数据.碎片.ContainsKey(pieceID))
		{
			return 0;
		}
		int num = 1;
		if (bean.Type == 3 || bean.Type == 1)
		{
			num = 101;
		}
		else if (bean.Type == 4 || bean.Type == 2)
		{
			num = 102;
		}
		if (isUseWanNeng && Player.玩家数据.碎片.ContainsKey(num))
		{
			if (num != pieceID)
			{
				return Player.玩家数据.碎片[pieceID] + Player.玩家数据.碎片[num];
			}
			return Player.玩家数据.碎片[num];
		}
		else
		{
			return Player.玩家数据.碎片[pieceID];
		}
	}

	/// <summary>
	/// True when some tier's Condition is strictly below 卡包抽取积分 and its Id is unclaimed; a score
	/// equal to Condition does not qualify.
	/// </summary>
	public static bool 是否有奖励领取()
	{
		for (int i = 0; i < SrcFactory.t_integralContainer.GetList.Count; i++)
		{
			if (Player.玩家数据.卡包抽取积分 > SrcFactory.t_integralContainer.GetList[i].Condition)
			{
				if (!Player.玩家数据.积分领取奖励.ContainsKey(SrcFactory.t_integralContainer.GetList[i].Id))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Picks a tier index to show: the highest claimable tier if any; otherwise the tier after the
	/// highest claimed one, or that tier itself if it is last; otherwise 0. E.g. with tiers 0 to 3,
	/// none claimable and tiers 0 and 1 claimed, it returns 2. The second scan stops before index
	/// 0, so a claim on tier 0 alone gives 0.
	/// </summary>
	public static int GetIntegralPage()
	{
		int result = 0;
		for (int i = SrcFactory.t_integralContainer.GetList.Count - 1; i >= 0; i--)
		{
			if (Player.玩家数据.卡包抽取积分 > SrcFactory.t_integralContainer.GetList[i].Condition && !Player.玩家数据.积分领取奖励.ContainsKey(SrcFactory.t_integralContainer.GetList[i].Id))
			{
				return i;
			}
		}
		for (int j = SrcFactory.t_integralContainer.GetList.Count - 1; j > 0; j--)
		{
			if (Player.玩家数据.积分领取奖励.ContainsKey(SrcFactory.t_integralContainer.GetList[j].Id))
			{
				if (j >= SrcFactory.t_integralContainer.GetList.Count - 1)
				{
					return j;
				}
				if (!Player.玩家数据.积分领取奖励.ContainsKey(SrcFactory.t_integralContainer.GetList[j + 1].Id))
				{
					return j + 1;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// True if any listed card is already at its cap: a 传说 card already held, or 3 or more copies
	/// of any card. Only the current collection is counted, so repeats inside CardIds do not add
	/// up.
	/// </summary>
	public static bool 是否转换粉尘(List<int> CardIds)
	{
		bool result = false;
		for (int i = 0; i < CardIds.Count; i++)
		{
			dCard cardMod = DBtools.GetCardMod(CardIds[i]);
			if ((cardMod.稀有度 == 卡牌稀有度.传说 && Player.玩家数据.拥有卡牌.Contains(CardIds[i])) || Player.玩家数据.拥有卡牌.FindAll((int s) => s == CardIds[i]).Count >= 3)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Sums the dust price of each listed card that passes the same cap test as 是否转换粉尘, without the
	/// dust bonus.
	/// </summary>
	public static int 计算转换粉尘数量(List<int> CardIds)
	{
		int num = 0;
		for (int i = 0; i < CardIds.Count; i++)
		{
			dCard cardMod = DBtools.GetCardMod(CardIds[i]);
			if ((cardMod.稀有度 == 卡牌稀有度.传说 && Player.玩家数据.拥有卡牌.Contains(CardIds[i])) || Player.玩家数据.拥有卡牌.FindAll((int s) => s == CardIds[i]).Count >= 3)
			{
				num += GameDatas.clientGameData.粉尘转换价格.Get((int)cardMod.稀有度);
			}
		}
		return num;
	}

	/// <summary>
	/// Adds 米拉的财富 purchases from the paid-type map and from the diamond-purchase map under a fixed
	/// product key, and sets 米拉专用开包数 to all purchased packs plus all pack draws.
	/// </summary>
	public static void 刷新米拉财富相关()
	{
		Player.米拉专用开包数 = 0;
		Player.已购米拉次数 = 0;
		if (Player.玩家数据.付费次数.ContainsKey(付费类型枚举.米拉的财富))
		{
			Player.已购米拉次数 += Player.玩家数据.付费次数[付费类型枚举.米拉的财富];
		}
		if (Player.玩家数据.钻石付费次数.ContainsKey("com.selrifen.fistoftruth.mila"))
		{
			Player.已购米拉次数 += Player.玩家数据.钻石付费次数["com.selrifen.fistoftruth.mila"];
		}
		foreach (KeyValuePair<卡包类型, int> keyValuePair in Player.玩家数据.已购卡包)
		{
			Player.米拉专用开包数 += keyValuePair.Value;
		}
		foreach (KeyValuePair<int, int> keyValuePair2 in Player.玩家数据.卡包抽取次数)
		{
			Player.米拉专用开包数 += keyValuePair2.Value;
		}
	}
}
