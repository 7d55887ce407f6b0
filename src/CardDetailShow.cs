/*
 * Shows the buy panel for one shop card and applies the server replies to purchases, stock lists
 * and refresh counts. Start keeps the scene instance and registers four message handlers.
 * ShowCardInfo stores the slot index, shop position, product and price in fields. BuyProduct sends
 * the index, position and product id from those fields, and BuyOneCardCallback reads them again to
 * count the purchase, deduct currency and mark the slot sold out, so each reply applies to
 * whichever card was shown last. RefreshPrice stores the currency and cost that
 * RefreshCardsShopCallback later deducts.
 */
using UnityEngine;
using FistNet;
using System.IO;
using ProtoBuf;
using UnityEngine.UI;
using SimpleJSON;
using System;

public class CardDetailShow : MonoBehaviour
{

    public Transform BuyCardDetailTrans;
    public Image BuyRaceBg;
    public Image BuyIcon;
    public Image BuyRarityIcon;
    public Image BuyRaceIcon;
    public Image BuyRaceDescIcon;
    public Image BuyAttackIcon;
    public Image BuyLifeIcon;
    public Image PriceIcon;
    public Text BuyNumText;
    public Text BuyNameText;
    public Text BuyInfoText;
    public Text BuyCostText;
    public Text BuyAtkNumText;
    public Text BuyHpNumText;
    public Button BuyCardBackBtn;
    public Text BuyCardPriceText;
    public Text BuyBtnText;
    public Button BuyBtn;

    /// <summary>
    /// Price handed in by the shop slot, after any discount the slot applied. It is used both for
    /// the affordability check and for the deduction after a successful purchase.
    /// </summary>
    private int _Price;
    private int CurrentBuyIndex;
    public Material DisColorMaterial;

    /// <summary>
    /// Shop position of the card on show. BuyProduct sends it as the shop type, and
    /// BuyOneCardCallback uses it to pick which shop's slot to mark sold out.
    /// </summary>
    private 购买位置 购买卡位置;
    private T_libraryBean _Product;
    /// <summary>
    /// Currency type and cost stored by RefreshPrice and deducted by RefreshCardsShopCallback,
    /// since the refresh reply carries no price of its own.
    /// </summary>
    private int 使用货币;
    private int 刷新价格;

    private UICardRecommendForm _CardRecomm;

    private static CardDetailShow _instance;
    /// <summary>
    /// Returns the instance stored by Start, or creates and caches one with new if none is stored
    /// yet.
    /// </summary>
    public static CardDetailShow Instance
    {
        get
        {
            return _instance ?? (_instance = new CardDetailShow());
        }
    }

    void Start()
    {
        _instance = this;
        // Registered once here. From then on, every purchase result, refresh result, new stock
        // list and refresh count reply is routed to these handlers by message type.
        Network.注册消息(MsgType.S2C_购买商店商品结果, BuyOneCardCallback);
        Network.注册消息(MsgType.S2C_刷新商店商品结果, RefreshCardsShopCallback);
        Network.注册消息(MsgType.S2C_刷新商店商品列表, EnterBuyCardsCallback);
        Network.注册消息(MsgType.S2C_刷新商店次数, RefreshBuyCount);
    }

