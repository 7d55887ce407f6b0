/*
 * One reward slot on the points-reward page. UIIntegrationForm creates the slot and calls 显示卡牌
 * with a type, a count, a card id and the slot index. Clicking the card opens the detail view
 * through GameMain. Ticking the toggle reports mindex back to the form, which highlights only that
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 卡片集成系统：每个卡片的按钮
/// </summary>
public class CardBoxItem : MonoBehaviour
{

    public CardCommon mCardCommon;

    /// <summary>
    /// 卡片选择勾选框
    /// </summary>
    public Toggle 卡牌勾选框;
    public GameObject _ToggleIcon;

    /// <summary>
    /// 碎片提示UI
    /// </summary>
    public GameObject Piece;

    public Text cardNum;

    private CardOfPlayer.CardType mCardType;

    private int mCardId = 0;
    [HideInInspector]
    public int mindex = 0;//状态机管理
    void Start()
    {

        // For items that UIIntegrationForm creates, Start runs after 显示卡牌, so the Image stays
        // disabled even when Piece is active.
        Image image = Piece.GetComponent<Image>();

        if (image != null)
        {
            image.enabled = false;
        }

    }
    /// <summary>
    /// 显示该卡片
    /// </summary>
    /// <param name="cardType">类型</param>
    /// <param name="num">数量</param>
    /// <param name="cardId">卡片ID</param>
    /// <param name="是否已经领取"></param>
    public void 显示卡牌(int cardType, int num, int cardId, bool 是否已经领取, int index)
    {

        // The toggle appears only when the flag is true. The form passes true only for choose-one
        // packages that can be claimed.
        卡牌勾选框.gameObject.SetActive(是否已经领取);
        mCardId = cardId;
        mindex = index;
        cardNum.text = "X" + num;


        // Type 2 is a whole card; every other value is treated as a piece.
        if (cardType != 2)
        {//碎片
            Piece.SetActive(true);
            mCardCommon.m_cardType = CardOfPlayer.CardType.CardPiece;
            mCardType = CardOfPlayer.CardType.CardPiece;
        }
        else
        {//卡片
            Piece.SetActive(false);
            mCardCommon.m_cardType = CardOfPlayer.CardType.CardNormal;
            mCardType = CardOfPlayer.CardType.CardNormal;
        }
        mCardCommon.Refresh(cardId, -1);




    }
    /// <summary>
    /// 卡牌勾选框改变
    /// </summary>
    public void 卡牌勾选框改变()
    {
        // Forcing isOn to true means a click never unticks; the selection changes only when
        // another slot is picked.
        卡牌勾选框.isOn = true;

        UIIntegrationForm.Instance.UpdateToogle(mindex);


    }
    public void ClickCard()
    {

        GameMain.Instance.ShowCardDetail(mCardId, this.transform.position, mCardType);

    }
}
