/*
 * Runs the first dust shop, shop type 1, and its manual refresh. Start builds seven slots, and
 * InitRefreshUSD loads the refresh tables and the player's refresh count. 商品刷新 then fills the
 * slots and calls RefreshInfo, which puts the cost row for the next refresh into
 * _RefreshInfoCache. RefreshCardsShop uses that row to refresh for free, ask for confirmation, or
 * check the balance before SendRefreshCardsShop asks the server. Show requests the refresh count,
 * and Update keeps the countdown text current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardsShop : MonoBehaviour
{
    [HideInInspector]
    public CardInShop[] CardsInShop;

    public Transform Layout;
    public GameObject PrefabCardInShop;
    public Text RefreshCount;
    public Text RefresMoneyText;
    public Image RefreshIcon;
    private int _RefreshCount = 0;
    /// <summary>
    /// Cost row for the next refresh: the type-1 row whose Time equals refreshes used plus one.
    /// Null means no row is left, and it is treated as the refresh limit.
    /// </summary>
    private T_refreshBean _RefreshInfoCache = null;
    List<T_refreshBean> _RefreshBeanList;
    private int _FreeCount = 0;
    public Text RefreshTime;

    private static CardsShop _instance;
    /// <summary>
    /// While true, a paid refresh asks for confirmation first; CloseBox(true) turns the prompt off.
    /// </summary>
    private bool isShowRefreshBox = true; 

    public static CardsShop Instance
    {
        get { return _instance ?? (_instance = new CardsShop()); }
    }

    public void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        CardsInShop = new CardInShop[7];
        for (int i = 0; i < 7; i++)
        {
            GameObject cardInShop = Instantiate(PrefabCardInShop);
            CardsInShop[i] = cardInShop.GetComponent<CardInShop>();
            CardsInShop[i].位置 = 购买位置.粉尘商铺;
            cardInShop.transform.SetParent(Layout);
            cardInShop.transform.localScale = Vector2.one;
        }
        InitRefreshUSD();
        商品刷新();
    }

    public void Show()
    {
        Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2C_请求商店刷新次数, 1);
    }

    public void 商品刷新()
    {
        for (int i = 0; i < Player.玩家数据.商店商品[1].Length; i++)
        {
            T_libraryBean libraryBean = SrcFactory.t_libraryContainer.GetBean(Player.玩家数据.商店商品[1][i]);
            if (libraryBean == null) continue;
            // This shop always passes a discount of 0.
            CardsInShop[i].RefreshInfo(libraryBean, i, 1, 0);
        }
        RefreshInfo();
    }

    /// <summary>
    /// Refresh time values copied from the store refresh-time table, in table order.
    /// </summary>
    private int[] RefreshTimes;
    public void InitRefreshUSD()
    {
        List<T_storeRefreshTimeBean> storeRefreshTimes = SrcFactory.t_storeRefreshTimeContainer.GetList;
        RefreshTimes = new int[storeRefreshTimes.Count];
        for (int i = 0; i < storeRefreshTimes.Count; i++)
        {
            RefreshTimes[i] = storeRefreshTimes[i].RefreshTime;
        }

        if (Player.玩家数据.商店刷新信息.ContainsKey(1))
        {
            _RefreshCount = Player.玩家数据.商店刷新信息[1].刷新次数;
        }
        else
        {
            _RefreshCount = 0;
            Player.玩家数据.商店刷新信息.Add(1, new 商店刷新数据()
            {
                刷新次数 = 0
            });
        }

        _RefreshBeanList = SrcFactory.t_refreshContainer.GetList.FindAll(s => s.Type == 1);
        _FreeCount = _RefreshBeanList.FindAll(s => s.Number == 0).Count;
    }

    /// <summary>
    /// The free refreshes are the first _FreeCount ones. With 2 free rows and 1 refresh used, 2
    /// &gt; 1 sends at once; at 2 used, the paid path starts. This relies on RefreshInfo having
    /// run, because a null cache is read as the limit.
    /// </summary>
    public void RefreshCardsShop()
    {
        if (_RefreshInfoCache == null)
        {
            MessageBox.ShowMessage("提示", "您今日的刷新次数已达上限", MessageBoxButtonChoice.Ok, null, null);
            return;
        }

        if (_FreeCount > _RefreshCount)
        {
            SendRefreshCardsShop();
            return;
        }
        if (isShowRefreshBox)
        {
            // CloseBox receives the prompt's flag; passing true stops prompts, so later paid
            // refreshes take the balance-check branch. The confirmed path sends without checking
            // the balance here.
            ShopControl.Instance.ShowRefreshBox(
            string.Format(LanguageTool.GetTextByKey("是否花费{0}x{1}进行刷新", LanguageTool.GetTextByKey(((奖励类型)(_RefreshInfoCache.Currency)).ToString()), _RefreshInfoCache.Number)),
            SendRefreshCardsShop,
            CloseBox
            );
        }
        else
        {
            if (_RefreshInfoCache.Number <= CurrencyUtil.GetPlayerCurrency(_RefreshInfoCache.Currency))
            {
                SendRefreshCardsShop();
            }
            else
            {
                MessageBox.ShowMessage("提示", string.Format(LanguageTool.GetTextByKey("您的{0}不足"), LanguageTool.GetTextByKey(((奖励类型)(_RefreshInfoCache.Currency)).ToString())), MessageBoxButtonChoice.Ok, null, null);
            }
        }

    }

    /// <summary>
    /// Sends the count already used, not the next one, and hands the cost to CardDetailShow first.
    /// It reads _RefreshInfoCache directly, so it must only run while that cache is set.
    /// </summary>
    public void SendRefreshCardsShop()
    {
        消息_刷新商店商品 refresh = new 消息_刷新商店商品();
        refresh.商店类型 = 1;
        refresh.次数 = _RefreshCount;
        CardDetailShow.Instance.RefreshPrice(_RefreshInfoCache.Currency, _RefreshInfoCache.Number);
        Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_刷新商店商品, refresh);
    }

    public void RefreshInfo()
    {
        // Needs the key-1 entry that InitRefreshUSD seeds.
        _RefreshCount = Player.玩家数据.商店刷新信息[1].刷新次数;
        _RefreshInfoCache = _RefreshBeanList.Find(s => s.Time == _RefreshCount + 1);
        if (_RefreshInfoCache != null)
        {
            // Example: with 3 free rows and 1 used, it shows 2 free refreshes left and hides the
            // cost icon.
            if (_FreeCount - _RefreshCount > 0)
            {
                RefreshIcon.gameObject.SetActive(false);
                RefreshCount.text = LanguageTool.GetTextByKey("今日免费刷新次数", _FreeCount - _RefreshCount);
            }
            else
            {
                RefreshIcon.gameObject.SetActive(true);
                RefreshIcon.sprite = UITool.获得奖励图标((奖励类型)_RefreshInfoCache.Currency);
                RefreshIcon.SetNativeSize();
                int showAmount = _RefreshInfoCache.Number;
                // A zero cost hides both the amount and the currency icon.
                RefresMoneyText.enabled = showAmount > 0;
                RefresMoneyText.text = showAmount.ToString();
                RefreshIcon.enabled = showAmount > 0;
                RefreshCount.text = string.Empty;
            }
        }
        else
        {
            RefreshIcon.gameObject.SetActive(false);
            RefreshCount.enabled = true;

            RefreshCount.text = LanguageTool.GetTextByKey("刷新已达上限");
        }
    }
    public void CloseBox(bool b)
    {
        isShowRefreshBox = !b;
    }
    void Update()
    {
        if (RefreshTime.IsActive())
        {
            RefreshTime.text = LanguageTool.GetTextByKey("商店自动刷新倒计时", ShopControl.RefreshInfo);
        }
    }

}
