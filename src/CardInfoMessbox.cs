/*
 * Shows a card reward popup: refreshes the card view, marks whether the reward is a fragment and
 * fills the name, title and description from localized keys. The popup is destroyed on close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CardInfoMessbox : MonoBehaviour
{
    /// <summary>
    /// 卡牌item
    /// </summary>
    public CardCommon mCardCommon;

    /// <summary>
    /// 卡牌碎片标识
    /// </summary>
    public Image mCardPiece;

    /// <summary>
    /// 标题
    /// </summary>
    public Text mTitle;

    /// <summary>
    /// 奖励说明
    /// </summary>
    public Text mRewardDes;

    /// <summary>
    /// 卡片说明
    /// </summary>
    public Text CardInfo;

    /// <summary>
    /// 点击按钮
    /// </summary>
    public Button closeBtn;

    bool IsPiece = false;

    /// <summary>
    /// 显示弹窗
    /// </summary>
    public void ShowMessage(int cardId, int cardType, int cardNum, string titleInfo = null, string content = null,
        UnityEngine.Events.UnityAction onOkEvent = null)
    {
        mCardCommon.Refresh(cardId);
        gameObject.transform.SetAsLastSibling();

        // Card types set the fragment flag; other types keep whatever the previous call set.
        switch ((奖励类型)cardType)
        {
            case 奖励类型.卡牌:
                IsPiece = false;
                break;

            case 奖励类型.固定万能史诗碎片:
            case 奖励类型.固定万能传说碎片:
            case 奖励类型.固定卡牌碎片:
                IsPiece = true;
                break;
        }

        dCard dC_卡牌 = DBtools.GetCardMod(cardId);

        CardInfo CardInfo = UITool.GetCardInfo(dC_卡牌);

        // With no card info the popup returns here, after the card view was refreshed but before
        // any text is set.
        if (CardInfo == null)
        {
            return;
        }
        // The name key is "Name" plus the card ID, with the 碎片 text appended for fragments.
        this.CardInfo.text = LanguageTool.GetTextByKey("Name" + CardInfo.dCardInfo.ID) + (IsPiece ? LanguageTool.GetTextByKey("碎片") : string.Empty);

        if(onOkEvent!=null)
        {
            // Added to the close button's listeners on each call that passes one.
            this.closeBtn.onClick.AddListener(onOkEvent);
        }
        mCardPiece.gameObject.SetActive(IsPiece);

        // Empty or null title and content fall back to the 说明 and 卡牌说明 keys.
        mTitle.text = string.IsNullOrEmpty(titleInfo)?LanguageTool.GetTextByKey("说明"):LanguageTool.GetTextByKey(titleInfo);

        mRewardDes.text = string.IsNullOrEmpty(content)?LanguageTool.GetTextByKey("卡牌说明"):LanguageTool.GetTextByKey(content);
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public void CloseMess()
    {
        Destroy(this.gameObject);
    }
}
