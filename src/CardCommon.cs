/*
 * Draws one card face from a card id. Refresh repeats the child lookup, reads the card data, then
 * sets the texts and sprites and decides which stat and cost elements are visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardCommon : CardBase
{
    public CardOfPlayer.CardType m_cardType;
    public int GUID = -1;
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

    }

    public void Refresh(int card_id, int guid=-1)
    {
        // Repeating the lookup here lets Refresh work even when Awake has not run yet, for example
        // on an object that was inactive.
        OnAwake();
        dCard cardMod = DBtools.GetCardMod(card_id);
        cardInfo = UITool.GetCardInfo(cardMod);
        // Without card info the method returns early, and the previous card's display stays.
        if (cardInfo == null)
        {
            return;
        }
        this.CostText.text = cardInfo.dCardInfo.Cost + string.Empty;
        if (cardInfo.dCardInfo.类型 == 卡牌类型.辅助)
        {
            this.ATKNumText.enabled = false;
            this.HPNumText.enabled = false;
            this.AttackIcon.enabled = false;
            this.LifeIcon.enabled = false;
        }
        else
        {
            this.ATKNumText.enabled = true;
            this.HPNumText.enabled = true;
            this.AttackIcon.enabled = true;
            this.LifeIcon.enabled = true;
            this.ATKNumText.text = cardInfo.攻击 + string.Empty;
            this.HPNumText.text = cardInfo.生命 + string.Empty;
        }
        // Unescape turns escape sequences stored in the localized text, such as \n, into real
        // characters.
        this.InfoText.text = System.Text.RegularExpressions.Regex.Unescape(LanguageTool.GetTextByKey("Desc" + cardInfo.dCardInfo.ID));
        Icon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);
        Icon.SetNativeSize();
        // The sprite's own pivot is divided by its size. A 200 by 300 sprite pivoted at (100, 60)
        // gives (0.5, 0.2), and with a zero anchored position that point sits on IconPos.
        Icon.rectTransform.pivot = new Vector2(Icon.sprite.pivot.x / Icon.sprite.rect.size.x, Icon.sprite.pivot.y / Icon.sprite.rect.size.y);
        Icon.rectTransform.anchoredPosition = Vector2.zero;
        RarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank" + (int)cardInfo.dCardInfo.稀有度);
        RaceBg.sprite = CustomResources.GetSpriteByName("Env/card_bg_0" + (int)cardInfo.dCardInfo.种族);
        RaceIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)cardInfo.dCardInfo.种族 + "_L");
        RaceDescIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/dm_race_img" + (int)cardInfo.dCardInfo.种族);
        RaceDescIcon.SetNativeSize();
        GUID = guid;
        // Ids 101 and 102 hide the cost badge and the race icon. Every other id shows them again,
        // which matters when the view is reused.
        if (card_id == 101 || card_id == 102)
        {
            this.CostText.transform.parent.gameObject.SetActive(false);
            RaceIcon.gameObject.SetActive(false);
        }
        else
        {
            this.CostText.transform.parent.gameObject.SetActive(true);
            RaceIcon.gameObject.SetActive(true);
        }
        NameText.text = LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID);
    }
}
