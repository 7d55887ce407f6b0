/*
 * Fills one card face from a CardInfo: cost, attack and life, localized name and text, art, rarity
 * and race sprites. When the card is a repeat, a mask and a line giving the dust it converts into
 * are shown over it. Awake finds those two overlay children by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackDetail :CardBase
{
    private Text isOverStep;
    private GameObject OverStepMask;
    private void Awake()
    {
        OnAwake();        
        // The children must be named IsOverStep and Mask; otherwise Find returns null and the
        // chained call throws.
        isOverStep = transform.Find("IsOverStep").GetComponent<Text>();
        OverStepMask = transform.Find("Mask").gameObject;
    }
    protected override void OnAwake()
    {
        base.OnAwake();
    }


    void Start()
    {

    }
    public void Refresh(CardInfo card,bool isRepeat)
    {
        
        cardInfo = card;
        CostText.text = cardInfo.dCardInfo.Cost + string.Empty;
        // 辅助 cards show no attack or life, so both numbers and both icons are hidden.
        if (cardInfo.dCardInfo.类型==卡牌类型.辅助)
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
        
        // Keys are built from the card id; for example, id 1024 gives "Desc1024" and "Name1024".
        InfoText.text = UITool.添加换行符(LanguageTool.GetTextByKey("Desc" + cardInfo.dCardInfo.ID));
        NameText.text = LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID);
        Icon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);
        Icon.SetNativeSize();
        // Turns the sprite's pixel pivot into the 0..1 pivot a RectTransform uses. A pivot of
        // (128, 64) on a 256 by 256 sprite gives (0.5, 0.25), so the art sits on its own pivot at
        // position zero.
        Icon.rectTransform.pivot = new Vector2(Icon.sprite.pivot.x / Icon.sprite.rect.size.x, Icon.sprite.pivot.y / Icon.sprite.rect.size.y);
        Icon.rectTransform.anchoredPosition = Vector2.zero;
        RarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank" + (int)cardInfo.dCardInfo.稀有度);
        // Race 2 gives "card_bg_02"; the fixed 0 prefix yields two digits only for races below 10.
        RaceBg.sprite = CustomResources.GetSpriteByName("card_bg_0" + (int)cardInfo.dCardInfo.种族);
        RaceDescIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/dm_race_img" + (int)cardInfo.dCardInfo.种族);
        RaceDescIcon.SetNativeSize();
        if (isRepeat)
        {
            // The dust amount is looked up by the card's rarity.
            isOverStep.text =string.Concat(LanguageTool.GetTextByKey("超出上限\n转化为"),GameDatas.clientGameData.粉尘转换价格.Get((int)card.dCardInfo.稀有度) ,LanguageTool.GetTextByKey("水晶")).ToString();
            isOverStep.enabled = true;
            OverStepMask.gameObject.SetActive(true);
        }
        else
        {
            isOverStep.enabled = false;
            OverStepMask.gameObject.SetActive(false);
        }
    }
}
