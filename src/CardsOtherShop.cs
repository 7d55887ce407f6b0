/*
 * Runs the second dust shop, shop type 2. Start builds seven slots and writes the unlock
 * requirement. It then loads the type-2 refresh cost rows and fills the slots from the player's
 * stored stock and discounts through 刷新黑市. OnEnable disables the entry button while the function
 * is locked. Show asks the server for the current refresh count, and Update keeps the auto-refresh
 * countdown current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardsOtherShop : MonoBehaviour
{
    public GameObject PrefabCardInShop;
    [HideInInspector] public CardInShop[] CardsInShop;
    public Transform Layout;
    public Button _cardBtn;
    public Text LockText;
    public Image Icon;
    public TweenScale tween;
    private static CardsOtherShop _Instance;
    public Text RefreshTimeText;
    public 功能枚举 function = 功能枚举.粉尘黑市;

    private int _RefreshCount = 0;
    private T_refreshBean _RefreshInfoCache = null;
    List<T_refreshBean> _RefreshBeanList;
    private int _FreeCount = 0;
    private bool isShowRefreshBox = true;
    public static CardsOtherShop Instance
    {
        get { return _Instance ?? (_Instance = new CardsOtherShop()); }
    }
    void Awake()
    {
        _Instance = this;
    }
    void Start()
    {
        // Exactly seven slots. 刷新黑市 indexes them by stock position, so shop 2 must hold no more
        // than seven items or the loop runs past the array.
        CardsInShop = new CardInShop[7];
        for (int i = 0; i < CardsInShop.Length; i++)
        {
            GameObject cardInShop = Instantiate(PrefabCardInShop);
            CardsInShop[i] = cardInShop.GetComponent<CardInShop>();
            CardsInShop[i].位置 = 购买位置.粉尘秘店;
            cardInShop.transform.SetParent(Layout);
            cardInShop.transform.localScale = Vector2.one;

        }
        T_functionBean funcBean = SrcFactory.t_functionContainer.GetBean((int)function);
        // The unlock text for the function's unlock type is a format string whose {0} receives the
        // required value.
        LockText.text = string.Format(CurrencyUtil.Instance.GetUnlockDocs((解锁类型)funcBean.Type), funcBean.Value);
        _FreeCount = SrcFactory.t_refreshContainer.GetList.FindAll(s => s.Type == 2 && s.Number == 0).Count;
        InitRefreshUSD();
        刷新黑市(Player.玩家数据.商店商品折扣[2]);
    }

    public void OnEnable()
    {
        bool isEnable = Player.判断是否满足解锁条件((int)function);
        _cardBtn.enabled = isEnable;
        // DisColor greys the icon and the button; null puts the default material back.
        Icon.material = isEnable ? null : UITool.DisColor;
        _cardBtn.image.material = isEnable ? null : UITool.DisColor;
        LockText.enabled = !isEnable;
    }

    public void Show()
    {
        if (tween != null) tween.gameObject.SetActive(false);
        Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2C_请求商店刷新次数, 2);
    }

    /// <summary>
    /// Stores the new discounts before drawing, so discount i must line up with item i. Item ids
    /// with no library row are skipped, and that slot keeps what it showed before.
    /// </summary>
    public void 刷新黑市(int[] discounts)
    {
        Player.玩家数据.商店商品折扣[2] = discounts;
        for (int i = 0; i < Player.玩家数据.商店商品[2].Length; i++)
        {
            T_libraryBean libraryBean = SrcFactory.t_libraryContainer.GetBean(Player.玩家数据.商店商品[2][i]);
            if (libraryBean == null) continue;
            CardsInShop[i].RefreshInfo(libraryBean, i, 2, Player.玩家数据.商店商品折扣[2][i]);
        }
    }

    public void InitRefreshUSD()
    {
        // Seeds an entry with zero refreshes when the player has none for shop 2, so later lookups
        // of key 2 find one.
        if (Player.玩家数据.商店刷新信息.ContainsKey(2))
        {
            _RefreshCount = Player.玩家数据.商店刷新信息[2].刷新次数;
        }
        else
        {
            _RefreshCount = 0;
            Player.玩家数据.商店刷新信息.Add(2, new 商店刷新数据()
            {
                刷新次数 = 0
            });
        }

        _RefreshBeanList = SrcFactory.t_refreshContainer.GetList.FindAll(s => s.Type == 2);
        // Rows whose Number is 0 cost nothing, so their count is the number of free refreshes.
        _FreeCount = _RefreshBeanList.FindAll(s => s.Number == 0).Count;
    }
    public void CloseBox(bool b)
    {
        isShowRefreshBox = !b;
    }
    void Update()
    {
        if (RefreshTimeText.IsActive())
        {
            // Only rewritten while the label is visible. The shared countdown goes on its own line
            // in larger green rich text.
            RefreshTimeText.text = LanguageTool.GetTextByKey("商店自动刷新倒计时", UITool.拼接字符串("\n<size=40><color=#59DD48FF>", ShopControl.RefreshInfo, "</color></size>"));
        }
    }
}
