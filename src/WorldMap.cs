/*
 * The PvE world map: one EntryWar page for each shown campaign (PveDB.所有战役), stepped through
 * by NextMap/PrevMap (MoveWorldMap's swipe); Refresh redraws each page's progress and lock state
 * and turns to the current campaign.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMap : MonoBehaviour
{
	public static WorldMap Instance;
	public Transform content;
	GameObject PrefabEntryWar;
	List<EntryWar> listEntryWars = new List<EntryWar>();
	int mapIndex;

	public void Init()
	{
		Instance = this;
		PrefabEntryWar = CustomResources.GetPrefabByName("PrefabEntryWar");
		foreach (战役 war in PveDB.所有战役)
		{
			if (war.是否显示)
			{
				EntryWar entry = UITool.生成对象(PrefabEntryWar, content).GetComponent<EntryWar>();
				entry.war = war;
				listEntryWars.Add(entry);
			}
		}
	}

	public void Refresh()
	{
		int 总通关数 = PveDB.获取所有战役关卡总数();
		for (int i = 0; i < listEntryWars.Count; i++)
		{
			listEntryWars[i].RefreshInfo(listEntryWars[i].war, 总通关数);
			if (listEntryWars[i].war == Player.当前战役)
			{
				mapIndex = i;
			}
		}
		ShowMap();
	}

	//循环: 到最后一页时回到第一页
	public void NextMap(bool 循环)
	{
		if (mapIndex < listEntryWars.Count - 1)
		{
			mapIndex++;
		}
		else if (循环)
		{
			mapIndex = 0;
		}
		ShowMap();
	}

	public void PrevMap(bool 循环)
	{
		if (mapIndex > 0)
		{
			mapIndex--;
		}
		else if (循环)
		{
			mapIndex = listEntryWars.Count - 1;
		}
		ShowMap();
	}

	void ShowMap()
	{
		for (int i = 0; i < listEntryWars.Count; i++)
		{
			listEntryWars[i].gameObject.SetActive(i == mapIndex);
		}
	}
}
