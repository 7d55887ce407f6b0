/*
 * One purchasable card slot in a shop. RefreshInfo picks the price and reward list from the
 * product and the purchase history, applies any discount, draws the card and sets its sold-out or
 * collected state. Clicking the slot hands its index, card, final price, position and product to
 * CardDetailShow, whose purchase reply later calls SellOut on this slot. OnEnable repeats the
 * collected check and the price colour after the slot has been hidden.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using System;

public class CardInShop : CardBase
{
    public Button BuyCardBtn;
    public GameObject SellOutMask;
    public Text CrystalText;
    public GameObject cardBg;
    public GameObject priceBg;
    public RectTransform PriceTrans;
    public Text StateText;
    public Image 货币Icon;
    [HideInInspector]
    public 购买位置 位置;

    private int CardIndex;
    private int _Price;
    private int _mCardID;
    private 卡牌稀有度 _稀有度;

    private T_libraryBean _ProductInfo;

    public Text DiscountText;
    public Text OldPrice;

    void Awake()
    {
        OnAwake();
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    void Start()
    {
        BuyCardBtn.onClick.AddListener(BuyCardOnClick);
    }

    void OnEnable()
    {
        // Nothing is updated until RefreshInfo has stored a product.
        if (_ProductInfo == null)
        {
            return;
        }
        检测卡牌是否到上限();
        CrystalText.text = UITool.添加颜色(CurrencyUtil.GetPlayerCurrency(_ProductInfo.Price_type) < _Price ? "FF7A7AFF" : "white", _Price.ToString());
    }

    /// <summary>
    /// 商店类型 serves both as the 购买位置 value and as the key into 商店商品购买记录, and Index is the slot
    /// within that shop.
    /// </summary>
    public void RefreshInfo(T_libraryBean product, int Index, int 商店类型, int 折扣值 = 0)
    {
        _ProductInfo = product;
        位置 = (购买位置)商店类型;
        bool 本摊位已购 = Player.玩家数据.商店商品购买记录[商店类型][Index];
        bool 商品曾购买 = Player.玩家数据.库商品购买次数.ContainsKey(product.Id);
        JSONArray probArray;
        // First_random and N_price apply when the product was never bought, or when this slot is
        // bought and the product count is at most 1, meaning that purchase was the first. In every
        // other case Subsequent_random and Price apply.
        if ((商品曾购买 && 本摊位已购 && Player.玩家数据.库商品购买次数[product.Id] <= 1) || !商品曾购买)
        {
            probArray = JSON.Parse(product.First_random) as JSONArray;
            _Price = product.N_price;
        }
        else
        {
            probArray = JSON.Parse(product.Subsequent_random) as JSONArray;
            _Price = product.Price;
        }
        if (折扣值 > 0)
        {
            OldPrice.text = LanguageTool.GetTextByKey("原价", new object[] { _Price });
            // The old price is written first. Examples: 150 at 折扣值 80 gives 120; 99 at 85 gives
            // 84.15, which is rounded up to 85.
            _Price = Mathf.CeilToInt(_Price * 折扣值 / 100f);
            //打折文本
            DiscountText.enabled = true;
            DiscountText.text = LanguageTool.GetTextByKey(折扣值 + "折");

            // The price line sits at -240 with a discount and at -260 without one.
            PriceTrans.anchoredPosition = new Vector2(PriceTrans.anchoredPosition.x, -240);
        }
        else
        {
            OldPrice.text = string.Empty;
            DiscountText.enabled = false;
            PriceTrans.anchoredPosition = new Vector2(PriceTrans.anchoredPosition.x, -260);
        }
        // The card id is read from index 2 of the chosen array. A missing card is logged with the
        // product and library ids.
        dCard daka = DBtools.GetCardMod(probArray[2].AsInt);
        if (daka == null)
        {
            Debug.LogError("ID = " + product.Id + " 库ID " + product.Library + "配置有误");
        }
        CardInfo info = UITool.GetCardInfo(daka); //整合卡牌+装备发生变化
        _mCardID = info.dCardInfo.ID;
        _稀有度 = info.dCardInfo.稀有度;
        货币Icon.sprite = UITool.获得奖励图标((奖励类型)product.Price_type);
        货币Icon.SetNativeSize();
        CardIndex = Index;
        cardInfo = info;
        刷新卡牌数据();
        CrystalText.text = UITool.添加颜色(CurrencyUtil.GetPlayerCurrency(product.Price_type) < _Price ? "FF7A7AFF" : "white", _Price.ToString());
        // Order matters here. A bought slot gets the mask and a disabled button. 检测卡牌是否到上限 may
        // then set the text to 已集齐, and SellOut runs last, so a bought slot ends on 售 罄.
        SellOutMask.SetActive(本摊位已购);
        BuyCardBtn.enabled = !本摊位已购;
        检测卡牌是否到上限();
        if (本摊位已购)
        {
            SellOut();
        }
        if (位置 == 购买位置.粉尘秘店 && 折扣值 > 0)
        {
            DiscountText.enabled = true;
            OldPrice.enabled = true;
        }
    }

    /// <summary>
    /// A card counts as collected when the player owns three or more copies, or owns any copy of a
    /// 传说 card. For example, two copies of any other card leave the slot buyable. This check can
    /// only disable a slot, never re-enable it.
    /// </summary>
    public void 检测卡牌是否到上限()
    {
        if (Player.玩家数据.拥有卡牌.FindAll(s => s == _mCardID).Count >= 3 || (_稀有度 == 卡牌稀有度.传说 && Player.玩家数据.拥有卡牌.Contains(_mCardID)))
        {
            ShowNull();
        }
    }

    public void ShowNull()
    {
        SellOutMask.SetActive(true);
        BuyCardBtn.enabled = false;
        StateText.text = LanguageTool.GetTextByKey("已集齐");
    }

    /// <summary>
    /// Opens the shared detail panel with this slot's state; the purchase itself is started from
    /// there.
    /// </summary>
    void BuyCardOnClick()
    {
        if (CardDetailShow.Instance != null)
        {
            CardDetailShow.Instance.ShowCardInfo(CardIndex, cardInfo, _Price, 位置, _ProductInfo);
        }
    }

    public void SellOut()
    {
        SellOutMask.SetActive(true);
        BuyCardBtn.enabled = false;
        StateText.text = LanguageTool.GetTextByKey("售 罄");
    }

    /// <summary>
    /// Draws onto the fields inherited from CardBase, hiding attack and life for 辅助 cards in the
    /// same way as the detail panel.
    /// </summary>
    public void 刷新卡牌数据()
    {
        if (cardInfo.dCardInfo.类型 == 卡牌类型.辅助)
        {
            ATKNumText.enabled = false;
            HPNumText.enabled = false;
            AttackIcon.enabled = false;
            LifeIcon.enabled = false;
        }
        else
        {
            ATKNumText.enabled = true;
            HPNumText.enabled = true;
            AttackIcon.enabled = true;
            LifeIcon.enabled = true;
            ATKNumText.text = cardInfo.攻击 + string.Empty;
            HPNumText.text = cardInfo.生命 + string.Empty;
        }

        NameText.text = LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID);
        InfoText.text = UITool.添加换行符(LanguageTool.GetTextByKey("Desc" + cardInfo.dCardInfo.ID));
        CostText.text = cardInfo.dCardInfo.Cost + string.Empty;
        Icon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);
        Icon.SetNativeSize();
        // 设定图片的pivot，让图片缩放的时候不会因为大小差异导致规格不一致
        Icon.rectTransform.pivot = new Vector2(Icon.sprite.pivot.x / Icon.sprite.rect.size.x, Icon.sprite.pivot.y / Icon.sprite.rect.size.y);
        Icon.rectTransform.anchoredPosition = Vector2.zero;
        RarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank" + (int)cardInfo.dCardInfo.稀有度);
        RaceBg.sprite = CustomResources.GetSpriteByName("Env/card_bg_0" + (int)cardInfo.dCardInfo.种族);
        RaceIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)cardInfo.dCardInfo.种族 + "_L");
        RaceDescIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/dm_race_img" + (int)cardInfo.dCardInfo.种族);
        RaceDescIcon.SetNativeSize();
    }
}
