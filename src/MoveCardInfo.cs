/*
 * Runs the deck-building card views: a long strip card and a single in-deck card that follow the
 * pointer while dragging, plus an enlarged card panel shown on press or click. Refresh and
 * OnPressCard fill the panel from a CardInfo. The drag handlers move CardTrans and CardInDeckTrans
 * to the mouse and pick which one is visible from the side of xPos the pointer is on. OnEndDrag
 * then asks CardControl to add the card, remove it by ID, or redraw its lists. The pointer drag
 * handlers and CardOnClick act only while CardControl.isInDeckFace is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
/// <summary>
/// 放牌库脚本，和同级的MoveCardInfo是牌库里的条状卡牌脚本
/// </summary>
public class MoveCardInfo : MonoBehaviour,IDragHandler,IEndDragHandler, IBeginDragHandler {

    public Image RaceBg;//背景
    public Image Icon;//卡面图片
    public Image RarityIcon;//稀有度图片
    public Image RaceIcon;//种族图片
    public Image RaceDescIcon;//放大的种族图片
    public Image AttackIcon;//攻击图片
    public Image LifeIcon;//生命值图片
    public Text NameText; //名字
    public Text InfoText;//描述
    public Text CostText;//费用
    public Text ATKNumText;//攻击
    public Text HPNumText;//生命值
    public CardInfo cardInfo;//card信息
    public Transform CardTrans;//长条牌
    public Transform CardInDeckTrans;//牌库里的单张牌
    public Text CardNameText;//名字
    public Text CardCostText;
    public Image CardIcon;
    public Image LongImage;//种族图片
    public Button LongImageBtn;//长条牌按钮
    public bool isShowBigCard;//大图出现
    public TweenPosition BigCardTweenPos;//动画位移
    public TweenScale BigCardTweenScale;//动画缩放
    /// <summary>
    /// Drags begin and end only while this is true; BigCardTweenReverse sets it back to true after
    /// closing the big card.
    /// </summary>
    public bool isShowTweenFinsh = true;//动画执行完
    public bool isDragFromDeck;//是否拖拽
    /// <summary>
    /// Screen-space x threshold copied from CardControl.xdistance in Start; comparing the pointer's
    /// x with it decides which card view is shown and what OnEndDrag does.
    /// </summary>
    public float xPos;
    public GameObject GlassMask;//毛玻璃

    /// <summary>
    /// World position of CardTrans captured in Start; OnPressCard moves the enlarged card back here
    /// each time it is shown.
    /// </summary>
    Vector3 mCardPos = new Vector3();
    public Vector2 tweenPos = new Vector2();
    static MoveCardInfo _Instance;
    /// <summary>
    /// Together with mCacheCardInDeck these track a deck entry under the dragged card; OnDrag
    /// clears all three and restores that entry's colour once the pointer is at or before xPos.
    /// </summary>
    int ColiderCardIndex;//碰撞在牌库中位置
    bool isColidering;
    public CardInDeck mCacheCardInDeck;
    public static MoveCardInfo Instance
    {

        get 
        {
            if (_Instance == null) {
                _Instance = new MoveCardInfo ();
            }
            return _Instance;
        }
    }
    /// <summary>
    /// 是不是点击的单牌
    /// </summary>
    public bool isSingleCard;
    /// <summary>
    /// Registering here means Instance returns this component once Awake has run.
    /// </summary>
    void Awake()
    {
        _Instance = this;
    }
    bool isPressing;
    public bool isCanDrag;
    // Use this for initialization
    void Start () 
    {

        mCardPos = CardTrans.position;
        tweenPos = CardTrans.localPosition;
        xPos = CardControl.Instance.xdistance;
        GlassMask.SetActive (false);
        // The scale tween's finish callback marks the big card as open, which BigCardOnClick
        // requires before it will close it.
        BigCardTweenScale.SetOnFinished (delegate {
            isShowBigCard = true;
        });
    }
    /// <summary>
    /// Last drag event, kept so OnApplicationFocus can replay OnEndDrag with it.
    /// </summary>
    PointerEventData mEventData;
    bool isOnFous;

    #region IDragHandler implementation
    /// <summary>
    /// 拖拽中
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnDrag (PointerEventData eventData)
    {
        if (CardControl.isInDeckFace) {
            // While the GlassMask overlay is active, dragging is blocked.
            if (GlassMask.activeInHierarchy == true) {
                return;
            }
            if (isCanDrag == false) {
                return;
            }
            mEventData = eventData; 
            this.transform.position = Input.mousePosition;//拖着牌库中的卡
            CardTrans.position = Input.mousePosition;
            CardInDeckTrans.position = Input.mousePosition;
            if (cardInfo != null) 
            {
                // Moving back to or before xPos releases any highlighted deck entry: its long
                // image returns to white and the tracking fields reset.
                if (transform.position.x <= xPos && isColidering == true) {
                    mCacheCardInDeck.CardLongImage.color = Color.white;
                    mCacheCardInDeck = null;
                    ColiderCardIndex = 0;
                    isColidering = false;
                }
                // Past xPos the compact in-deck card follows the pointer; on the other side the
                // long strip does and deck-info scrolling is switched off. The activeInHierarchy
                // checks skip SetActive when the state already matches.
                if (transform.position.x > xPos) {

                    if (CardInDeckTrans.gameObject.activeInHierarchy == false) {
                        CardInDeckTrans.gameObject.SetActive (true);
                    }
                    if (CardTrans.gameObject.activeInHierarchy == true) {
                        CardTrans.gameObject.SetActive (false);
                    }

                } else {
                    CardControl.Instance.isDeckInfoScroll = false;
                    if (CardTrans.gameObject.activeInHierarchy == false) {
                        CardTrans.gameObject.SetActive (true);
                    }
                    if (CardInDeckTrans.gameObject.activeInHierarchy == true) {
                        CardInDeckTrans.gameObject.SetActive (false);
                    }
                }
                // Re-fills the strip's name, cost, art, art offset and race sprite from cardInfo
                // on every drag event.
                if (cardInfo != null) {
                    CardNameText.text=LanguageTool.GetTextByKey ("Name"+cardInfo.dCardInfo.ID);
                    CardCostText.text = cardInfo.dCardInfo.Cost + "";//费用
                    CardIcon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);//精灵图片
                    CardIcon.SetNativeSize();
                    CardIcon.transform.localPosition=new Vector2(cardInfo.dCardInfo.长条插画偏移X, cardInfo.dCardInfo.长条插画偏移Y);
                    // The race enum is cast to int and appended to the path, so race 2 loads
                    // "Env/dm_btn_race2".
                    LongImage.sprite = CustomResources.GetSpriteByName("Env/dm_btn_race" + ((int) cardInfo.dCardInfo.种族));//长条卡图片
                }
            }
        }
    }
    /// <summary>
    /// 拖拽一次
    /// </summary>
    /// <param name="iniPosition">Ini position.</param>
    public void DragCard(Vector3 iniPosition)
    {
        // Puts the long strip under the mouse and makes it visible.
        CardTrans.position = Input.mousePosition;
        CardTrans.gameObject.SetActive (true);
    }
    public void DradDeck(Vector3 iniPosition)
    {
        CardInDeckTrans.position = Input.mousePosition;
        // A single-card press hides the in-deck card; otherwise it is shown at the mouse.
        if (isSingleCard == true) {
            CardInDeckTrans.gameObject.SetActive (false);
        } else {
            CardInDeckTrans.gameObject.SetActive (true);
        }
    }
    /// <summary>
    /// 点击牌库中的卡片
    /// </summary>
    /// <param name="cardInfo">Card info.</param>
    /// <param name="iniPostion">Ini postion.</param>
    public void CardOnClick(CardInfo cardInfo,Vector3 iniPostion,bool isRaceLimit = false,bool isNumLimit = false)
    {
        // The views are refreshed even when a race or count limit applies, but CardControl is
        // asked to select the card only when neither limit flag is set.
        if (CardControl.isInDeckFace) {
            Refresh (cardInfo);
            if (isRaceLimit == false && isNumLimit == false) {
                CardControl.Instance.SelectCardOnClick (cardInfo);
            }
        }
    }
    public bool isClickCarding;
    IEnumerator OnClickOther(CardInfo cardInfo,Vector3 iniPostion,bool isRaceLimit = false,bool isNumLimit = false)
    {
        // Waits for the scale tween plus 0.1 s (a 0.3 s tween waits 0.4 s) before running the
        // click and clearing isClickCarding.
        yield return new WaitForSeconds (BigCardTweenScale.duration + 0.1F);
        CardOnClick (cardInfo, iniPostion, isRaceLimit, isNumLimit);
        isClickCarding = false;
    }
    public void BigCardOnClick()
    {
        // Closes only a fully opened big card while isShowTweenFinsh is false; any other click is
        // ignored.
        if (isShowBigCard == true && isShowTweenFinsh == false) {
            StartCoroutine ("BigCardTweenReverse");
        }
    }
    IEnumerator BigCardTweenReverse()
    {
        // Plays the scale tween backwards, then after its duration plus 0.1 s disables both
        // tweens, marks the animation finished and hides the card and mask.
        BigCardTweenScale.from = new Vector3 (1, 1, 1);
        BigCardTweenScale.PlayReverse();
        // Cleared at once so a second click during the reverse cannot start it again.
        isShowBigCard = false;
        yield return new WaitForSeconds (BigCardTweenScale.duration + 0.1F);
        BigCardTweenPos.enabled = false;
        BigCardTweenScale.enabled = false;
        isShowTweenFinsh = true;
        isShowBigCard = false;
        CardTrans.gameObject.SetActive (false);
        GlassMask.SetActive (false);

    }
    #endregion

    #region IEndDragHandler implementation
    /// <summary>
    /// 结束拖拽
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnEndDrag (PointerEventData eventData)
    {
        // Drops are ignored while the big-card animation is unfinished.
        if (CardControl.isInDeckFace && isShowTweenFinsh) {
            // OnDrag returns early until isCanDrag is set true again.
            isCanDrag = false;
            CardTrans.gameObject.SetActive (false);
            GlassMask.SetActive (false);
            CardControl.Instance.isDeckInfoScroll = false;
            CardInDeckTrans.gameObject.SetActive (false);
            if (cardInfo != null) {
                // Dropped past xPos from outside the deck: the card is added through
                // SelectCardOnClick while the deck holds fewer than 30; at exactly 30 a deck-full
                // message appears and the card list is redrawn; above 30 neither branch runs.
                if(transform.position.x>xPos&&isDragFromDeck == false)//从牌库放出到牌池中
                {
                    if (CardControl.Instance.currentDeckNum < 30) {
                        CardControl.Instance.SelectCardOnClick (cardInfo);
                    }
                    else if(CardControl.Instance.currentDeckNum == 30)
                    {
                        MessageBox.ShowMessage ("提示", "套牌张数已满", MessageBoxButtonChoice.Ok);
                        CardControl.Instance.RefreshCardAll (false);
                    }
                }
                else//放在牌库
                {
                    // Dropped at or before xPos, or in the rightmost 8% of the screen (beyond
                    // 1766.4 px on a 1920 px wide screen), a card dragged out of the deck is
                    // removed by ID, and the return skips the redraw below.
                    if (transform.position.x<=xPos || transform.position.x>UnityEngine.Screen.width * 0.92F)//从套牌拖回牌库是移除牌
                    {
                        if (isDragFromDeck == true) {
                            CardControl.Instance.RemoveCardFromDeck (cardInfo.dCardInfo.ID);
                            return;
                        }

                    }
                    // Any other drop just redraws the deck info and the full card list, putting
                    // the card back.
                    CardControl.Instance.RefreshDeckInfo (-1);
                    CardControl.Instance.RefreshCardAll (false);
                }
            }

        }
    }
    #endregion
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (CardControl.isInDeckFace && isShowTweenFinsh) {
            if (GlassMask.activeInHierarchy == true) {
                return;
            }
            // The drag starts at normal scale, undoing the 1.8× of a pressed card, with both views
            // and this object snapped to the pointer.
            CardTrans.localScale = new Vector3 (1, 1, 1);
            this.transform.position = Input.mousePosition;
            CardTrans.position = Input.mousePosition;
            CardInDeckTrans.position = Input.mousePosition;
        }

    }
    /// <summary>
    /// 在牌库中按住了卡片
    /// </summary>
    /// <param name="card">Card.</param>
    /// <param name="position">Position.</param>
    /// <param name="b">If set to <c>true</c> b.</param>
	public void OnPressCard(CardInfo card,Vector3 position,bool b=false)
    {
        // With b true and no animation running, the first press fills the big card once and
        // isPressing blocks repeats until release. A call with b false, or during the animation,
        // hides the card, resets its scale and clears isPressing.
        if (b == true && isShowTweenFinsh == true) {
            if (isPressing == false) {
                
                cardInfo = card;
                this.InfoText.text = UITool.添加换行符 (
					LanguageTool.GetTextByKey ("Desc" + cardInfo.dCardInfo.ID)
				);
				this.NameText.text = LanguageTool.GetTextByKey ("Name" + cardInfo.dCardInfo.ID);
                this.Icon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);//精灵图片
                this.Icon.SetNativeSize();
                // Converts the sprite's pixel pivot to the normalized pivot a RectTransform uses:
                // pivot (128, 64) in a 256×256 sprite gives (0.5, 0.25). With anchoredPosition
                // zero, that point of the art sits on the anchor.
                this.Icon.rectTransform.pivot = new Vector2 (
                    Icon.sprite.pivot.x / Icon.sprite.rect.size.x,
                    Icon.sprite.pivot.y / Icon.sprite.rect.size.y
                    );
                this.Icon.rectTransform.anchoredPosition = Vector2.zero;
                this.RarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank"+((int) cardInfo.dCardInfo.稀有度));//稀有度图片
                this.RaceBg.sprite = CustomResources.GetSpriteByName("Env/card_bg_0"+((int) cardInfo.dCardInfo.种族));//种族背景框
                this.RaceDescIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/dm_race_img" + ((int) cardInfo.dCardInfo.种族));
                this.RaceIcon.sprite = CustomResources.GetSpriteByName ("RaceIcons/btn_race_img"+((int) cardInfo.dCardInfo.种族) +"_L");
                this.RaceDescIcon.SetNativeSize();
                this.CostText.text = cardInfo.dCardInfo.Cost + "";
                // Type 0 cards show attack and life values with their icons; every other type
                // hides these four elements.
                if ((int)cardInfo.dCardInfo.类型 == 0) {
                    this.ATKNumText.enabled = true;
                    this.HPNumText.enabled = true;
                    this.AttackIcon.enabled = true;
                    this.LifeIcon.enabled = true;
                    this.ATKNumText.text = cardInfo.攻击 + "";
                    this.HPNumText.text = cardInfo.生命 + "";
                } else {
                    this.ATKNumText.enabled = false;
                    this.HPNumText.enabled = false;
                    this.AttackIcon.enabled = false;
                    this.LifeIcon.enabled = false;
                }
                // The pressed card is shown at 1.8× at the position cached in Start.
                CardTrans.localScale = new Vector3 (1.8f, 1.8f, 1f);
                CardTrans.position = mCardPos;
                CardTrans.gameObject.SetActive (true);
                isPressing = true;
            }
        } else {
            CardTrans.localScale = new Vector3 (1, 1, 1);
            CardTrans.gameObject.SetActive (false);
            GlassMask.SetActive (false);
            isPressing = false;
        }

    }
    /// <summary>
    /// 刷新赋值
    /// </summary>
    /// <param name="card">Card.</param>
	public void Refresh(CardInfo card)
    {
        // Fills both the strip and the big card from the card. Unlike OnPressCard, it turns escape
        // sequences in the description into real characters with Regex.Unescape and leaves scale,
        // position and visibility unchanged.
        cardInfo = card;
        CardNameText.text=LanguageTool.GetTextByKey ("Name"+cardInfo.dCardInfo.ID);
        CardCostText.text = cardInfo.dCardInfo.Cost + "";//费用
        CardIcon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);//精灵图片
        CardIcon.SetNativeSize();
        CardIcon.transform.localPosition=new Vector2(cardInfo.dCardInfo.长条插画偏移X, cardInfo.dCardInfo.长条插画偏移Y);
        LongImage.sprite = CustomResources.GetSpriteByName("Env/dm_btn_race" + ((int) cardInfo.dCardInfo.种族));//长条卡图片
        this.InfoText.text =Regex.Unescape(LanguageTool.GetTextByKey ("Desc"+cardInfo.dCardInfo.ID));
		this.NameText.text = LanguageTool.GetTextByKey ("Name"+cardInfo.dCardInfo.ID);
        this.Icon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);//精灵图片
        this.Icon.SetNativeSize();
        this.RarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank"+((int) cardInfo.dCardInfo.稀有度));//稀有度图片
        this.RaceBg.sprite = CustomResources.GetSpriteByName("Env/card_bg_0"+((int) cardInfo.dCardInfo.种族));//种族背景框
        this.RaceDescIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/dm_race_img" + ((int) cardInfo.dCardInfo.种族));
        this.RaceIcon.sprite = CustomResources.GetSpriteByName ("RaceIcons/btn_race_img"+((int) cardInfo.dCardInfo.种族) +"_L");
        this.RaceDescIcon.SetNativeSize();
        this.Icon.rectTransform.pivot = new Vector2 (
            Icon.sprite.pivot.x / Icon.sprite.rect.size.x,
            Icon.sprite.pivot.y / Icon.sprite.rect.size.y
        );
        this.Icon.rectTransform.anchoredPosition = Vector2.zero;

        this.CostText.text = cardInfo.dCardInfo.Cost + "";
        if ((int)cardInfo.dCardInfo.类型 == 0) {
            this.ATKNumText.enabled = true;
            this.HPNumText.enabled = true;
            this.AttackIcon.enabled = true;
            this.LifeIcon.enabled = true;
            this.ATKNumText.text = cardInfo.攻击 + "";
            this.HPNumText.text = cardInfo.生命 + "";
        } else {
            this.ATKNumText.enabled = false;
            this.HPNumText.enabled = false;
            this.AttackIcon.enabled = false;
            this.LifeIcon.enabled = false;
        }
    }
    /// <summary>
    /// 处理 鼠标拖动后在拖动过程中加载场景，回到场景时丢失触发事件
    /// </summary>
    void OnApplicationFocus()
    {
        // isOnFous flips on every call, so on alternating calls a still-visible long strip has its
        // drag finished by replaying OnEndDrag with the stored event.
        if (isOnFous == true) {
            if (CardTrans.gameObject.activeInHierarchy == true) {
                OnEndDrag (mEventData);
            }
        }
        isOnFous = !isOnFous;
    }
}
