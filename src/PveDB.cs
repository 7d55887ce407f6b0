/*
 * Static access to the campaign list that GameDatas.读取配置 loads from PVE.pb; the lookups return
 * null or 0 until it is loaded.
 */
using System.Collections.Generic;

public class PveDB
{
	public static List<战役> 所有战役 = null;

	public PveDB()
	{
	}

	public static 战役 获取战役(int 战役编号)
	{
		if (PveDB.所有战役 == null)
		{
			return null;
		}
		foreach (战役 战役2 in PveDB.所有战役)
		{
			if (战役2.编号 == 战役编号)
			{
				return 战役2;
			}
		}
		return null;
	}

	/// <summary>
	/// Sums 完成所需通关次数 over visible campaigns, counting required clears rather than levels.
	/// </summary>
	public static int 获取所有战役关卡总数()
	{
		if (PveDB.所有战役 == null)
		{
			return 0;
		}
		int 关卡总数 = 0;
		foreach (战役 战役 in PveDB.所有战役)
		{
			if (战役.是否显示)
			{
				foreach (战役地图 战役地图 in 战役.地图列表)
				{
					foreach (关卡 关卡 in 战役地图.关卡列表)
					{
						关卡总数 += 关卡.完成所需通关次数;
					}
				}
			}
		}
		return 关卡总数;
	}
}
