/*
 * Drives one row of a deck list: it shows a card's name, count, cost and art, and turns pointer
 * input either into scrolling of the surrounding ScrollRect or into dragging the card out through
 * the MoveCardInfo singleton. OnBeginDrag picks the mode from the first drag delta, and the flags
 * it sets steer OnDrag and OnEndDrag. A row holding one copy moves itself under CardControl's
 * grandparent, while a row with more copies only lowers its shown count and lets MoveCardInfo
 * carry the drag. Press and hold is timed in Update, and after 0.15 seconds OnPress asks
 * MoveCardInfo to show the card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CardInDeck : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    public CardInfo cardInfo;
    public Text CardNameText;
    public Text CardNumText;
    public Text CardCostText;
    public Image CardIcon;
    public Image CardLongImage;
    private bool isDragOutDeck = false;
    /// <summary>
    /// Set by every OnDrag frame; OnEndDrag reads it to turn back on the labels that a single-card
    /// drag may have hidden.
    /// </summary>
    private bool isOutOfDeck = false;
    [HideInInspector]
    public VerticalLayoutGroup DeckGroup;
    /// <summary>
    /// Screen x threshold copied from CardControl.xdistance in Start; a dragged single card hides
    /// its labels while its x is at or left of this value.
    /// </summary>
    private float xPos;

    private bool isSingleCard = false;
    private bool isPress = false;
    private float pressTime = 0f;
    private Vector3 pressCardPos;
    private bool isDragVertical = false;
    /// <summary>
    /// Static, so every row shares one value; OnEndDrag clears it at the end of each drag.
    /// </summary>
    public static bool isDragRight;
    /// <summary>
    /// Static switch shared by all rows; while it is true, mostly vertical drags scroll the list
    /// instead of lifting the card.
    /// </summary>
    public static bool isCanDragVertical = false;
    private ScrollRect scrollView;

    public Image selectIcon;
    public TweenScale selectTweenScale;

    // Use this for initialization
    void Start()
    {
        selectIcon.enabled = false;

        // This object handles the drag events itself, so the parent ScrollRect does not get them;
        // keeping a reference lets vertical drags be forwarded by hand. DeckGroup must be assigned
        // before Start.
        scrollView = DeckGroup.transform.GetComponent<ScrollRect>();
        xPos = CardControl.Instance.xdistance;
    }
    public void Refresh()
    {
        // Only the four listed rarities set the name text; any other value leaves the previous
        // text in place.
        switch (cardInfo.dCardInfo.稀有度)
        {
            case 卡牌稀有度.普通:
                CardNameText.text = LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID);
                break;
            case 卡牌稀有度.稀有:
                // Each non-common rarity wraps the localized name in its own colour tag through
                // UITool.添加颜色.
                CardNameText.text = UITool.添加颜色("12B5E8FF", LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID));
                break;
            case 卡牌稀有度.史诗:
                CardNameText.text = UITool.添加颜色("A64BDFFF", LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID));
                break;
            case 卡牌稀有度.传说:
                CardNameText.text = UITool.添加颜色("F98B00FF", LanguageTool.GetTextByKey("Name" + cardInfo.dCardInfo.ID));
                break;
        }

        CardNumText.text = "x" + cardInfo.CardNum;
        CardCostText.text = cardInfo.dCardInfo.Cost + "";
        CardIcon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);
        CardIcon.SetNativeSize();

        // The per-card offsets are applied after SetNativeSize, so the resized sprite sits at its
        // configured spot in the strip.
        CardIcon.transform.localPosition = new Vector2(cardInfo.dCardInfo.长条插画偏移X, cardInfo.dCardInfo.长条插画偏移Y);
        CardLongImage.sprite = CustomResources.GetSpriteByName("Env/dm_btn_race" + (int)cardInfo.dCardInfo.种族);
    }
    public void OnDrag(PointerEventData eventData)
    {
        // Vertical mode is decided once in OnBeginDrag; after that every frame goes to the
        // ScrollRect and the card logic is skipped.
        if (isDragVertical)
        {
            scrollView.OnDrag(eventData);
            return;
        }

        if (isSingleCard)
        {
            // Example: with xPos 500, a card at x 620 shows its texts and a card at x 480 hides
            // them.
            if (transform.position.x > xPos)
            {
                CardLongImage.enabled = true;
                CardNameText.enabled = true;
                CardNumText.enabled = true;
                CardCostText.enabled = true;
            }
            else
            {
                CardLongImage.enabled = false;
                CardNameText.enabled = false;
                CardNumText.enabled = false;
                CardCostText.enabled = false;
            }

            this.transform.position = Input.mousePosition;
        }

        isOutOfDeck = true;
        MoveCardInfo.Instance.OnDrag(eventData);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Slope of the first movement: delta (3, 8) gives 2.67 and counts as vertical. A zero x
        // with a non-zero y gives infinity, which is also vertical. A (0, 0) delta gives NaN,
        // which fails k > 1 and falls through to card dragging.
        float k = Mathf.Abs(eventData.delta.y / eventData.delta.x);
        if (isCanDragVertical && k > 1)
        {
            isDragVertical = true;
            scrollView.OnBeginDrag(eventData);
            return;
        }

        if (cardInfo != null && MoveCardInfo.Instance != null)
        {
            MoveCardInfo.Instance.isCanDrag = true;

            if (cardInfo.CardNum == 1)
            {
                isSingleCard = true;

                // Taking the row out of the layout group stops the layout from snapping it back,
                // and SetAsLastSibling draws it above its siblings.
                this.transform.SetParent(CardControl.Instance.transform.parent.parent);
                this.transform.position = Input.mousePosition;

                MoveCardInfo.Instance.isSingleCard = true;
                MoveCardInfo.Instance.mCacheCardInDeck = this;
                this.transform.SetAsLastSibling();
            }
            else
            {
                // Shows one fewer copy while one is in hand, for example CardNum 3 shows x2.
                // cardInfo.CardNum itself is left unchanged.
                CardNumText.text = ("<size=40>x</size>" + (cardInfo.CardNum - 1)).Trim();

                MoveCardInfo.Instance.isSingleCard = false;
                isSingleCard = false;
            }

            MoveCardInfo.Instance.isDragFromDeck = true;
            MoveCardInfo.Instance.Refresh(cardInfo);
            MoveCardInfo.Instance.DradDeck(transform.position);
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // Cleared at every drag end, scroll drags included.
        isDragRight = false;
        if (isDragVertical)
        {
            scrollView.OnEndDrag(eventData);
            isDragVertical = false;
            return;
        }

        if (isOutOfDeck && isDragOutDeck==false)
        {
            CardLongImage.enabled = true;
            CardNameText.enabled = true;
            CardNumText.enabled = true;
            CardCostText.enabled = true;
        }

        // The row always goes back under DeckGroup. A row with more copies is then deactivated
        // instead of being shown again.
        this.transform.SetParent(DeckGroup.transform);

        if (!isSingleCard)
        {
            this.transform.gameObject.SetActive(false);
        }

        MoveCardInfo.Instance.OnEndDrag(eventData);
        // Resetting the hold timer stops OnPress(true) from firing right after a drag.
        pressTime = 0;
    }

    void Update()
    {
        if (isPress)
        {
            pressTime += Time.deltaTime;
        }

        // Once past 0.15 s, OnPress(true) runs on every frame until pointer up or exit sets
        // pressTime back to 0.
        if (pressTime > 0.15f)
        {
            OnPress(true);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPress = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPress = false;
        pressTime = 0;
        // After release, OnPress hides the select icon and passes false to
        // MoveCardInfo.OnPressCard.
        OnPress();
    }

    public void OnPress(bool b = false)
    {
        if (isPress)
        {
            selectIcon.enabled = true;
        }
        else
        {
            selectIcon.enabled = false;
        }
        // The anchor sent to MoveCardInfo is 360 units left of the card's world position.
        pressCardPos = new Vector3(transform.position.x-360, transform.position.y);
        MoveCardInfo.Instance.OnPressCard(cardInfo, pressCardPos, b);
    }

    public void OnPointerExit(PointerEventData eventData) {
        isPress = false;
        pressTime = 0;
        OnPress();
    }

    public void ShowDeckOnline()
    {
        StartCoroutine("ShowOnline");
    }
    /// <summary>
    /// The highlight appears after 0.2 s, the scale tween restarts from its beginning, and the icon
    /// hides again 2 s later.
    /// </summary>
    IEnumerator ShowOnline()
    {
        yield return new WaitForSeconds(0.2f);
        selectTweenScale.ResetToBeginning();
        selectTweenScale.enabled = true;
        selectTweenScale.PlayForward();
        selectIcon.enabled = true;
        yield return new WaitForSeconds(2);
        selectIcon.enabled = false;
    }
}
