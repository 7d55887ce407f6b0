/*
 * Lists the buyable card packs and the fragment gift packs in one scroll view. Awake makes one
 * CardPack view per card-shop row, sorts the rows, and keeps only packs still under their lifetime
 * cap, each with today's paid count. InitShopItem binds that list to the first views and hides the
 * rest. RefreshCardPackage rebuilds both whenever the server sends new daily counts. OnEnable adds
 * the gift packs, and the arrow buttons page the view by xValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using FistNet;
using ProtoBuf;
using System.IO;


/// <summary>
/// Per-pack data handed to CardPack.RefreshPack. currencuType and curCost keep their -1 defaults in
/// this file.
/// </summary>
public class PackStruc
{
	public int currencuType = -1;
	public int curCost = -1;
	public int extractNum = 0;
	public T_cardshopBean cardBean;
}

public class PackShop : MonoBehaviour
{
    public GameObject CardPackPrefab;
    private GameObject _FragmentPackPrefab;
    public RectTransform Content;
    public List<CardPack> PackList = new List<CardPack>();
    public List<UIFragmentPackForm> FragListCache = new List<UIFragmentPackForm>();
    private List<PackStruc> cardShopList = new List<PackStruc>();
    private static PackShop _Instance;
    public ScrollRect PackScrollRect = null;          //卡包滑动框
    public static int 开包数量 = 0;
    public RectTransform PackRectTrans = null;        //卡包滑动框的Rect
    public Image NextTip;
    public Image PreTip;
    public Scrollbar scrollBar;
    public static PackShop Instance
    {
        get { return _Instance; }

    }
    void Awake()
    {
        _Instance = this;
        _FragmentPackPrefab = CustomResources.GetPrefabByName("UI/UIFragmentPackForm");
        List<T_cardshopBean> list = SrcFactory.t_cardshopContainer.GetList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject cardPack = Instantiate<GameObject>(CardPackPrefab);
            cardPack.name = CardPackPrefab.name + i;
            CardPack pack = cardPack.GetComponent<CardPack>();
            cardPack.transform.SetParent(this.Content);
            // Zero scale keeps the view hidden until InitShopItem binds it and sets the scale to
            // one.
            cardPack.transform.localScale = Vector3.zero;
            PackList.Add(pack);
        }
		// Page width in scroll units, used by NextOnClick and PreOnClick.
		xValue = 700;
		
		list.Sort(new PackSortFunc());
		for (int i = 0; i < list.Count; ++i)
		{
			// A Num above 0 is a lifetime draw cap: with Num 3 and 3 draws recorded, the pack is
			// left out. With Num 0, or no draw record, the pack is always listed.
			if (list[i].Num > 0 && Player.玩家数据.卡包抽取次数.ContainsKey(list[i].Id))
			{
				if(Player.玩家数据.卡包抽取次数[list[i].Id] >= list[i].Num)
					continue;
			}
			PackStruc ps = new PackStruc();
			// TryGetValue leaves 0 when the pack has no recorded paid draws.
			Player.玩家数据.每天卡包付费抽取次数.TryGetValue(list[i].Id, out ps.extractNum);
			ps.cardBean = list[i];
			cardShopList.Add(ps);
		}
        Network.注册消息(MsgType.S2C_购买卡包次数, RefreshCardPackTimes);
    }
    void Start()
    {
        ScrollValueChange();
    }

    public void InitShopItem()
    {
        int validCount = cardShopList.Count;
        // Entry i goes to PackList[i]. There is one view per table row, so the filtered list
        // always fits.
        for (int i = 0; i < validCount; i++)
        {
            CardPack pack = PackList[i];
            if (pack != null)
            {
                pack.RefreshPack(cardShopList[i]);
                pack.transform.localScale = Vector3.one;
            }
        }
        for (int i = validCount; i < PackList.Count; i++)
        {
            CardPack pack = PackList[i];
            if (pack != null)
            {
                pack.gameObject.SetActive(false);
            }
        }
    }
	public void RefreshCardPackage()
	{
		cardShopList.Clear();
		var list = SrcFactory.t_cardshopContainer.GetList;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].Num > 0 && Player.玩家数据.卡包抽取次数.ContainsKey(list[i].Id))
			{
				if(Player.玩家数据.卡包抽取次数[list[i].Id] >= list[i].Num)
					continue;
			}
			PackStruc ps = new PackStruc();
			Player.玩家数据.每天卡包付费抽取次数.TryGetValue(list[i].Id, out ps.extractNum);
			ps.cardBean = list[i];
			cardShopList.Add(ps);
		}
		InitShopItem();
    }

    void RefreshCardPackTimes(MemoryStream ms)
    {
		// The body is a protobuf map from pack Id to paid draw count. Packs missing from it keep
		// their stored count.
		var type = Serializer.Deserialize<Dictionary<int,int>>(ms);
		foreach (var times in type)
		{
			if (Player.玩家数据.每天卡包付费抽取次数.ContainsKey(times.Key))
			{
				Player.玩家数据.每天卡包付费抽取次数[times.Key] = times.Value;
			}
			else
			{
				Player.玩家数据.每天卡包付费抽取次数.Add(times.Key, times.Value);
			}
		}
		RefreshCardPackage();
    }
    void OnEnable()
    {
        int count = 0;
        //刷新碎片礼包
        foreach (var keyValuePair in Player.玩家数据.奖励礼包次数)
        {
            if (keyValuePair.Key == 2 || keyValuePair.Key == 3)
            {
                if (keyValuePair.Value > 0)
                {
                    // A view is created whenever the cache holds at most count + 1 entries, so
                    // FragListCache[count] always exists before it is used.
                    if (FragListCache.Count - 1 <= count)
                    {
                        GameObject fragPack = Instantiate<GameObject>(_FragmentPackPrefab);
                        fragPack.transform.SetParent(this.Content);
                        FragListCache.Add(fragPack.GetComponent<UIFragmentPackForm>());
                    }
                    FragListCache[count].gameObject.SetActive(true);
                    // Each shown gift moves to the front, so gift packs come before card packs,
                    // with the last one enumerated shown first.
                    FragListCache[count].gameObject.transform.SetAsFirstSibling();
                    FragListCache[count].RefreshPack(SrcFactory.t_giftsContainer.GetBean(keyValuePair.Key), keyValuePair.Value);
                    count++;
                }
            }
        }
        if (FragListCache.Count > count)
        {
            for (int i = count; i < FragListCache.Count; i++)
            {
                FragListCache[i].gameObject.SetActive(false);
            }
        }
    }

    public void ScrollValueChange()
    {
        if (!scrollBar.isActiveAndEnabled)
            return;
        // At 0.5 both hints show. The previous hint hides at or below 0.1, and the next hint at or
        // above 0.9.
        PreTip.enabled = scrollBar.value > .1f;

        NextTip.enabled = scrollBar.value < .9f;
    }
    IEnumerator RefreshPackRect()
    {
        yield return new WaitForSeconds(0.3f);
        PackRectTrans.anchoredPosition = new Vector2(0, PackRectTrans.anchoredPosition.y);
    }

    public RectTransform scrollRectTrans;
	float xValue;
    public void NextOnClick()
    {
		// The index truncates toward zero. At x -1450 the index is -2 and the view moves to -2100;
		// PreOnClick from the same spot gives -700.
		int index = (int)(scrollRectTrans.anchoredPosition.x / xValue);
		scrollRectTrans.anchoredPosition = new Vector2(xValue * (index - 1), scrollRectTrans.anchoredPosition.y);
    }
    public void PreOnClick()
    {
	    int index = (int)(scrollRectTrans.anchoredPosition.x /xValue);
	    scrollRectTrans.anchoredPosition = new Vector2(xValue * (index + 1), scrollRectTrans.anchoredPosition.y);
	}

}
public class PackSortFunc : IComparer<T_cardshopBean>
{
    #region IComparer 成员
    /// <summary>
    /// Puts nulls first, then unlocked packs, then lower Id. Unlock state is checked on every
    /// comparison.
    /// </summary>
    public int Compare(T_cardshopBean x, T_cardshopBean y)
    {
		if (x == null && y == null)
			return 1;
		if (x == null)
			return -1;
		if (y == null)
			return 1;
		if (Player.判断是否满足解锁条件(x.Unlock) && !Player.判断是否满足解锁条件(y.Unlock))
			return -1;
		if (!Player.判断是否满足解锁条件(x.Unlock) && Player.判断是否满足解锁条件(y.Unlock))
			return 1;
		if (x.Id < y.Id)
			return -1;
		if (x.Id > y.Id)
			return 1;
		return 0;
	}
    #endregion
}