    /// <summary>
    /// Fills the detail panel from card and product and keeps the state that BuyProduct and the
    /// purchase reply need. index is the slot position inside the shop, not a card id.
    /// </summary>
    public void ShowCardInfo(int index, CardInfo card, int price, 购买位置 位置, T_libraryBean product)
    {
        CurrentBuyIndex = index;
        BuyCardDetailTrans.gameObject.SetActive(true);
        BuyCostText.text = card.dCardInfo.Cost + string.Empty;
        购买卡位置 = 位置;
        // Cards of type 辅助 have no attack or life, so both numbers and their icons are hidden. The
        // else branch turns them back on because the same panel is reused for the next card.
        if (card.dCardInfo.类型 == 卡牌类型.辅助)
        {
            BuyAtkNumText.enabled = false;
            BuyHpNumText.enabled = false;
            BuyAttackIcon.enabled = false;
            BuyLifeIcon.enabled = false;
        }
        else
        {
            BuyAtkNumText.enabled = true;
            BuyHpNumText.enabled = true;
            BuyAttackIcon.enabled = true;
            BuyLifeIcon.enabled = true;
            BuyAtkNumText.text = card.攻击 + string.Empty;
            BuyHpNumText.text = card.生命 + string.Empty;
        }

        _Price = price;
        // 商品曾购买 is true once the product has any entry in 库商品购买次数, which selects Subsequent_random
        // instead of First_random.
        bool 商品曾购买 = Player.玩家数据.库商品购买次数.ContainsKey(product.Id);
        JSONArray probArray = JSON.Parse(商品曾购买 ? product.Subsequent_random : product.First_random) as JSONArray;
        //卡牌正文
        BuyInfoText.text = UITool.添加换行符(LanguageTool.GetTextByKey("Desc" + card.dCardInfo.ID));
        //名字
        BuyNameText.text = LanguageTool.GetTextByKey("Name" + card.dCardInfo.ID);
        // 卡牌图片
        BuyIcon.sprite = CustomResources.GetSpriteByName(card.dCardInfo.图片精灵);
        BuyIcon.SetNativeSize();
        // 设定图片的pivot，让图片缩放的时候不会因为大小差异导致规格不一致
        BuyIcon.rectTransform.pivot = new Vector2(BuyIcon.sprite.pivot.x / BuyIcon.sprite.rect.size.x, BuyIcon.sprite.pivot.y / BuyIcon.sprite.rect.size.y);
        BuyIcon.rectTransform.anchoredPosition = Vector2.zero;
        //星级
        BuyRarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank" + (int)card.dCardInfo.稀有度);
        //卡牌背景
        BuyRaceBg.sprite = CustomResources.GetSpriteByName("Env/card_bg_0" + (int)card.dCardInfo.种族);
        //种族窗体图标
        BuyRaceDescIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/dm_race_img" + (int)card.dCardInfo.种族);
        //种族图标
        BuyRaceIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)card.dCardInfo.种族 + "_L");
        BuyRaceDescIcon.SetNativeSize();
        //商品价格图片
        PriceIcon.sprite = UITool.获得奖励图标((奖励类型)product.Price_type);
        _Product = product;
        // Equal currency counts as affordable. With price 100, holding 99 greys the button with
        // DisColorMaterial and disables it, while holding 100 enables it.
        if (CurrencyUtil.GetPlayerCurrency(product.Price_type) < price)
        {
            BuyCardPriceText.text = UITool.添加颜色("A40000FF", price.ToString());
            BuyBtn.image.material = DisColorMaterial;
            BuyBtn.enabled = false;
            BuyBtnText.color = UITool.灰色字体;
        }
        else
        {

            BuyCardPriceText.text = UITool.添加颜色("white", price.ToString());
            BuyBtn.image.material = null;
            BuyBtn.enabled = true;
            BuyBtnText.color = Color.white;
        }
        // The recommendation form is instantiated once under the detail panel and reused; later
        // calls only replay its tween for the new card id.
        if (_CardRecomm == null)
        {
            GameObject go = GameObject.Instantiate<GameObject>(CustomResources.GetPrefabByName("UI/UICardRecommendForm"));
            go.transform.SetParent(BuyCardDetailTrans);
            go.transform.localScale = Vector2.one;
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50f);
            _CardRecomm = go.GetComponent<UICardRecommendForm>();
        }
        _CardRecomm.PlayTween(card.dCardInfo.ID);
    }

    /// <summary>
    /// Currency is checked again at send time. It is not deducted here but only in
    /// BuyOneCardCallback, after the server reports success.
    /// </summary>
    public void BuyProduct()
    {
        if (CurrencyUtil.GetPlayerCurrency(_Product.Price_type) >= _Price)
        {
            消息_购买商店商品 msg = new 消息_购买商店商品();
            msg.商店类型 = (int)购买卡位置;
            msg.摊位Index = CurrentBuyIndex; msg.物品ID = _Product.Id;
            Network.Instance.GSLink.SendMsg<消息_购买商店商品>(MsgType.C2S_购买商店商品, msg);
            MessageTipControl.Instance.BeginLoading();
            BuyCardDetailTrans.gameObject.SetActive(false);
        }
        else
        {
            MessageBox.ShowMessage("提示", ((奖励类型)_Product.Price_type).ToString() + LanguageTool.GetTextByKey("不足"));
        }
    }

    /// <summary>
    /// Replaces the stored stock of msg.商店类型 with the new list, clears each slot's bought flag and
    /// adds one to that shop's refresh count. It then redraws shop 1 through CardsShop, or shop 2
    /// through CardsOtherShop with the discount list.
    /// </summary>
    public void EnterBuyCardsCallback(MemoryStream ms)
    {
        MessageTipControl.Instance.EndLoading();
        消息_刷新商店商品列表 msg = Serializer.Deserialize<消息_刷新商店商品列表>(ms);
        Player.玩家数据.商店商品[msg.商店类型] = msg.商品列表;
        for (int i = 0; i < msg.商品列表.Length; i++)
        {
            // The purchase record for this shop is indexed here, not resized, so it must already
            // hold at least as many entries as the new list.
            Player.玩家数据.商店商品购买记录[msg.商店类型][i] = false;
        }
        Player.玩家数据.商店刷新信息[msg.商店类型].刷新次数++;
        if (msg.商店类型 == 1)
        {
            CardsShop.Instance.商品刷新();
        }
        else if (msg.商店类型 == 2)
        {
            CardsOtherShop.Instance.刷新黑市(msg.商品折扣列表);
        }
    }

    /// <summary>
    /// A non-negative 结果 means success. The product's purchase count is raised, so later showings
    /// use Subsequent_random; rewards are shown and granted; the stored price is deducted in the
    /// stored currency; and the slot is marked bought.
    /// </summary>
    public void BuyOneCardCallback(MemoryStream ms)
    {
        try
        {
            MessageTipControl.Instance.EndLoading();
            消息_购买商店商品结果 msg = Serializer.Deserialize<消息_购买商店商品结果>(ms);
            MessageTipControl.Instance.EndLoading();
            if (msg.结果 >= 0)//成功
            {
                // The first purchase adds the key with 1; later purchases increment it, so 1
                // becomes 2.
                if (Player.玩家数据.库商品购买次数.ContainsKey(_Product.Id))
                {
                    Player.玩家数据.库商品购买次数[_Product.Id] += 1;
                }
                else
                {
                    Player.玩家数据.库商品购买次数.Add(_Product.Id, 1);
                }
                MessageBox.显示奖励(msg.购买结果列表);
                CurrencyUtil.UsePlayerCurrent(_Product.Price_type, _Price); //扣除购买所需货币
                Player.获取奖励(msg.购买结果列表, true);
                ShopControl.Instance.刷新金币();//刷新商店界面金币钻石
                // Only these two positions have slot objects to update on screen, but the purchase
                // record below is set for every position.
                switch (购买卡位置)
                {
                    case 购买位置.粉尘商铺:
                        CardsShop.Instance.CardsInShop[msg.摊位Index].SellOut();
                        break;
                    case 购买位置.粉尘秘店:
                        CardsOtherShop.Instance.CardsInShop[msg.摊位Index].SellOut();
                        break;
                }
                Player.玩家数据.商店商品购买记录[msg.商店类型][msg.摊位Index] = true;
            }
            else //失败
            {
                // Codes -1 to -6 each map to a localized message key shown in the prompt.
                string err = string.Empty;
                switch (msg.结果)
                {
                    case -1:
                        err = LanguageTool.GetTextByKey("黑市未开启");
                        break;
                    case -2:
                        err = LanguageTool.GetTextByKey("没有该商品");
                        break;
                    case -3:
                        err = LanguageTool.GetTextByKey("该商品已经被购买");
                        break;
                    case -4:
                        err = LanguageTool.GetTextByKey("该卡牌已集齐");
                        break;
                    case -5:
                        err = LanguageTool.GetTextByKey("购买货币不够");
                        break;
                    case -6:
                        err = LanguageTool.GetTextByKey("物品不正确");
                        break;
                }
                MessageBox.ShowMessage("提示", err);
            }
        }
        catch (Exception)
        {
            // Any exception while reading or applying the reply is only logged, and the steps that
            // ran before the throw stay applied.
            Debug.Log("BuyOneCardCallback失败");
        }
    }

    /// <summary>
    /// The refresh count is set from the reply before the result is looked at. Shop 2 with a
    /// negative 结果 shows an error and returns. Shop 1 with a negative 结果 returns without deducting.
    /// Any other reply ends by deducting the amount stored by RefreshPrice.
    /// </summary>
    public void RefreshCardsShopCallback(MemoryStream ms)
    {
        消息_刷新商店商品结果 msg = Serializer.Deserialize<消息_刷新商店商品结果>(ms);
        string err = string.Empty;
        Player.玩家数据.商店刷新信息[msg.商店类型].刷新次数 = msg.次数;
        if (msg.商店类型 == 1)
        {
            CardsShop.Instance.RefreshInfo();
            if (msg.结果 < 0)
            {
                return;
            }
        }
        else if (msg.商店类型 == 2 && msg.结果 < 0)
        {
            switch (msg.结果)
            {
                case -1:
                    err = LanguageTool.GetTextByKey("刷新次数异常");
                    break;
                case -2:
                    err = LanguageTool.GetTextByKey("刷新已经达到上限");
                    break;
                case -3:
                    // Code -3 names the currency held in 使用货币.
                    err = string.Format(LanguageTool.GetTextByKey("您的{0}不足"), LanguageTool.GetTextByKey(((奖励类型)使用货币).ToString()));
                    break;
            }
            MessageBox.ShowMessage("提示", err);
            return;
        }
        CurrencyUtil.UsePlayerCurrent(使用货币, 刷新价格);
    }

    /// <summary>
    /// Call this with the currency type and cost before the refresh reply arrives, because the
    /// callback deducts these stored values.
    /// </summary>
    public void RefreshPrice(int USD, int price)
    {
        使用货币 = USD;
        刷新价格 = price;
    }

    /// <summary>
    /// Sets the refresh count of shop 1 or 2 from the server; only shop 1 is redrawn here.
    /// </summary>
    public void RefreshBuyCount(MemoryStream ms)
    {
        消息_商店刷新次数 msg = Serializer.Deserialize<消息_商店刷新次数>(ms);
        if (msg.商店类型 == 1)
        {
            Player.玩家数据.商店刷新信息[1].刷新次数 = msg.刷新次数;
            CardsShop.Instance.RefreshInfo();
        }
        else if (msg.商店类型 == 2)
        {
            Player.玩家数据.商店刷新信息[2].刷新次数 = msg.刷新次数;
        }
    }
}
