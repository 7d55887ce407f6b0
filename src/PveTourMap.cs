/*
 * Lays out a campaign map's level buttons. Refresh keeps a pool of BattleItem objects equal in
 * size to map.关卡列表, creating or destroying the difference. It then places each item at its level's
 * coordinates and feeds it the player's record for that level in the current campaign.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PveTourMap : MonoBehaviour {
	public Image ImageBG;
	GameObject PrefabBattleItem;
	private List<BattleItem> listBattleItems = new List<BattleItem>();
	
	public int WarMapID;
	public 战役地图 map;

	public List<活动特殊关卡> 活动关卡列表;
	void Start () {
	}
	public void PlayUnlockEffect(float delay){
		foreach(BattleItem bi in listBattleItems){
			bi.PlayUnlockEffect(delay);
		}
	}
	
	public void Refresh () {
		if(map==null){
			return;
		}
		// The prefab is loaded once and reused by later refreshes.
		if(PrefabBattleItem == null){
			PrefabBattleItem = CustomResources.GetPrefabByName("PrefabBattle");
		}
		if(listBattleItems.Count<map.关卡列表.Count)
		{
			int add = map.关卡列表.Count-listBattleItems.Count;
			for(int i=0;i<add;i++)
			{
				GameObject obj = GameObject.Instantiate(PrefabBattleItem);
				listBattleItems.Add(obj.GetComponent<BattleItem>());
			}
		}
		else if(listBattleItems.Count>map.关卡列表.Count)
		{
			// Surplus items are destroyed and then cut from the list; e.g. 5 items and 3 levels
			// destroys indexes 3 and 4, then RemoveRange(3, 2).
			for(int i=map.关卡列表.Count;i<listBattleItems.Count;i++)
			{
				Destroy(listBattleItems[i].gameObject);
			}
			listBattleItems.RemoveRange(map.关卡列表.Count,listBattleItems.Count-map.关卡列表.Count);
		}
		for(int i=0;i<map.关卡列表.Count;i++)
		{
			BattleItem battleItem = listBattleItems[i];
			battleItem.transform.SetParent(transform);
			battleItem.transform.localPosition = new Vector2(map.关卡列表[i].坐标X,map.关卡列表[i].坐标Y);
			battleItem.transform.localScale = Vector3.one;
			battleItem.Refresh(map.关卡列表[i],Player.获取玩家关卡记录(Player.当前战役.编号,map.关卡列表[i].编号));
		}
	}
}
