/*
 * One map page of a campaign on the WarMap: its background and a BattleItem stage button for each
 * stage, placed at the stage's coordinates and drawn with the player's stage record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WarMapItem : MonoBehaviour
{
	public Image ImageBG;
	GameObject PrefabBattleItem;
	List<BattleItem> listBattleItems = new List<BattleItem>();
	战役地图 map;

	public void Refresh(战役地图 mMap)
	{
		map = mMap;
		ImageBG.sprite = CustomResources.GetSpriteByName(map.背景图精灵名);
		PrefabBattleItem = CustomResources.GetPrefabByName("PrefabBattle");
		foreach (关卡 关卡 in map.关卡列表)
		{
			BattleItem item = UITool.生成对象(PrefabBattleItem, transform).GetComponent<BattleItem>();
			item.transform.localPosition = new Vector2(关卡.坐标X, 关卡.坐标Y);
			listBattleItems.Add(item);
		}
		Refresh();
	}

	public void Refresh()
	{
		for (int i = 0; i < listBattleItems.Count; i++)
		{
			listBattleItems[i].Refresh(map.关卡列表[i], Player.获取玩家关卡记录(Player.当前战役.编号, map.关卡列表[i].编号));
		}
	}

	public void PlayUnlockEffect(float delay)
	{
		foreach (BattleItem item in listBattleItems)
		{
			item.PlayUnlockEffect(delay);
		}
	}
}
