/*
 * Shows a card's recommendation text, up to three related cards and the player's battle record
 * with it. PlayTween refreshes this content first, then replays the slide tween from its start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICardRecommendForm : MonoBehaviour
{
    public TweenPosition cardCommentTweenPos;

    public Text RecommendText;

    public Text CardDataText;

    public CardCommon[] CardCommonArray;

    void Start()
    {
    }

    public void PlayTween(int Card)
    {
        RefreshInfo(Card);
        cardCommentTweenPos.ResetToBeginning();
        cardCommentTweenPos.PlayForward();
    }

    public void RefreshInfo(int Card)
    {
        RecommendText.text = LanguageTool.GetTextByKey("Recommend" + Card);
        T_cardshowBean 卡牌Bean = SrcFactory.t_cardshowContainer.GetBean(Card);
        CardCommonArray[0].Refresh(卡牌Bean.One);
        CardCommonArray[1].Refresh(卡牌Bean.Two);
        CardCommonArray[2].Refresh(卡牌Bean.Three);

        // Each slot is refreshed with its ID, but only a positive ID keeps the slot visible.
        CardCommonArray[0].gameObject.SetActive(卡牌Bean.One > 0);
        CardCommonArray[1].gameObject.SetActive(卡牌Bean.Two > 0);
        CardCommonArray[2].gameObject.SetActive(卡牌Bean.Three > 0);

        卡牌数据 卡数据 = Player.获得卡牌数据(Card);
        // The divisor becomes 1 when there are no battles: 7 wins in 20 battles gives "35.00%",
        // and 0 battles gives "0.00%".
        CardDataText.text = string.Format(LanguageTool.GetTextByKey("卡牌数据记录"), 卡数据.参战次数, ((float)卡数据.胜利次数 / (float)(卡数据.参战次数 > 0 ? 卡数据.参战次数 : 1) * 100).ToString("F2") + "%", 卡数据.杀死单位数量, 卡数据.对玩家造成伤害);

    }


}
