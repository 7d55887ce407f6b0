/*
 * Loads the game's protobuf configuration files into static fields and lookup dictionaries, and
 * supplies the card, buff and event lookups that DBtools calls through delegates. 读取配置 reads the
 * files in a fixed order through 加载配置文件 and returns 失败 at the first one that cannot be read, so
 * globals loaded before it hold new data while later ones are left as they were. Card, buff and
 * event lists become dictionaries through ToDic, which keeps the first entry for a repeated key
 * and logs the others. 初始化 hooks the lookups into DBtools while DBtools.未初始化 is set, and each
 * lookup logs and returns null for an unknown key instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;

public class GameDatas
{
	/// <summary>
	/// Filled from MiscDatas.pb; Player indexes its 粉尘转换价格 by card rarity when converting surplus
	/// cards to dust.
	/// </summary>
	public static MiscGameData clientGameData;

	public static GameDatas.TaskConfig[] TaskConfigInfo;

	public static 远征星海 普通远征星海信息;

	public static 远征星海 噩梦远征星海信息;

	public static 远征星海 地狱远征星海信息;

	/// <summary>
	/// Keyed by card ID and rebuilt by 读取配置 from unit and other cards together, so both kinds share
	/// one ID space.
	/// </summary>
	public static Dictionary<int, dCard> Cards_Dic = new Dictionary<int, dCard>();

	public static Dictionary<int, UnitBuffMod> Buffs_Dic = new Dictionary<int, UnitBuffMod>();

	public static Dictionary<string, EventMod> Events_Dic = new Dictionary<string, EventMod>();

	public static List<CardPackConfig> ShopPackList = new List<CardPackConfig>();

	public static void 初始化()
	{
		// Clearing the flag afterwards makes repeat calls do nothing.
		if (DBtools.未初始化)
		{
			DBtools.getCardMod = new DBtools._getCardMod(GameDatas.GetCard);
			DBtools.getevnet = new DBtools._GetEventMod(GameDatas.Getevent);
			DBtools.getbufmod = new DBtools._GetBuffMod(GameDatas.Getbufmod);
			DBtools.DebugLog = delegate(string s)
			{
				Debug.Log(s);
			};
			DBtools.未初始化 = false;
		}
	}

	public static Sprite UseSprite(string name)
	{
		return CustomResources.GetSpriteByName(name);
	}

	public static GameObject UseObject(string name)
	{
		return Resources.Load<GameObject>("Prefabs/" + name);
	}

	private static dCard GetCard(int ID)
	{
		dCard result;
		try
		{
			// Negative IDs return null quietly; only a missing non-negative ID reaches the catch,
			// where the dictionary's KeyNotFoundException is logged as an error.
			if (ID < 0)
			{
				result = null;
			}
			else
			{
				result = GameDatas.Cards_Dic[ID];
			}
		}
		catch (Exception)
		{
			Debug.LogError("没有配置ID为" + ID + "的card");
			result = null;
		}
		return result;
	}

	private static UnitBuffMod Getbufmod(int ID)
	{
		UnitBuffMod result;
		try
		{
			// The indexer throws for an unknown ID; the catch turns that into a logged error and a
			// null result.
			result = GameDatas.Buffs_Dic[ID];
		}
		catch (Exception)
		{
			Debug.LogError("没有配置ID" + ID + "的BUFF");
			result = null;
		}
		return result;
	}

	private static EventMod Getevent(string eventName)
	{
		EventMod result;
		try
		{
			result = GameDatas.Events_Dic[eventName];
		}
		catch (Exception)
		{
			Debug.LogError("没有配置名为" + eventName + "的触发事件");
			result = null;
		}
		return result;
	}

	public static 结果 读取配置()
	{
		if (GameDatas.加载配置文件<MiscGameData>(ref GameDatas.clientGameData, "/Datas/MiscDatas.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		if (GameDatas.加载配置文件<GameDatas.TaskConfig[]>(ref GameDatas.TaskConfigInfo, "/Datas/Tasks.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		if (GameDatas.加载配置文件<List<CardPackConfig>>(ref GameDatas.ShopPackList, "/Datas/CardPacks.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		dCard_Unit[] 单位卡牌 = null;
		if (GameDatas.加载配置文件<dCard_Unit[]>(ref 单位卡牌, "/Datas/UnitCards.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		List<dCard_Other> 其他卡牌 = null;
		if (GameDatas.加载配置文件<List<dCard_Other>>(ref 其他卡牌, "/Datas/OtherCards.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		// Unit cards go in before other cards, so if an ID appears in both files ToDic keeps the
		// unit card and logs the other as a duplicate.
		List<dCard> 所有卡牌 = new List<dCard>();
		foreach (dCard_Unit 单位卡 in 单位卡牌)
		{
			所有卡牌.Add(单位卡);
		}
		foreach (dCard_Other 其他卡 in 其他卡牌)
		{
			所有卡牌.Add(其他卡);
		}
		GameDatas.ToDic<dCard, int>(GameDatas.Cards_Dic, 所有卡牌, (dCard a) => a.ID, "ID{0}卡牌配置重复!");
		List<UnitBuffMod> 所有Buff = null;
		if (GameDatas.加载配置文件<List<UnitBuffMod>>(ref 所有Buff, "/Datas/Buffs.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		GameDatas.ToDic<UnitBuffMod, int>(GameDatas.Buffs_Dic, 所有Buff, (UnitBuffMod a) => a.ID, "ID{0}Buff配置重复!");
		// Must run after ToDic, whose Clear would otherwise wipe the system buffs; a system buff
		// ID that also appears in Buffs.pb makes Dictionary.Add throw here.
		GameDatas.添加系统BUFF();
		List<EventMod> 所有事件 = null;
		if (GameDatas.加载配置文件<List<EventMod>>(ref 所有事件, "/Datas/Events.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		// Events are keyed by 名称, so only the first event with a given name is kept.
		GameDatas.ToDic<EventMod, string>(GameDatas.Events_Dic, 所有事件, (EventMod a) => a.名称, "\"{0}\"Event配置重复!");
		// Loads straight into PveDB.所有战役, which PveDB's lookups and Player.载入数据 read.
		if (GameDatas.加载配置文件<List<战役>>(ref PveDB.所有战役, "/Datas/PVE.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		if (GameDatas.加载配置文件<远征星海>(ref GameDatas.普通远征星海信息, "/Datas/StarOcean1.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		// Each star-ocean config builds its level dictionary right after its own load, before the
		// next file is read.
		GameDatas.普通远征星海信息.初始化关卡字典();
		if (GameDatas.加载配置文件<远征星海>(ref GameDatas.噩梦远征星海信息, "/Datas/StarOcean2.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		GameDatas.噩梦远征星海信息.初始化关卡字典();
		if (GameDatas.加载配置文件<远征星海>(ref GameDatas.地狱远征星海信息, "/Datas/StarOcean3.pb") == 结果.失败)
		{
			return 结果.失败;
		}
		GameDatas.地狱远征星海信息.初始化关卡字典();
		return 结果.成功;
	}

	private static void 添加系统BUFF()
	{
		foreach (UnitBuffMod unitBuffMod in UnitBuffMod.系统BUFFS)
		{
			GameDatas.Buffs_Dic.Add(unitBuffMod.ID, unitBuffMod);
		}
	}

	/// <summary>
	/// Clears d first, so each call replaces the dictionary's contents instead of merging. For a
	/// repeated key the first item stays and 重复报错 is formatted with the key, e.g. two cards with ID
	/// 5 log the message with 5 in place of {0}.
	/// </summary>
	private static void ToDic<T, T1>(Dictionary<T1, T> d, List<T> list, Func<T, T1> getkey, string 重复报错)
	{
		d.Clear();
		foreach (T t in list)
		{
			T1 key = getkey(t);
			if (d.ContainsKey(key))
			{
				Debug.LogErrorFormat(重复报错, new object[]
				{
					key
				});
			}
			else
			{
				d.Add(key, t);
			}
		}
	}

	/// <summary>
	/// Outside the editor it prefers persistentDataPath + dataname and falls back to
	/// streamingAssetsPath when that file is absent; in the editor it always uses
	/// streamingAssetsPath. If neither file exists it returns 失败 without logging. If opening or
	/// deserializing throws, it logs and returns 失败. On either failure tc keeps its previous value.
	/// </summary>
	private static 结果 加载配置文件<T>(ref T tc, string dataname)
	{
		string path = Application.persistentDataPath + dataname;
		if (Application.isEditor || !File.Exists(path))
		{
			path = Application.streamingAssetsPath + dataname;
			if (!File.Exists(path))
			{
				return 结果.失败;
			}
		}
		结果 result;
		try
		{
			// File.OpenRead requests read-only access, while the FileStream constructor given only
			// FileMode.Open requests read-write access; both read the whole file as one protobuf
			// message of type T.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				using (FileStream fileStream = File.OpenRead(path))
				{
					tc = Serializer.Deserialize<T>(fileStream);
				}
			}
			else
			{
				using (FileStream fileStream = new FileStream(path, FileMode.Open))
				{
					tc = Serializer.Deserialize<T>(fileStream);
				}
			}
			result = 结果.成功;
		}
		catch (Exception ex)
		{
			Debug.LogError(path + "配置文件读取错误");
			Debug.LogError(ex);
			result = 结果.失败;
		}
		return result;
	}

	internal static Language 读取多国语配置()
	{
		Language result = null;
		// The load result is ignored, so a missing or unreadable file returns null; this path has
		// no /Datas prefix, unlike the other configs.
		GameDatas.加载配置文件<Language>(ref result, "/language.proto");
		return result;
	}

	/// <summary>
	/// Protobuf record for one entry of Tasks.pb, loaded as an array into TaskConfigInfo.
	/// </summary>
	[ProtoContract]
	public class TaskConfig
	{
		[ProtoMember(1)]
		public string title;

		[ProtoMember(2)]
		public string description;

		[ProtoMember(3)]
		public int con;

		[ProtoMember(4)]
		public int reward;
	}
}
