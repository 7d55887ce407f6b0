/*
 * One card pack tile in the shop. RefreshPack uses the draw count in 卡包抽取次数 to decide whether the
 * next draw is free or what it costs, picks the coin or diamond icon, shows the free or remaining
 * counts and greys the tile when the unlock condition is unmet. The cost and currency are written
 * back into the cached PackStruc. BuyPack checks the balance, sets the static isOpening flag,
 * hands the pack to ShopControl and sends the request. A UI event handler shows a prompt when a
 * pack with an id above 3 has just unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPack : MonoBehaviour
{

    public Image PackImage;
    public Text PackText;
    public Text RemainCountText;
    public Image TextBg;
    public Button PackBtn;
    public Text IntegralCountText;
    [HideInInspector]
    public int 开包解锁;

    /// <summary>
    /// Cost of the next draw as set by RefreshPack; it is 0 while free draws remain.
    /// </summary>
    public int CurrentPackCoin;
    public Button BuyPackBtn;

    public Text CurrentPackCoinText;
    public Material DiscolorMaterial;
    public Image CoinIcon;

    public Text freeAdmissionText; //免费入场文本

    [HideInInspector]
    public int PackCostType = -1;

    public bool isCanBuy;
    private PackStruc _packCache;
    /// <summary>
    /// Static, so every pack tile shares it. It is set when a request is sent, and while it is true
    /// BuyPack on any tile does nothing.
    /// </summary>
    public static bool isOpening = false;
    public 抽取类型 _PackType;
    private static UnityEngine.Events.UnityAction pn;

    void Awake()
    {

    }

    void Start()
    {
        BuyPackBtn.onClick.AddListener(BuyPack);
        // Registered in Start and removed in OnDestroy, so the event manager keeps no handler for
        // a destroyed tile.
        Singleton<EventManager>.Instance.RegisterEventHandle(UIEventDefine.UICardUnlockHint, OnCardUnlockHint);
    }

    void OnDestroy()
    {
        Singleton<EventManager>.Instance.UnRegisterEventHandle(UIEventDefine.UICardUnlockHint, OnCardUnlockHint);
    }

    float clickTime = -1;
    public void BuyPack()
    {
        if (isOpening)
        {
            return;
        }

        if (PackCostType == (int)奖励类型.金币)
        {
            if (Player.玩家数据.金钱 < CurrentPackCoin)
            {
                MessageBox.ShowMessage("提示", "你的金币不足抽取失败");
                return;
            }

        }
        else if (PackCostType == (int)奖励类型.钻石)
        {
            if (Player.玩家数据.钻石 < CurrentPackCoin)
            {
                MessageBox.ShowMessage("提示", "你的钻石不足抽取失败");
                return;
            }
        }
        // Set before sending, so a second click on this or any other tile is ignored while the
        // request is out. ShopControl receives this pack before the request goes out.
        isOpening = true;
        ShopControl.Instance.当前购买卡包 = _packCache;
        MessageTipControl.Instance.BeginLoading();
        消息_购买卡包请求 msg = new 消息_购买卡包请求();
        msg.购买卡包ID = _packCache.cardBean.Id;
        msg.本日付费购买此卡包次数 = _packCache.extractNum;

        Network.Instance.GSLink.SendMsg<消息_购买卡包请求>(FistNet.MsgType.C2S_购买卡包, msg);

        // Statistics are recorded only for pack ids 2 and 1.
        if (_packCache.cardBean.Id == 2)
            StatisticsSelriFen.Advancedpack();
        else if (_packCache.cardBean.Id == 1)
            StatisticsSelriFen.Newbiespack();
    }

    public void RefreshPack(PackStruc Pack)
    {
        _packCache = Pack;
        int LottoryType;
        int 抽取次数 = 0;
        // TryGetValue sets 抽取次数 to 0 when the pack has never been drawn.
        Player.玩家数据.卡包抽取次数.TryGetValue(Pack.cardBean.Id, out 抽取次数);

        // Once the draw count reaches Free, the price comes from GetCardCurrencyOrPrice with
        // extractNum, or with 0 when extractNum is not positive. While draws are still free, only
        // the currency type is kept and the cost is forced to 0. Example: with Free 1, 抽取次数 0 gives
        // cost 0 and 抽取次数 1 gives the priced draw.
        if (抽取次数 >= Pack.cardBean.Free)
        {
            if (Pack.extractNum > 0)
            {
                CurrencyUtil.GetCardCurrencyOrPrice(Pack.cardBean.Id, Pack.extractNum, out LottoryType, out CurrentPackCoin);
            }
            else
            {
                CurrencyUtil.GetCardCurrencyOrPrice(Pack.cardBean.Id, 0, out LottoryType, out CurrentPackCoin);
            }
        }
        else
        {
            CurrencyUtil.GetCardCurrencyOrPrice(Pack.cardBean.Id, 0, out LottoryType, out CurrentPackCoin);
            CurrentPackCoin = 0;
        }


        // Diamonds (奖励类型.钻石) use the diamond sprite; every other type uses the 金钱 reward icon.
        if (LottoryType == (int)奖励类型.钻石)
        {
            //抽包所需钻石
            CoinIcon.sprite = CustomResources.GetSpriteByName("UI/shop_img_diamond");
        }
        else
        {
            //抽包所需金币
            CoinIcon.sprite = UITool.获得奖励图标(领取类型.金钱);
        }

        PackText.text = LanguageTool.GetTextByKey(Pack.cardBean.Name);
        IntegralCountText.text = string.Format(LanguageTool.GetTextByKey("抽包获取积分"), Pack.cardBean.Mark);
        bool unlock = Player.判断是否满足解锁条件(Pack.cardBean.Unlock);
        if (unlock)
        {
            gameObject.SetActive(true);
            BuyPackBtn.enabled = true;
            SetPackEnable();
            // For packs with free draws, a positive cost shows the price. A cost of 0 scales the
            // price and icon to zero, shows the free text and sets PackCostType to -1 so BuyPack
            // skips the balance check. Example: Free 3 and 抽取次数 1 shows 2 free draws left.
            if (Pack.cardBean.Free > 0) //免费抽取
            {
                if (CurrentPackCoin > 0)
                {
                    PackCostType = LottoryType;
                    CurrentPackCoinText.text = CurrentPackCoin.ToString();

                    freeAdmissionText.transform.localScale = Vector3.zero;
                    CoinIcon.transform.localScale = Vector3.one;
                    CurrentPackCoinText.transform.localScale = Vector3.one;
                    RemainCountText.text = string.Format(LanguageTool.GetTextByKey(Pack.cardBean.CardDes2));
                }
                else
                {
                    PackCostType = -1;
                    CurrentPackCoinText.text = CurrentPackCoin.ToString();
                    CurrentPackCoinText.transform.localScale = Vector3.zero;
                    CoinIcon.transform.localScale = Vector3.zero;
                    freeAdmissionText.transform.localScale = Vector3.one;

                    RemainCountText.text = string.Format(LanguageTool.GetTextByKey("免费次数: {0}"), Pack.cardBean.Free - 抽取次数);
                }
            }
            else
            {
                PackCostType = LottoryType;
                CurrentPackCoinText.text = CurrentPackCoin.ToString();

                freeAdmissionText.transform.localScale = Vector3.zero;
                CoinIcon.transform.localScale = Vector3.one;
                CurrentPackCoinText.transform.localScale = Vector3.one;

                // A positive Num caps the count shown, and the remainder never goes below zero:
                // Num 5 with 抽取次数 7 shows 0 rather than -2.
                if (Pack.cardBean.Num > 0)
                {
                    if (Pack.cardBean.Num - 抽取次数 > 0)
                    {
                        RemainCountText.text = string.Format(LanguageTool.GetTextByKey(Pack.cardBean.CardDes2), Pack.cardBean.Num - 抽取次数);
                    }
                    else
                    {
                        RemainCountText.text = string.Format(LanguageTool.GetTextByKey(Pack.cardBean.CardDes2), 0);
                    }
                }
                else
                {
                    RemainCountText.text = string.Format(LanguageTool.GetTextByKey(Pack.cardBean.CardDes2));
                }
            }
        }
        else
        {
            // A locked pack stays visible, but SetPackDisable greys it and disables the button.
            // The text shows the unlock condition from the function table.
            gameObject.SetActive(true);
            BuyPackBtn.enabled = true;
            PackCostType = LottoryType;
            CurrentPackCoinText.text = CurrentPackCoin.ToString();
            T_functionBean fca = SrcFactory.t_functionContainer.GetBean(Pack.cardBean.Unlock);
            RemainCountText.text = string.Format(CurrencyUtil.Instance.GetUnlockDocs((解锁类型)fca.Type), fca.Value);
            SetPackDisable();
        }
        // The cost and currency go into the cached PackStruc, which BuyPack later passes to
        // ShopControl.
        _packCache.currencuType = PackCostType;
        _packCache.curCost = CurrentPackCoin;
        PackImage.sprite = CustomResources.GetSpriteByName("Shop/" + Pack.cardBean.Picture);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// isCanBuy, the button and the materials always change together; SetPackEnable undoes each
    /// change made here.
    /// </summary>
    void SetPackDisable()
    {
        isCanBuy = false;
        BuyPackBtn.enabled = false;
        PackImage.material = DiscolorMaterial;
        BuyPackBtn.image.material = DiscolorMaterial;
        CoinIcon.material = DiscolorMaterial;
        PackText.color = UITool.灰白字体;
        CurrentPackCoinText.color = UITool.灰白字体;
    }

    void SetPackEnable()
    {
        isCanBuy = true;
        BuyPackBtn.enabled = true;
        PackImage.material = null;
        BuyPackBtn.image.material = null;
        CoinIcon.material = null;
        PackText.color = Color.white;
        CurrentPackCoinText.color = Color.white;
    }

    /// <summary>
    /// Shows the pack's description. When Unlock names a function-table entry, that entry's unlock
    /// text is first formatted into CardDes.
    /// </summary>
    public void OnCardPackClick()
    {
        T_functionBean fca = SrcFactory.t_functionContainer.GetBean(_packCache.cardBean.Unlock);
        if (fca != null)
        {
            string desc = string.Format(CurrencyUtil.Instance.GetUnlockDocs((解锁类型)fca.Type), fca.Value);
            desc = string.Format(LanguageTool.GetTextByKey(_packCache.cardBean.CardDes), desc);

            //把\\n替换成\n
            ShopControl.Instance.ShowDesc(LanguageTool.GetTextByKey(_packCache.cardBean.Name), UITool.添加换行符(desc));
        }
        else
        {
            ShopControl.Instance.ShowDesc(LanguageTool.GetTextByKey(_packCache.cardBean.Name), UITool.添加换行符(LanguageTool.GetTextByKey(_packCache.cardBean.CardDes)));
        }
    }

    /// <summary>
    /// Nothing happens before RefreshPack has cached a pack. Only packs with an id above 3 react,
    /// and only when 判断是否刚好达到解锁条件 reports the condition met; confirming the prompt opens PayShow.
    /// </summary>
    private void OnCardUnlockHint()
    {
        if (_packCache != null && _packCache.cardBean.Id > 3)
        {
            bool unlock = Player.判断是否刚好达到解锁条件(_packCache.cardBean.Unlock);
            if (unlock)
            {
                MessageBox.ShowMessage("提示", string.Format(LanguageTool.GetTextByKey("种族包解锁提示{0}"), LanguageTool.GetTextByKey(_packCache.cardBean.Name)), MessageBoxButtonChoice.Ok, () =>
                {
                    PayShop.Instance.PayShow();
                }, null);
            }
        }
    }
}
