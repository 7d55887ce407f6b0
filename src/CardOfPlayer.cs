/*
 * A card tile in the collection grid, built on CardBase. Refresh fills cost, attack, life, name,
 * art and race sprites from cardInfo, and covers the tile with masks when a two-race filter or an
 * empty stock blocks it. A click opens the detail view through GameMain. The first click or drag
 * on a card listed in Player.玩家数据.新卡列表 removes it from that list and sends C2S_查看新卡牌. Drags reach
 * MoveCardInfo only while CardControl.isInDeckFace is set and neither limit flag is on. In
 * CardPiece mode the tile shows a piece badge and can show a compose marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CardOfPlayer : CardBase 
{
    public Button CardBtn;
    public RectTransform CardBtnRect; 
    public GameObject CardMask;
    public GameObject NewCardBg;
    public GameObject RaceMask;
    public GameObject NumMask;
    /// <summary>
    /// Both limit flags are set by Refresh and read by the drag handlers to block dragging.
    /// </summary>
    private bool isRaceLimit = false;
    private bool isNumLimit = false;
    private bool isBigCard = false;
    /// <summary>
    /// Copied from cardInfo in Refresh; ClickCard sends it to GameMain, so a click before the first
    /// Refresh sends 0.
    /// </summary>
    private int CardId;

    public TweenScale cardTweenScale;
    public Transform FrameTrans;

    public enum CardType
    {
        CardNormal,
        CardPiece
    }
    public CardType m_cardType = CardType.CardNormal;

    /// <summary>
    /// Optional child Bg/CanCompound; when it is missing this stays null and Refresh skips the
    /// compose marker.
    /// </summary>
    private Transform m_canCompound;

    private void Awake()
    {
        OnAwake();
    }

    protected override void OnAwake() {
        base.OnAwake();
        // Requires a child NumBg/Num carrying a Text; if the path is missing, GetComponent is
        // called on null and throws.
        CountText = transform.Find("NumBg/Num").GetComponent<Text>();
        m_canCompound = transform.Find("Bg/CanCompound");
    }

    // Use this for initialization
    void Start()
    {
        CardMask.SetActive(false);
        NewCardBg.SetActive(false);

        cardTweenScale.duration = 0.08f;

        // The GameObject name must parse as an integer or Start throws a FormatException. Tiles
        // named 3 or higher move their button down to y -94.
        if (int.Parse(this.gameObject.name) >= 3)
        {
            CardBtnRect.anchoredPosition = new Vector2(CardBtnRect.anchoredPosition.x,-94);
        }

        CardBtn.onClick.AddListener(ClickCard);
    }

    public void ClickCard()
    {
        if (NewCardBg.activeInHierarchy)
        {
            NewCardBg.SetActive(false);
        }
        if (!isBigCard)
        {
            GameMain.Instance.ShowCardDetail(CardId, transform.position, m_cardType);
        }

        // Remove returns true only if the ID was in the list, so the server message goes out once
        // per new card.
        if (Player.玩家数据.新卡列表.Remove(cardInfo.dCardInfo.ID))
        {
            Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_查看新卡牌, cardInfo.dCardInfo.ID);
        }
    }
    public void Refresh(List<int> RaceList=null,int MaxNum = 0)
    {
        if (CardControl.Instance!=null)
        {
                // The race filter applies only to a list of exactly two races, and a card whose 种族
                // is not in it gets masked. A null, empty or one-entry list clears the race limit.
                if (RaceList != null && RaceList.Count == 2)
                {
                    if (!RaceList.Contains((int)cardInfo.dCardInfo.种族))
                    {
                        isRaceLimit = true;
                        if (RaceMask != null)
                        {
                            CardMask.SetActive(true);
                            RaceMask.SetActive(true);
                            NumMask.SetActive(false);
                        }
                    }
                    else
                    {
                        isRaceLimit = false;
                        if (NumMask != null)
                        {
                            CardMask.SetActive(false);
                        }
                    }
                }
                else
                {
                    isRaceLimit = false;
                    CardMask.SetActive(false);
                }

            // A CardNum below 1 masks the tile as out of stock and swaps RaceMask for NumMask. A
            // count of 1 or more hides NumMask but leaves CardMask as the race check set it.
            if (cardInfo.CardNum < 2)
            {
                if (cardInfo.CardNum < 1)
                {
                    CardMask.SetActive(true);
                    RaceMask.SetActive(false);
                    NumMask.SetActive(true);
                    isNumLimit = true;
                }
                else
                {
                    NumMask.SetActive(false);
                    isNumLimit = false;
                }
            }
            else
            {
                NumMask.SetActive(false);
                isNumLimit = false;
            }

            if (isNumLimit)
            {
                // Example: 0 left with hasNum 3 shows a red 0 followed by /3.
                CountText.text = UITool.添加颜色("e60012", "0") + "/" + cardInfo.hasNum;
            }
            else
            {
                CountText.text = cardInfo.CardNum + "/" + cardInfo.hasNum;
            }


            CostText.text = cardInfo.dCardInfo.Cost + "";

            CardId = this.cardInfo.dCardInfo.ID;

            // Cards of type 辅助 hide the attack and life numbers and icons; all other types show
            // them.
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
                ATKNumText.text = cardInfo.攻击 + "";
                HPNumText.text = cardInfo.生命 + "";
            }
            InfoText.text = UITool.添加换行符(LanguageTool.GetTextByKey("Desc" + cardInfo.dCardInfo.ID));

            // Piece tiles add the localized 碎片 suffix, except for IDs 101 and 102.
            if (m_cardType == CardType.CardPiece && cardInfo.dCardInfo.ID!=101 && cardInfo.dCardInfo.ID!=102)
            {
                NameText.text = LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID) + LanguageTool.GetTextByKey("碎片");
            }
            else
            {
                NameText.text = LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID);
            }
            Icon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);
            Icon.SetNativeSize();
            // The pivot is set to the sprite's own pivot, normalized by rect size. A pivot of (64,
            // 32) in a 128x128 rect gives (0.5, 0.25), and the zero anchored position then places
            // that point on the anchor.
            Icon.rectTransform.pivot = new Vector2(Icon.sprite.pivot.x / Icon.sprite.rect.size.x, Icon.sprite.pivot.y / Icon.sprite.rect.size.y);
            Icon.rectTransform.anchoredPosition = Vector2.zero;

            RarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank" + (int)cardInfo.dCardInfo.稀有度);

            RaceBg.sprite = CustomResources.GetSpriteByName("Env/card_bg_0" + (int)cardInfo.dCardInfo.种族);
            RaceDescIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/dm_race_img" + (int)cardInfo.dCardInfo.种族);
            RaceIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)cardInfo.dCardInfo.种族 + "_L");
            RaceDescIcon.SetNativeSize();

            // The new-card badge appears only on normal tiles, never on pieces.
            if (Player.玩家数据.新卡列表.Contains(cardInfo.dCardInfo.ID) && m_cardType == CardType.CardNormal)
            {
                NewCardBg.SetActive(true);
            }
            else
            {
                NewCardBg.SetActive(false);
            }

            // 可以合成
            if (m_canCompound != null)
            {
                // Counts owned copies of this ID. The cap is 1 for 传说 and 3 for every other
                // rarity.
                int count = Player.玩家数据.拥有卡牌.FindAll(x => x == CardId).Count;
                int max = cardInfo.dCardInfo.稀有度 == 卡牌稀有度.传说 ? 1 : 3;

                // Example: a non-传说 card with 2 owned copies and a piece count of 10 against
                // hasNum 10 shows the marker; a third owned copy hides it.
                if (m_cardType == CardType.CardPiece
                    && Player.getPieceCount(CardId, true) >= cardInfo.hasNum
                    && count < max)
                {
                    m_canCompound.gameObject.SetActive(true);
                }
                else
                {
                    m_canCompound.gameObject.SetActive(false);
                }
            }

            // 金币钻石
            if (CardId == 101 || CardId == 102)
            {
                // IDs 101 and 102 hide the cost and race icon, show the bare count, and hide both
                // the compose marker and the piece badge.
                CostText.transform.parent.gameObject.SetActive(false);
                RaceIcon.gameObject.SetActive(false);
                CountText.text = cardInfo.CardNum.ToString();
                if (m_canCompound != null)
                {
                    m_canCompound.gameObject.SetActive(false);
                }

                Transform Piece = transform.Find("Bg/Piece");
                if (Piece != null)
                {
                    Piece.gameObject.SetActive(false);
                }
            }
            else
            {
                CostText.transform.parent.gameObject.SetActive(true);
                RaceIcon.gameObject.SetActive(true);

                Transform Piece = transform.Find("Bg/Piece");
                if (Piece != null)
                {
                    if (m_cardType == CardType.CardPiece)
                    {
                        // Pieces short of hasNum show their count in red, for example a red 4
                        // followed by /10.
                        if (cardInfo.CardNum < cardInfo.hasNum)
                        {
                            CountText.text = UITool.添加颜色("e60012", cardInfo.CardNum.ToString()) + "/" + cardInfo.hasNum;
                        }
                        Piece.gameObject.SetActive(true);
                    }
                    else
                    {
                        Piece.gameObject.SetActive(true);
                    }
                }
            }

        }
    }
    public void OnDrag(BaseEventData eventData)
    {
        PointerEventData data = eventData as PointerEventData;
        // Drags do nothing outside the deck-building face.
        if (CardControl.isInDeckFace)
        {
            if (!isRaceLimit && !isNumLimit)
            {
                MoveCardInfo.Instance.OnDrag(data);
            }
        }
    }
    public void OnBeginDrag()
    {
        // Starting a drag drops the enlarged state and resets the frame scale.
        isBigCard = false;
        FrameTrans.localScale = Vector3.one;

        if (NewCardBg.activeInHierarchy)
        {
            NewCardBg.SetActive(false);
        }

        MoveCardInfo.Instance.isCanDrag = true;

        if (Player.玩家数据.新卡列表.Remove(cardInfo.dCardInfo.ID))
        {
            Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_查看新卡牌, cardInfo.dCardInfo.ID);
        }

        // Both limit checks come after the new-card removal, so even a blocked drag marks the card
        // as seen. A race limit also flashes the race filter through CardControl.
        if (isRaceLimit)
        {
            CardControl.Instance.PlayRaceLimitTweenColor();
            return;
        }

        if (isNumLimit)
        {
            return;
        }

        if (CardControl.isInDeckFace)
        {
            if (!isRaceLimit && !isNumLimit)
            {
                MoveCardInfo.Instance.DragCard(this.transform.position);

                MoveCardInfo.Instance.isDragFromDeck = false;
                MoveCardInfo.Instance.isSingleCard = false;
                if (cardInfo != null)
                {
                    MoveCardInfo.Instance.Refresh(cardInfo);
                    // Shows one fewer copy while dragging, for example CardNum 2 with hasNum 3
                    // shows 1/3. cardInfo is not changed.
                    CountText.text = (cardInfo.CardNum-1) + "/" + cardInfo.hasNum;
                }
            }
        }
    }
    public void OnEndDrag(BaseEventData eventData)
    {
        if (CardControl.isInDeckFace)
        {
            if (!isRaceLimit && !isNumLimit)
            {
                PointerEventData data = eventData as PointerEventData;
                MoveCardInfo.Instance.OnEndDrag(data);
            }
        }
    }

    IEnumerator playTweenScale()
    {
        cardTweenScale.enabled = true;
        cardTweenScale.ResetToBeginning();
        cardTweenScale.PlayForward();
        // isBigCard becomes true only after the tween duration plus 0.1 s, so ClickCard opens
        // details until then.
        yield return new WaitForSeconds(cardTweenScale.duration + 0.1f);
        isBigCard = true;
    }

    IEnumerator playTweenOver()
    {
        yield return new WaitForSeconds(cardTweenScale.duration + 0.1f);
        isBigCard = false;
    }

    void Update()
    {
        // Any mouse press or touch shrinks an enlarged tile. isBigCard stays true for the tween
        // duration plus 0.1 s, so a click released inside that time still skips ShowCardDetail.
        if (Input.GetMouseButtonDown(0) || Input.touchCount>0)
        {
            if (isBigCard)
            {
                cardTweenScale.PlayReverse();
                StartCoroutine("playTweenOver");
            }
        }
    }
}
