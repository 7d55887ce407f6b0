/*
 * Shows a clicked card enlarged at the center of the canvas. It tweens the card from the point
 * that was clicked. For card pieces it also shows a combine panel or a description of the
 * universal pieces. ShowCardInfo stores CardId and m_cardType, and the compound button handler
 * reads them later. That handler asks for confirmation and sends C2S_合成碎片 with CardId. The
 * server's reply reaches onShowCompoundResult, which Awake registers; on success it deducts the
 * pieces locally, grants the card and redraws the piece panel through updatePieceCount.
 * CloseCardDetail rewinds every tween and hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FistNet;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
/// <summary>
///ShowCardDetail类
///功能说明:点击卡牌在屏幕中心显示卡牌详细信息
///</summary>
public class ShowCardDetail : MonoBehaviour {
    /// <summary>
    /// Awake assigns _instance, so Instance returns the scene object once that object has woken.
    /// </summary>
    static ShowCardDetail _instance;
    public static ShowCardDetail Instance {
        get {
            return _instance ?? (_instance = new ShowCardDetail());
        }
    }
    public GameObject MainFace;
    public CardCommon cardFace;

    public TweenPosition cardTweenPos;              //展示移动的动画
    public TweenScale cardTweenScale;               //展示放大的动画

    public TweenPosition cardCommentTweenPos;   //卡牌背景评论隐藏显示动画

    public Text RecommendText;                  //推荐文字
    public Text CardDataText;                   //卡牌数据统计

    public CardCommon[] CardCommonArray;        //推荐卡牌items


    [HideInInspector]
    public Vector2 local;                           //点击卡牌在屏幕的位置
    private CardOfPlayer.CardType m_cardType;

    public GameObject m_piecePanel;

    public GameObject m_wanNengPanel;

    public GameObject m_cardMaxCount;
    private Button m_compoundBtn;                 //合成卡牌按钮

    Dictionary<int, int> pieceTempCount = new Dictionary<int, int>();

    void Awake()
    {
        _instance = this;
        // compoundBtn must exist under m_piecePanel; otherwise Awake throws before the network
        // handler is registered.
        m_compoundBtn = m_piecePanel.transform.Find("compoundBtn").GetComponent<Button>();
        m_compoundBtn.onClick.AddListener(onCompoundCard);
        Network.注册消息(MsgType.S2C_合成碎片结果, onShowCompoundResult);
    }
    // Use this for initialization
    void Start()
    {
        // Captures the comment panel's starting position, so ResetToBeginning in CloseCardDetail
        // returns the panel there.
        cardCommentTweenPos.from = cardCommentTweenPos.transform.localPosition;

    }
    int CardId;
    /// <summary>
    ///展示卡片的详细信息
    /// </summary>
    /// <param name="Card"></param>
    /// <param name="cardPos">点击卡牌在屏幕的位置</param>
    public void ShowCardInfo(int Card, Vector3 cardPos, CardOfPlayer.CardType cardType)
    {
        var canvas = GameMain.Instance.GameMainCanvas;
        // Converts the screen point into the canvas's local space through the canvas camera and
        // writes the result into local.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, (Vector2)cardPos, canvas.worldCamera, out local);
        m_cardType = cardType;
        CardId = Card;
        bool badd = true;
        var pieceImage = cardFace.transform.Find("Bg/pieceImage").gameObject;
        if (m_cardType == CardOfPlayer.CardType.CardPiece)
        {
            // The difference between the true and false counts is what the panel shows as the
            // universal-piece count.
            var havePieceCount = Player.getPieceCount(CardId, true);
            var beans = SrcFactory.t_cardpieceContainer.GetBean(CardId);
            // Piece types 1 and 2 show only a description. The card is centered, the comment and
            // combine panels are hidden, and badd is cleared so recommendations and stats are
            // skipped.
            if (beans.Type == 1 || beans.Type == 2)
            {
                cardTweenPos.to = new Vector3(0, 0, 0);
                cardCommentTweenPos.gameObject.SetActive(false);
                m_piecePanel.SetActive(false);
                m_wanNengPanel.SetActive(true);
                pieceImage.SetActive(false);
                if (beans.Type == 1)
                {
                    m_wanNengPanel.transform.Find("descript").GetComponent<Text>().text = LanguageTool.GetTextByKey("史诗万能碎片说明");
                }
                else if (beans.Type == 2)
                {
                    m_wanNengPanel.transform.Find("descript").GetComponent<Text>().text = LanguageTool.GetTextByKey("传说万能碎片说明");
                }
                badd = false;
            }
            else
            {
                // Other piece types move the card to x = -520 to leave room for the combine panel.
                cardTweenPos.to = new Vector3(-520, 0, 0);
                cardCommentTweenPos.gameObject.SetActive(true);
                m_piecePanel.SetActive(true);
                m_wanNengPanel.SetActive(false);
                pieceImage.SetActive(true);

                var cardMod = DBtools.GetCardMod(CardId);
                var cardCount = Player.玩家数据.拥有卡牌.FindAll(x => x == CardId).Count;
                // Copy cap: a legendary card allows 1 copy and any other card allows 3. With 2
                // copies of a non-legendary card the button stays visible; with 3 the button is
                // hidden and the max-count label is shown.
                var maxCardCount = (cardMod.稀有度 == 卡牌稀有度.传说) ? 1 : 3;
                if (cardCount >= maxCardCount)
                {
                    m_compoundBtn.gameObject.SetActive(false);
                    m_cardMaxCount.SetActive(true);
                }
                else
                {
                    m_compoundBtn.gameObject.SetActive(true);
                    m_cardMaxCount.SetActive(false);
                }

                // The button becomes clickable once the true-flag count reaches beans.Num. For
                // example, Num 40 with a count of 45 is clickable, but 39 is not.
                if (beans != null && beans.Num <= havePieceCount)
                {
                    m_compoundBtn.interactable = true;
                }
                else
                    m_compoundBtn.interactable = false;

                var pieceCount = Player.getPieceCount(CardId, false);
                string numStr = pieceCount.ToString() + "/" + beans.Num;
                // Shows own pieces over the requirement. When the count is short, the own count is
                // colored through UITool.添加颜色; for example, 12 of 40 gives "12/40" with 12
                // colored.
                if (pieceCount < beans.Num)
                {
                    numStr = UITool.添加颜色("e60012", pieceCount.ToString()) + "/" + beans.Num;
                }
                m_piecePanel.transform.Find("pieceCount").GetComponent<Text>().text = LanguageTool.GetTextByKey("碎片数量", UITool.getCardNameWithColor(CardId), numStr);
                // Type 3 labels the universal count with the name of id 101, and type 4 with the
                // name of id 102.
                if (beans.Type == 3)
                {
                    m_piecePanel.transform.Find("wanNengCount").GetComponent<Text>().text = LanguageTool.GetTextByKey("万能碎片数量", UITool.getCardNameWithColor(101), havePieceCount - pieceCount);
                }
                else if (beans.Type == 4)
                {
                    m_piecePanel.transform.Find("wanNengCount").GetComponent<Text>().text = LanguageTool.GetTextByKey("万能碎片数量", UITool.getCardNameWithColor(102), havePieceCount - pieceCount);
                }
            }
        }
        else
        {
            // A whole card shows the comment panel, hides both piece panels and slides to the same
            // x = -520 as the pieces.
            cardCommentTweenPos.gameObject.SetActive(true);
            cardTweenPos.to = new Vector3(-520, 0, 0);
            m_piecePanel.SetActive(false);
            m_wanNengPanel.SetActive(false);
            pieceImage.SetActive(false);
        }

        if (badd)
        {

            // The recommendation text comes from the localization key "Recommend" plus the card
            // id.
            RecommendText.text = LanguageTool.GetTextByKey("Recommend" + Card);

            var recommend = SrcFactory.t_cardshowContainer.GetBean(Card);
            CardCommonArray[0].Refresh(recommend.One, -1);
            CardCommonArray[1].Refresh(recommend.Two, -1);
            CardCommonArray[2].Refresh(recommend.Three, -1);

            // Each of the three recommendation slots is hidden when its id is 0 or below.
            CardCommonArray[0].gameObject.SetActive(recommend.One > 0);
            CardCommonArray[1].gameObject.SetActive(recommend.Two > 0);
            CardCommonArray[2].gameObject.SetActive(recommend.Three > 0);
            var carddata = Player.获得卡牌数据(Card);
            // Win rate is wins divided by battles, times 100, with two decimals; the divisor
            // becomes 1 when there are no battles. For example, 7 wins in 20 battles gives
            // "35.00%".
            CardDataText.text = string.Format(LanguageTool.GetTextByKey("卡牌数据记录"), carddata.参战次数, (((float)carddata.胜利次数 / (float)((carddata.参战次数 > 0) ? carddata.参战次数 : 1)) * 100).ToString("F2") + "%", carddata.对玩家造成伤害);
        }
        MainFace.SetActive(true);
        //将自己面板的同属性赋值给CardShow   
        cardFace.m_cardType = m_cardType;
        cardFace.Refresh(Card, -1);
        cardTweenPos.from = local;
        // The card is snapped to the click point before both tweens play forward, so it grows out
        // from the card that was clicked.
        cardTweenPos.GetComponent<RectTransform>().anchoredPosition = local;
        cardTweenPos.enabled = true;
        cardTweenPos.PlayForward();
        cardTweenScale.enabled = true;
        cardTweenScale.PlayForward();
        StartCoroutine(ShowCardComment());
    }

    IEnumerator ShowCardComment()
    {
        // The comment tween is enabled after a 0.01 s delay, so it starts just after the card
        // tweens.
        yield return new WaitForSeconds(0.01f);
        cardCommentTweenPos.enabled = true;
    }

    /// <summary>
    /// 获得更多评论
    /// </summary>
    public void GetMoreComment()
    {
    }

    public void ReqCardCommnentCallback(MemoryStream ms)
    {
    }

    public void SendComment()
    {
    }

    /// <summary>
    /// 关闭卡牌详情
    /// </summary>
    public void CloseCardDetail()
    {
        // Rewinding all three tweens to their from values lets the next ShowCardInfo play from the
        // start.
        cardCommentTweenPos.ResetToBeginning();
        cardTweenPos.ResetToBeginning();
        cardTweenScale.ResetToBeginning();


        MainFace.SetActive(false);
    }

    private void onCompoundCard()
    {
        var havePieceCount = Player.getPieceCount(CardId, true);
        var beans = SrcFactory.t_cardpieceContainer.GetBean(CardId);
        // Repeats the check behind the button's interactable state and returns silently when there
        // are too few pieces.
        if (beans == null || beans.Num > havePieceCount)
        {
            return;
        }

        var carcPieceCount = Player.getPieceCount(CardId, false);
        var needCompoundType = 1;
        // Types 1 and 3 draw on universal piece id 101, types 2 and 4 on id 102. Any other type
        // keeps 1, which is only used to look up the name shown in the dialog.
        if (beans.Type == 3 || beans.Type == 1)
        {
            needCompoundType = 101;
        }
        else if (beans.Type == 4 || beans.Type == 2)
        {
            needCompoundType = 102;
        }
        var pieceData = SrcFactory.t_cardpieceContainer.GetBean(needCompoundType);

        var nameWColor = UITool.getCardNameWithColor(CardId);
        var compoundCardName = LanguageTool.GetTextByKey("Name" + CardId) + LanguageTool.GetTextByKey("碎片");
        // When own pieces fall short, the dialog names how many universal pieces fill the gap. For
        // example, Num 40 with 30 own pieces uses 10. Both branches send on confirm and do nothing
        // on cancel.
        if (carcPieceCount < beans.Num)
        {
            var showMessageText = LanguageTool.GetTextByKey("消耗万能碎片合成", compoundCardName, carcPieceCount, pieceData.Name, beans.Num - carcPieceCount, nameWColor);
            MessageBox.ShowMessage("卡牌合成", showMessageText, MessageBoxButtonChoice.OkAndCancel, () =>
            {
                compoundCard();
            }, () =>
            { });
        }
        else
        {
            var showMessageText = LanguageTool.GetTextByKey("消耗碎片合成", compoundCardName, beans.Num, nameWColor);
            MessageBox.ShowMessage("卡牌合成", showMessageText, MessageBoxButtonChoice.OkAndCancel, () =>
            {
                compoundCard();
            }, () =>
            { });
        }
    }

    private void compoundCard()
    {
        // Only the card id is sent; the result returns through onShowCompoundResult.
        Network.Instance.GSLink.SendMsg(MsgType.C2S_合成碎片, CardId);
    }

    /// <summary>
    /// Applies the combine to local player data after the server reports success, then refreshes
    /// the panel for the new totals.
    /// </summary>
    private void updatePieceCount(int pieceID)
    {
        var havePieceCount = Player.getPieceCount(pieceID, true);
        var beans = SrcFactory.t_cardpieceContainer.GetBean(pieceID);
        if (beans == null || beans.Num > havePieceCount)
        {
            return;
        }

        var carcPieceCount = Player.getPieceCount(pieceID, false);
        var needCompoundType = 1;
        if (beans.Type == 3 || beans.Type == 1)
        {
            needCompoundType = 101;
        }
        else if (beans.Type == 4 || beans.Type == 2)
        {
            needCompoundType = 102;
        }
        if (carcPieceCount < beans.Num)
        {
            // Shortfall case: every own piece is removed and the rest comes from the universal id.
            // For example, Num 40 with 30 own gives 碎片[pieceID] -= 30 and 碎片[101] -= 10.
            Player.玩家数据.碎片[pieceID] -= carcPieceCount;
            Player.玩家数据.碎片[needCompoundType] -= beans.Num - carcPieceCount;
        }
        else
        {
            Player.玩家数据.碎片[pieceID] -= beans.Num;
        }

        // Grants one card whose id is the piece id.
        Player.获得卡牌(pieceID, 1);


        // Re-applies the copy cap, so the button hides once the new copy reaches the cap.
        var cardMod = DBtools.GetCardMod(CardId);
        var cardCount = Player.玩家数据.拥有卡牌.FindAll(x => x == CardId).Count;
        var maxCardCount = (cardMod.稀有度 == 卡牌稀有度.传说) ? 1 : 3;
        if (cardCount >= maxCardCount)
        {
            m_compoundBtn.gameObject.SetActive(false);
            m_cardMaxCount.SetActive(true);
        }
        else
        {
            m_compoundBtn.gameObject.SetActive(true);
            m_cardMaxCount.SetActive(false);
        }

        if (beans != null && beans.Num <= carcPieceCount)
        {
            m_compoundBtn.interactable = true;
        }
        else
            m_compoundBtn.interactable = false;

        // Counts are read again after the deduction so the labels show the new totals.
        carcPieceCount = Player.getPieceCount(pieceID, false);
        var havePieceCount2 = Player.getPieceCount(CardId, true);

        string numStr = carcPieceCount.ToString() + "/" + beans.Num;
        if (carcPieceCount < beans.Num)
        {
            numStr = UITool.添加颜色("e60012", carcPieceCount.ToString()) + "/" + beans.Num;
        }
        m_piecePanel.transform.Find("pieceCount").GetComponent<Text>().text = LanguageTool.GetTextByKey("碎片数量", UITool.getCardNameWithColor(CardId), numStr);
        if (beans.Type == 3)
        {
            m_piecePanel.transform.Find("wanNengCount").GetComponent<Text>().text = LanguageTool.GetTextByKey("万能碎片数量", UITool.getCardNameWithColor(101), havePieceCount2 - carcPieceCount);
        }
        else if (beans.Type == 4)
        {
            m_piecePanel.transform.Find("wanNengCount").GetComponent<Text>().text = LanguageTool.GetTextByKey("万能碎片数量", UITool.getCardNameWithColor(102), havePieceCount2 - carcPieceCount);
        }
    }

    private void onShowCompoundResult(MemoryStream ms)
    {
        var compoundResult = Serializer.Deserialize<消息_合成碎片结果>(ms);
        // 0 is success. -1, -2, -3 and -5 get their own messages, and any other code, including
        // -4, gets the generic failure message.
        switch ((int)(compoundResult.结果))
        {
            case 0: //成功
                {
                    updatePieceCount(compoundResult.碎片ID);
                    GameMain.Instance.ShowMessagePieceResult(compoundResult.碎片ID);
                }
                break;
            case -1: //碎片不存在
                MessageBox.ShowMessage("卡牌合成", "碎片不存在", MessageBoxButtonChoice.Ok, null, null);
                break;
            case -2://碎片不能合成
                MessageBox.ShowMessage("卡牌合成", "碎片不能合成", MessageBoxButtonChoice.Ok, null, null);
                break;
            case -3: //卡牌已满
                MessageBox.ShowMessage("卡牌合成", "卡牌已满", MessageBoxButtonChoice.Ok, null, null);
                break;
            case -5: //碎片不够
                MessageBox.ShowMessage("卡牌合成", "碎片不够", MessageBoxButtonChoice.Ok, null, null);
                break;
            default:
                MessageBox.ShowMessage("卡牌合成", "合成失败", MessageBoxButtonChoice.Ok, null, null);
                break;
        }
    }
}
