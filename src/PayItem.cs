/*
 * Runs the paid store: one PayItem per product and a PayShop that builds and updates them.
 * PayShop.LoadConfig creates an item for each enabled config. Prices later arrive in 刷新商店价格, which
 * passes them to every item through RefrshEnPrice. BuyOnClick stores the clicked item in
 * PayShop.当前购买商品, and the delivery handler SendHasBuyProduct reads it back to get price data and
 * to refresh that item. Player.玩家数据.钻石付费次数 counts purchases per product id; it chooses the
 * description text, enforces one-time limits and gates the first-purchase bonus.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selrifen.SelrifenSDK;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;


public class PayItem : MonoBehaviour
{
    public Text titleName;
    public Image PayBg;
    public Image Icon;
    public Image BtnImage;
    public Text DescText;
    public Button payBtn;
    public Text payPrice;
    public Text payTipText;

    private Image[] imageList;
    public Text LockText;

    [HideInInspector]
    public ProductJsonObject ProductCache;

    public T_gemStoreBean configCache;

    /// <summary>
    /// Set only by 刷新米拉财富; every product other than the mila id stays purchasable.
    /// </summary>
    private bool isCanbuy = true;  //是否可以购买self

    void Start()
    {
    }
    /// <summary>
    /// configCache is null until RefreshInfo runs, so on a first enable both refreshers return at
    /// once.
    /// </summary>
    public void OnEnable()
    {
        刷新月卡计时();
        刷新米拉财富();
    }

    /// <summary>
    /// Needs configCache to be set. If the id has no entry, the error is logged and the price text
    /// keeps its old value.
    /// </summary>
    public void RefrshEnPrice(Dictionary<string, ProductJsonObject> 商品列表)
    {
        if (!商品列表.ContainsKey(configCache.Id))
        {
            Debug.LogError(configCache.Id + " ID的商品没有对应的谷歌价格");
            return;
        }
        ProductCache = 商品列表[configCache.Id];
        payPrice.text = UITool.计算GP货币(ProductCache.price);
    }

    /// <summary>
    /// The description uses Des02 once the id appears in the purchase counts, otherwise Des01. The
    /// price comes from ProductCache when store data has arrived, otherwise from "$" plus the
    /// configured price.
    /// </summary>
    public void RefreshInfo(T_gemStoreBean config)
    {
        configCache = config;
        titleName.text = LanguageTool.GetTextByKey( config.Name);
        if (Player.玩家数据.钻石付费次数.ContainsKey(config.Id))
        {
            DescText.text = UITool.添加换行符(LanguageTool.GetTextByKey( config.Des02));
        }
        else
            DescText.text = UITool.添加换行符(LanguageTool.GetTextByKey( config.Des01));
        Icon.sprite = CustomResources.GetSpriteByName("Shop/" + config.Icon);
        Icon.SetNativeSize();
        if (ProductCache != null)
        {
            payPrice.text = UITool.计算GP货币(ProductCache.price);
        }
        else
        {
            payPrice.text = "$" + config.Price;
        }
        if (configCache.Id.Equals("com.selrifen.fistoftruth.mila"))
        {
            payTipText.text = LanguageTool.GetTextByKey("(限购1次)");
        }

        if (config.On != 1)
            gameObject.SetActive(true);
        刷新月卡计时();
        // Limit 0 marks a one-time product. Once bought, its button is hidden and the item moves
        // to the end of its parent's layout.
        if (config.Limit == 0)
        {
            DescText.text = UITool.添加换行符(LanguageTool.GetTextByKey( Player.玩家数据.钻石付费次数.ContainsKey(configCache.Id) ? configCache.Des02 : configCache.Des01));
            payTipText.enabled = true;
            payTipText.text = LanguageTool.GetTextByKey( "(限购1次)");
            if (Player.玩家数据.钻石付费次数.ContainsKey(configCache.Id))
            {
                payBtn.gameObject.SetActive(false);
                this.gameObject.transform.SetAsLastSibling();
            }
        }
        刷新米拉财富();
    }

    /// <summary>
    /// One-time products already bought only show a message. Otherwise this item becomes 当前购买商品,
    /// and the price in micros is converted to units, for example "4990000" becomes 4.99.
    /// ProductCache must already be filled by RefrshEnPrice, because its price field is parsed
    /// here.
    /// </summary>
    public void BuyOnClick()
    {
        if (configCache.Limit==0&&Player.玩家数据.钻石付费次数.ContainsKey(configCache.Id))
        {
            MessageBox.ShowMessage("提示", "该类型商品限购1次", MessageBoxButtonChoice.Ok);
            return;
        }
        if (!isCanbuy)
        {
            return;
        }
        PayShop.Instance.当前购买商品 = this;
        StatisticsSelriFen.OpenFace(configCache.Name);
        StatisticsSelriFen.PayOnClick(float.Parse(ProductCache.price_amount_micros) / 1000000f, "购买" + configCache.Name, configCache.Id+"", configCache.Name, 0);
    }
    public void ShowInfoOnClick()
    {
        if(configCache.Id.Equals("com.selrifen.fistoftruth.mila"))
        {
            Player.刷新米拉财富相关();
            // The number shown is how many more opens are needed to reach the next unlock. For
            // example, with a threshold of 10 and 23 opens, 10 - 23 % 10 gives 7.
            ShopControl.Instance.ShowDesc(LanguageTool.GetTextByKey( configCache.Name), LanguageTool.GetTextByKey( configCache.Des04, new object[] { GameDatas.clientGameData.米拉财富解锁开包数 - Player.米拉专用开包数 % GameDatas.clientGameData.米拉财富解锁开包数}), null);
        }
        else
        ShopControl.Instance.ShowDesc(LanguageTool.GetTextByKey( configCache.Name), LanguageTool.GetTextByKey( configCache.Des04), null);
    }

    /// <summary>
    /// Only affects the monthcard id. It overwrites the tip and description: the remaining time
    /// comes from the BUFF's expiry converted to local time, and the fixed 30-day text is shown
    /// when there is no BUFF.
    /// </summary>
    public void 刷新月卡计时()
    {
        if (configCache == null)
        {
            return;
        }
        if(configCache.Id.Equals("com.selrifen.fistoftruth.monthcard"))
        {
            payTipText.enabled = true;
            if (Player.玩家数据.BUFFS.ContainsKey((int)BUFF类型.海魔免死))
            {
                payTipText.text = LanguageTool.GetTextByKey("剩余时间", TimeUtils.SplitTimeHour(Player.玩家数据.BUFFS[(int)BUFF类型.海魔免死].到期时间.ToLocalTime()));
                DescText.text = UITool.添加换行符(LanguageTool.GetTextByKey( configCache.Des02));
            }
            else
            {
                payTipText.text = LanguageTool.GetTextByKey("购买后30天有效");
                DescText.text = UITool.添加换行符(LanguageTool.GetTextByKey( configCache.Des01));
            }
        }
    }

    public void 刷新米拉财富()
    {
        if (configCache == null)
        {
            return;
        }
        if(!configCache.Id.Equals("com.selrifen.fistoftruth.mila"))
        {
            LockText.enabled = false;
            isCanbuy = true;
            return;
        }
        // The child images are collected once, on the first call for the mila product, and then
        // reused.
        if(imageList == null)
        {
            imageList = GetComponentsInChildren<Image>();
        }
        Player.刷新米拉财富相关();
        // Integer division counts the unlocks earned so far, minus the purchases already made. For
        // example, 23 opens with a threshold of 10 gives 2 − 1 purchased = 1 remaining.
        int 剩余次数 = Player.米拉专用开包数 / GameDatas.clientGameData.米拉财富解锁开包数 - Player.已购米拉次数;
        payTipText.text = LanguageTool.GetTextByKey("米拉的财富可购买次数", 剩余次数 > 0 ? 剩余次数: 0);
        // Materials are swapped only when purchasability changes. Because isCanbuy starts true,
        // the first call greys the images only if nothing is left to buy.
        if(isCanbuy != 剩余次数 > 0)
        {
            for(int i=0;i< imageList.Length;++i)
            {
                imageList[i].material = 剩余次数 < 1 ? UITool.DisColor : null;
            }
        }
        isCanbuy = 剩余次数 > 0;
        LockText.enabled = !isCanbuy;
        if(!isCanbuy)
        {
            LockText.text = LanguageTool.GetTextByKey("米拉解锁条件", GameDatas.clientGameData.米拉财富解锁开包数 - Player.米拉专用开包数 % GameDatas.clientGameData.米拉财富解锁开包数);
        }
        // BtnImage ends without the grey material even when the loop above gave it one.
        BtnImage.material = null;
    }
}
public class PayInfoTest
{
    public int ID;

    public string Desc;

    public string 图片名;

    public int 解锁条件;

    public 奖励类型 奖励;

    public int 奖励数量;

    public float buff倍率;

    public string[] 参数值;

    public string payName;
    public int 价格;
    public float GP价格;
    public string 描述背景;
    public string IOS商品名;
    public string[] 购买后参数;
}
public class PayShop : MonoBehaviour
{
    public GameObject PayItemPrefab;
    public RectTransform payRectTrans;
    public GameObject PayPrefab;
    [HideInInspector]
    public PayItem 当前购买商品;

    public Image 商店红点;

    /// <summary>
    /// Set in Awake, so the most recently awakened PayShop is the one returned.
    /// </summary>
    private static PayShop _Instance = null;

    public static PayShop Instance { get { return _Instance; } }

    private Dictionary<string, ProductJsonObject> GP商品价格;
    public Image NextTip;
    public Image PreTip;

    public Scrollbar scrollBar;
    public ScrollRect scrollRect;
    public RectTransform scrollRectTrans;
    public List<PayItem> payItemList = new List<PayItem>();
    float xValue;
    Vector2 beginPos = new Vector2();
    private void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// LoadConfig has to create the items before prices are requested, because the price callback
    /// updates only items already in payItemList.
    /// </summary>
    void Start()
    {
        LoadConfig();
        beginPos = payRectTrans.anchoredPosition;
        Network.注册消息(FistNet.MsgType.S2C_付费项目发货,SendHasBuyProduct);
        ScrollValueChange();
        xValue = 700f;
        Debug.Log(" StatisticsSelriFen.获取商品价格();");
        StatisticsSelriFen.获取商品价格();
    }
    public void PayShow()
    {
        商店红点.enabled = false;
    }

    /// <summary>
    /// Handles a delivery message holding a product id. It adds the configured reward according to
    /// type; diamond rewards with TherReaward 0 also count toward 充值钻石. The price and currency are
    /// read from 当前购买商品, so a BuyOnClick must have happened before this runs.
    /// </summary>
    void SendHasBuyProduct(System.IO.MemoryStream data)
    {
        string productId = Serializer.Deserialize<string>(data);
        StringBuilder sb = new StringBuilder();
        T_gemStoreBean config = SrcFactory.t_gemStoreContainer.GetBean(productId);
        int 奖励数 = 0;
        switch ((奖励类型)(config.Type))
        {
            case 奖励类型.金币:
                Player.玩家数据.金钱 += config.Reward;
                break;
            case 奖励类型.钻石:
                Player.玩家数据.钻石 += config.Reward;
                if (config.TherReaward == 0)
                {
                    Player.玩家数据.充值钻石 += config.Reward;
                }
                break;
            case 奖励类型.粉尘:
                Player.玩家数据.粉尘 += config.Reward;
                break;
        }
        Player.玩家数据.付费金额 += config.Price;
        StatisticsSelriFen.PaySuccess((float.Parse(当前购买商品.ProductCache.price_amount_micros) / 1000000f).ToString(), config.Type.ToString(), config.Id+"", 当前购买商品.ProductCache.price_currency_code);
        Debug.Log("显示当前购买成功名称" + config.Name);
        if(Player.判断是否满足解锁条件(2))
        {
            CardsOtherShop.Instance.OnEnable();
        }

        // The bonus check comes before the count is incremented. Reversing the order would mean
        // the bonus is never granted.
        if (!Player.玩家数据.钻石付费次数.ContainsKey(config.Id))
        {
            Player.玩家数据.钻石 += config.AddDiamond;
            奖励数 = config.AddDiamond;
        }
        if (Player.玩家数据.钻石付费次数.ContainsKey(productId))
        {
            Player.玩家数据.钻石付费次数[productId]++;
        }
        else
        {
            Player.玩家数据.钻石付费次数.Add(productId, 1);
        }
        Player.刷新信息();
        // The config is read again and the item refreshed, so its text switches to Des02 and a
        // one-time button is hidden.
        当前购买商品.RefreshInfo(SrcFactory.t_gemStoreContainer.GetBean(当前购买商品.configCache.Id));
        // The monthcard1 check uses the current item's id rather than the delivered productId.
        if (当前购买商品.configCache.Id.Equals("com.selrifen.fistoftruth.monthcard1"))
        {
            Debug.Log("当前购买的商品为" + config.Id);
            领取结果 奖励 = new 领取结果()
            {
                领取类型 = (int)奖励类型.钻石,
                数量 = config.Reward,
            };
            List<领取结果> list = new List<领取结果>() { 奖励 };
            List<string> 文字 = new List<string>() {
                 LanguageTool.GetTextByKey("月卡购买结果第一次弹窗")};
            MessageBox.显示奖励(list, 文字, GoUIBoon, false);
        }
        else
        {
            sb.Append("<size=35>" + LanguageTool.GetTextByKey( config.Des03));
            if (奖励数 > 0)
            {
                sb.Append( LanguageTool.GetTextByKey( "额外获得", 奖励数 + LanguageTool.GetTextByKey( ((奖励类型)config.Type).ToString())));
            }
            sb.Append("</size>");
            MessageBox.ShowMessage("提示", UITool.添加换行符(sb.ToString()), MessageBoxButtonChoice.Ok);
        }
    }
    
    public void GoUIBoon()
    {
        MessageBox.显示前往弹窗(UITool.添加换行符( LanguageTool.GetTextByKey( 当前购买商品.configCache.Des03)), () =>
        {
            ShopControl.Instance.ShopCanvas.gameObject.SetActive(false);
            GameMain.Instance.OpenUIBoonForm();
        });
    }

    /// <summary>
    /// The first entry wins when a productId is duplicated. An exception logs and skips the success
    /// log, and items already updated keep their new prices.
    /// </summary>
    public void 刷新商店价格(ProductJsonObject[] 价格Dic)
    {
        try
        {
            GP商品价格 = new Dictionary<string, ProductJsonObject>();
            foreach (var item in 价格Dic)
            {
                if (!GP商品价格.ContainsKey(item.productId))
                {
                    GP商品价格.Add(item.productId, item);
                }
            }
            for (int i = 0; i < payItemList.Count; i++)
            {
                payItemList[i].RefrshEnPrice(GP商品价格);
            }
        }
        catch (Exception e)
        {
            Debug.Log("刷新价格出错" + e);
            return;
        }
        Debug.Log("成功刷新GP商品价格");
    }

    /// <summary>
    /// Creates one item for each config with On == 1. Limit-0 configs that were already bought are
    /// filled in last. For example, A, B (bought, limit 0) and C fill the items as A, C, B.
    /// Indexing by 位置 works because one item is created per enabled config.
    /// </summary>
    public void LoadConfig()
    {
        int 位置 = 0;
        List<T_gemStoreBean> 米拉 = new List<T_gemStoreBean>();
        for (int i = 0; i < SrcFactory.t_gemStoreContainer.GetList.Count; i++)
        {
            T_gemStoreBean config = SrcFactory.t_gemStoreContainer.GetList[i];
            
            if (config.On == 1)
            {
                GameObject go = Instantiate(PayItemPrefab);
                go.transform.SetParent(payRectTrans);
                go.transform.localScale = Vector2.one;
                payItemList.Add(go.GetComponent<PayItem>());
                if (Player.玩家数据.钻石付费次数.ContainsKey(config.Id) && config.Limit == 0)
                {
                    米拉 = 米拉 ?? new List<T_gemStoreBean>();
                    米拉.Add(config);
                }
                else
                {
                    payItemList[位置].RefreshInfo(config);
                    ++位置;
                }

            }
        }
        for (int i = 0;i<米拉.Count; i++)
        {
            payItemList[位置].RefreshInfo(米拉[i]);
            ++位置;
        }
    }

    /// <summary>
    /// The arrows show only away from the ends, using 0.1 and 0.9 as thresholds. They are
    /// reassigned only when their state changes.
    /// </summary>
    public void ScrollValueChange()
    {
        if (PreTip.enabled != scrollBar.value > 0.1f)
            PreTip.enabled = scrollBar.value > 0.1f;
        if (NextTip.enabled != scrollBar.value < 0.9f)
            NextTip.enabled = scrollBar.value < 0.9f;
    }

    public void NextOnClick()
    {
        // The cast truncates toward zero. For example, x = −1050 gives −1.5, which becomes −1, so
        // the new x is 700 × −2 = −1400, one page further left.
        int value = (int)(scrollRectTrans.anchoredPosition.x / xValue);
        scrollRectTrans.anchoredPosition = new Vector2(xValue * (value - 1), scrollRectTrans.anchoredPosition.y);
    }
    public void PreOnClick()
    {
        // For example, x = −1400 gives −2, so the new x is 700 × −1 = −700, one page back.
        int value = (int)(scrollRectTrans.anchoredPosition.x / xValue);
        scrollRectTrans.anchoredPosition = new Vector2(xValue * (value + 1), scrollRectTrans.anchoredPosition.y);
    }
}
