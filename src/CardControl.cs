/*
 * Drives the deck-building screen: the player's saved decks are listed on the left, the deck being
 * edited is shown on the right, and the player's owned cards are paged six at a time below a set
 * of race, mana, rarity and type filters. RefreshPlayerList turns the owned card IDs into one
 * CardInfo per distinct ID, and the edited deck is kept in cardInDeck as one ID per copy.
 * RefreshDeckInfo groups that list into counted rows for the right panel, and RefreshCardAll
 * subtracts the deck copies from the owned copies to build the pageable list. Create, copy,
 * rename, save and delete are sent to the server; each request starts the loading indicator, and
 * the callback registered in NetwordInit ends it and updates the local deck list and its views.
 * Awake must load the prefabs before Start, because InitAllInfo instantiates all views from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FistNet;
using ProtoBuf;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// All screen state lives in instance fields of this component; Awake registers it as the static
/// Instance.
/// </summary>
public class CardControl : MonoBehaviour
{
    public Canvas DeckCanvas;
    public Transform DeckDetailTrans;
    public RectTransform DeckBgRect;
    private GameObject DeckPrefab;
    /// <summary>
    /// Loaded in Awake. InitAllInfo instantiates DeckMaxNum copies of it once, and they are reused
    /// as the right-panel rows.
    /// </summary>
    private GameObject CardInDeckPrefab;//全部的或套牌的卡牌预制体

    public TweenPosition DeckListTweenPos;//套牌列表的位置动画
    public TweenPosition DeckDetailTweenPos;//右侧详细的套牌界面的动画
    public RectTransform DeckGroupTrans;//套牌列表的套牌group
    public ScrollRect DeckGroupScroll;    //套牌列表的scroll
    public RectTransform CardInGroupTrans;//右侧详细套牌界面套牌group
    public ScrollRect CardInDeckScroll;//右侧详细面板scroll
    public VerticalLayoutGroup CardInDeckGroupLayout;

    public Text TitleText;
    public Image RaceImage1;
    public Image RaceImage2;
    public Text Race1NumText;
    public Text Race2NumText;    
    public Text CardNowNum;
    public Text CardTotalNum;
    /// <summary>
    /// Copies per race in the edited deck, counted in RefreshDeckInfo. Race1Num belongs to the
    /// lower race index, because RaceImageIndex is sorted before counting.
    /// </summary>
    private int Race1Num = 0;
    private int Race2Num = 0;
    
    public DeckDetail CurrentDeckInfo;//当前套牌信息
    

    /// <summary>
    /// Seconds since the last guide step. Update adds deltaTime to it, and tap-driven steps only
    /// advance once it exceeds one second.
    /// </summary>
    private float 新手引导间隔时间;
    public Toggle 隐藏白卡;
    public Toggle 选择生物;
    public Toggle 选择法术;

    public Transform AttackContent;
    private GameObject prefabAttackValue;
    public Text 战斗力显示;
    public Button deckTipBtn;
    /// <summary>
    /// Power value from the previous RefreshDeckInfo run. It is compared with the new value to
    /// decide whether to spawn the change popup.
    /// </summary>
    private int mAttackValue;

    private string tipInfo = String.Empty;
    private bool 包含白卡;//基础卡也很好使所以要有白卡
    /// <summary>
    /// Set by ShowTip when an owned card with rarity above zero, in one of the deck's races, is
    /// missing from the deck. RefreshDeckInfo clears it.
    /// </summary>
    private bool 白卡以上;
    private int 低费生物;
    private bool isShowDeckTip;
    /// <summary>
    /// While true, DeckConfirmOnClick ignores clicks and ShowTip leaves the tip button as it is.
    /// DeckMove clears it, DeckMoveReverse and SaveDeckCallback set it, and failed save or copy
    /// callbacks clear it so the user can retry.
    /// </summary>
    private bool isSaving;

    public const int DeckMaxNum = 30;//一副套牌30个
    public const int CardRowNum = 6;//每行显示多少卡牌
    public const int MaxRaceNum = 2;//最多2个种族
    public const int DeckSpacing = 56;
    public const int DeckCanDragNum = 6;//大于6个可拖拽
    
    private List<Deck> displayDeckList = new List<Deck>();//显示出来的套牌列表
    private List<CardInfo> cardInfoInDeck = new List<CardInfo>();//卡组中的卡牌对应的cardinfo
    private int currentCardNum;
    /// <summary>
    /// Holds one ID per copy, so a card with two copies appears twice. RefreshDeckInfo sorts it
    /// ascending.
    /// </summary>
    private List<int> cardInDeck = new List<int>();//卡组的卡牌
    /// <summary>
    /// RefreshDeckInfo fills entry h from the h-th deck ID instead of allocating. This relies on
    /// the deck holding at most DeckMaxNum IDs, which SelectCardOnClick enforces when adding.
    /// </summary>
    private List<CardInfo> cardCache = new List<CardInfo>();//仅仅是缓存用，提高性能的
    /// <summary>
    /// DeckMaxNum row views, created hidden in InitAllInfo. RefreshDeckInfo binds one row per
    /// distinct card and deactivates the rest.
    /// </summary>
    private List<CardInDeck> mCacheCardInDeckList = new List<CardInDeck>();

    /// <summary>
    /// Reactivated by QuitCardManager unless it is the main game canvas.
    /// </summary>
    public GameObject m_lastCavas;
    private List<CardInfo> cardOfPlayerList = new List<CardInfo>();//玩家所有卡牌对应的cardinfo
    private List<CardInfo> cardDisplayList = new List<CardInfo>();//实际展示出来的卡牌(不在卡组中的)
    /// <summary>
    /// Assigned the same list object as Player.玩家数据.拥有卡牌, so the in-place sort in RefreshCardAll
    /// also reorders the player's list.
    /// </summary>
    private List<int> cardAllList = new List<int>();//从服务器端返回来的卡牌id
    /// <summary>
    /// Slot views for one page. The page arithmetic in RefreshCardAll assumes six items per page.
    /// </summary>
    public CardOfPlayer[] displayCardList;
    public Text pageNumText;
    /// <summary>
    /// Both page values are 1-based. RefreshCardAll clamps pageNow into 1..pageMax.
    /// </summary>
    private int pageNow = 1;
    private int pageMax = 1;
    
    private GameObject RaceGroovePrefab;
    public Transform RaceFilterTrans;
    public ScrollRect RaceScroll;
    /// <summary>
    /// Distinct races of the edited deck, at most two, sorted ascending after grouping.
    /// </summary>
    private List<int> RaceImageIndex = new List<int>();
    /// <summary>
    /// Races the player owns, plus -1 for the "all races" button. Entries are only ever added,
    /// never removed.
    /// </summary>
    private List<int> RaceList = new List<int>();
    private List<int> tempNoRace = new List<int>();

    private List<RaceFilter> mRaceFilterList = new List<RaceFilter>();
    public ManaFilter[] mManaFilterList;
    public GameObject tipDialogObj;
    
    private int RaceCount;
    [HideInInspector]
    public float xdistance;
    public Button prePageBtn;
    public Button nextPageBtn;
    /// <summary>
    /// Index into 玩家套牌列表 used by the save, copy and delete requests and by their callbacks.
    /// </summary>
    private int currentDeckIndex = 0;
    public int currentDeckNum;
    private int currentDisplayerNum = 0;
    /// <summary>
    /// Becomes one more than the highest number found in default-named decks by RefreshDeckList.
    /// </summary>
    public int NewDeckIndex = 1;
    /// <summary>
    /// ManaCache and RaceCache hold the current filters, and -1 means no filter.
    /// </summary>
    private int ManaCache = -1;
    private int RaceCache = -1;
    

    /// <summary>
    /// One tween per row view, in the same order as mCacheCardInDeckList.
    /// </summary>
    private TweenPosition[] CardInDeckTweens;

    /// <summary>
    /// Returns the player's live list, so adding or removing through it changes the player data
    /// directly.
    /// </summary>
    private List<套牌> 玩家套牌列表
    {
        get { return Player.玩家数据.套牌列表; }
    }

    private static CardControl _Instance = null;
    /// <summary>
    /// Awake stores the running component here. The getter only constructs one itself when nothing
    /// is stored.
    /// </summary>
    public static CardControl Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new CardControl();
            }
            return _Instance;
        }
    }
    

    /// <summary>
    /// Loads the four prefabs by name. InitAllInfo, called from Start, instantiates them, so this
    /// must run first.
    /// </summary>
    void Awake()
    {
        _Instance = this;
        DeckPrefab = CustomResources.GetPrefabByName("Deck");
        CardInDeckPrefab = CustomResources.GetPrefabByName("CardDetail");
        RaceGroovePrefab = CustomResources.GetPrefabByName("RaceGroove");
        prefabAttackValue = CustomResources.GetPrefabByName("AttackValueText");
    }
    

    /// <summary>
    /// Start subscribes to network messages, builds every view, and then hides the screen until
    /// Show is called.
    /// </summary>
    void Start()
    {
        隐藏白卡.isOn = false;
        NetwordInit();//订阅网络事件
        InitAllInfo();
        // The screen is deactivated only after InitAllInfo, so the filter, deck and row views
        // exist before the first Show.
        gameObject.SetActive(false);
        this.CardInDeckScroll.onValueChanged.AddListener(this.ShowScrollBarInDeck);
        deckTipBtn.onClick.AddListener(() =>
        {
            MessageBox.ShowMessage("提示", tipInfo, MessageBoxButtonChoice.Ok, null, null);
        });
        for (int i = 0; i < DeckMaxNum; i++)
        {
            CardInfo a = new CardInfo();
            this.cardCache.Add(a);
        }
    }

    /// <summary>
    /// 展示卡组管理界面
    /// </summary>
    public void Show()
    {
        RefreshPlayerList();
        RefreshCardAll();
        播放套牌进入动画(0.1f);

        // Example with tempNoRace empty beforehand, RaceCount 5 and RaceList {-1,0,2}: tempNoRace
        // starts as 0..4, and removing 0 and 2 leaves {1,3,4}. Buttons 3 and 4 then get icons 1
        // and 3 through the index i - RaceList.Count.
        for (int i = 0; i < RaceCount; i++)
        {
            tempNoRace.Add(i);
        }
        for (int i = 0; i < RaceCount; i++)
        {
            if (i < RaceList.Count)
            {
                int race = -1;
                race = RaceList[i];
                
                // The button whose race equals the remembered RaceCache is marked selected, so the
                // filter survives reopening the screen.
                if (RaceCache == race)
                {
                    mRaceFilterList[i].isSelected = true;
                }
                else
                {
                    mRaceFilterList[i].isSelected = false;
                }
                mRaceFilterList[i].Refresh(race);
                tempNoRace.Remove(race);
            }
            else
            {
                Sprite a = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + tempNoRace[i - RaceList.Count] + "_n");
                mRaceFilterList[i].IconImage.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + tempNoRace[i - RaceList.Count] + "_n");
            }
        }
        // Scrolls the deck list back to the top each time the screen opens.
        DeckGroupTrans.anchoredPosition = new Vector2(DeckGroupTrans.anchoredPosition.x, 0);

        GameMain.Instance.DeckTipScale.gameObject.SetActive(false);//引导界面修改
        if (ScenePVE.Instance != null)
        {
            ScenePVE.Instance.deckTipScale.gameObject.SetActive(false);
        }
        // Guide step 9 shows guide screen 8 and restarts the guide timer.
        if (Guide.Instance != null && GameMain.iNewPlayerStep == 9)
        {
            Guide.Instance.新手引导(8);
            新手引导间隔时间 = 0;
        }
        // The race tip is shown once per account, stored in PlayerPrefs, when RaceList has more
        // than three entries. The -1 entry counts toward that total.
        if (RaceList.Count >3 && PlayerPrefs.GetInt(ClientSetting.Account + "RaceTip") != 1)
        {
            this.tipDialogObj.SetActive(true);
            PlayerPrefs.SetInt(ClientSetting.Account + "RaceTip", 1);
        }
    }

    public static bool isInDeckFace = false;
   

    /// <summary>
    /// 播放套牌集合在左侧的动画
    /// </summary>
    private void 播放套牌进入动画(float 延迟)
    {
        for (int i = 0; i < displayDeckList.Count; i++)
        {
            TweenPosition a = displayDeckList[i].getTween();
            a.delay = i * 0.05f + 延迟;
            a.ResetToBeginning();//先恢复到开始位置，防止冲突
            
            a.enabled = true;                              
            a.PlayForward();
        }
    }

    public void ShowAttackValueTip()
    {
        // Fills the localized explanation with the power values of rarities 0 through 3.
        MessageBox.ShowMessage("战斗力", (UITool.添加换行符(string.Format("<size=36>"+LanguageTool.GetTextByKey("战斗力详解")+"</size>", GameDatas.clientGameData.稀有度对应战斗力.Get(0), GameDatas.clientGameData.稀有度对应战斗力.Get(1), GameDatas.clientGameData.稀有度对应战斗力.Get(2), GameDatas.clientGameData.稀有度对应战斗力.Get(3)))), MessageBoxButtonChoice.Ok, null, null);
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    private void InitAllInfo()
    {        
        RaceCount = Enum.GetValues(typeof(种族枚举)).Length - 1;//拿到种族的个数
        pageNow = 1;//-----页数只记录第一次的进入--------
        prePageBtn.onClick.AddListener(PrePageOnClick);
        nextPageBtn.onClick.AddListener(NextPageOnClick);
        for (int i = 0; i < Enum.GetValues(typeof(种族枚举)).Length - 1; i++)
        {
            // Player.各个种族卡牌数量 gets one slot per race here, and RefreshPlayerList at the next step
            // indexes it by race value, so this loop must come first.
            Player.各个种族卡牌数量.Add(0);
            GameObject go = Instantiate(RaceGroovePrefab);
            var tempRaceFil = go.GetComponent<RaceFilter>();
            tempRaceFil.SelectRace = SelectRaceOnClick;
            mRaceFilterList.Add(tempRaceFil);
            go.transform.SetParent(RaceFilterTrans);
            go.transform.localScale = Vector3.one;//子物体会使用父物体的scale属性
        }

        RefreshPlayerList();//取得拥有卡牌种族类型
        //初始化相关显示信息

        if (RaceCount <= 6)
        {
            RaceScroll.enabled = false;
        }

  
        // Deck view i is created for deck i, and the callbacks rely on displayDeckList and 玩家套牌列表
        // keeping the same indices.
        int index = 玩家套牌列表.Count;
        for (int i = 0; i < index; i++)
        {
            GameObject go = Instantiate(DeckPrefab);
            go.transform.SetParent(DeckGroupTrans);
            go.transform.localScale = Vector3.one;
            Deck tmpDeck = go.GetComponent<Deck>();
            套牌 a = Player.玩家数据.套牌列表[i];
            tmpDeck.RefreshDeck(i, a);
            displayDeckList.Add(tmpDeck);
        }
        CardInDeckTweens = new TweenPosition[DeckMaxNum];
        for (int i = 0; i < DeckMaxNum; i++)
        {
            GameObject go = Instantiate(CardInDeckPrefab);
            // Tweens are stored in creation order, matching the row list, so DeckMove can stagger
            // them by row.
            CardInDeckTweens[i] = go.GetComponentInChildren<TweenPosition>();
            go.transform.SetParent(CardInGroupTrans);
            go.transform.localScale = Vector3.one;
            var cardPrefab = go.GetComponent<CardInDeck>();
            cardPrefab.DeckGroup = CardInDeckGroupLayout;
            mCacheCardInDeckList.Add(cardPrefab);
            go.SetActive(false);
            if (xdistance < 1)
            {
                xdistance = DeckGroupTrans.transform.position.x - 100;
            }
        }
        for (int i = 0; i < mManaFilterList.Length; i++)
        {
            mManaFilterList[i].SelectMana = SelectManaOnClick;
        }
        // First fill of the owned-card page. cardInDeck is still empty here, so every owned copy
        // is available.
        RefreshCardAll(true);
    }

    #region 点击对应的功能事件

    /// <summary>
    /// 选中一张卡牌加入卡组
    /// </summary>
    /// <param name="cardInfo"> </param>
    public void SelectCardOnClick(CardInfo cardInfo)
    {
        if (cardInDeck.Count < DeckMaxNum)
        {
            cardInDeck.Add(cardInfo.dCardInfo.ID);
            // Marks the deck as edited, so RefreshDeckInfo shows the power change popup.
            是否调整套牌 = true;
            RefreshDeckInfo(cardInfo.dCardInfo.ID);
            RefreshCardAll();
            if (GameMain.iNewPlayerStep == 15)
            {
                Guide.Instance.新手引导(14);
            }
        }
        else
        {
            Debug.Log("套牌已满");
        }
    }

    /// <summary>
    ///卡组中移除卡牌
    /// </summary>
    /// <param name="cardIndex"> </param>
    public void RemoveCardFromDeck(int cardIndex)
    {
        是否调整套牌 = true;
        cardInDeck.Remove(cardIndex);
        if (GameMain.iNewPlayerStep == 14)
        {
            NextPageOnClick();
            Guide.Instance.新手引导(13);
        }
        RefreshDeckInfo();
        RefreshCardAll();
    }
    /// <summary>
    /// 套牌展开动画
    /// </summary>
    public void DeckMove()
    {
        DeckListTweenPos.enabled = true;
        DeckDetailTweenPos.enabled = true;
        DeckListTweenPos.PlayForward();
        DeckDetailTweenPos.PlayForward();
        for (int i = 0; i < CardInDeckTweens.Length; i++)
        {
            CardInDeckTweens[i].duration = 0.2f;
            CardInDeckTweens[i].delay = 0.1f + i* 0.05f;
            CardInDeckTweens[i].enabled = true;
            CardInDeckTweens[i].PlayForward();
        }
        isSaving = false;
    }

    public void HideDeckPanel()
    {
        // Toggles the deck list panel between active and inactive.
        DeckListTweenPos.gameObject.SetActive(!DeckListTweenPos.gameObject.activeInHierarchy);
    }
    /// <summary>
    /// 套牌收起动画
    /// </summary>
    public void DeckMoveReverse()
    {
        for (int i = 0; i < CardInDeckTweens.Length; i++)
        {
            CardInDeckTweens[i].ResetToBeginning();
        }

        播放套牌进入动画(0.2f);
        DeckDetailTweenPos.PlayReverse();
        DeckListTweenPos.PlayReverse();
        isSaving = true;
    }

    /// <summary>
    /// 添加新套牌
    /// </summary>
    public void AddNewDeckOnClick()
    {
        try
        {
            // Only one create request can be pending. The flag is restored by AddNewDeckCallback,
            // or here if sending throws.
            if (isGetAddDeckCallback)
            {
                isGetAddDeckCallback = false;
                Network.Instance.GSLink.SendMsg(MsgType.C2S_新建套牌 , 0);
                MessageTipControl.Instance.BeginLoading();
            }          
        }
        catch (Exception)
        {
            isGetAddDeckCallback = true;
            Debug.Log("新建套牌失败");
        }       
    }
    private bool isGetAddDeckCallback = true;

    public void RemoveDeckOnClick(int index)
    {
        // The last remaining deck cannot be deleted.
        if (Player.玩家数据.套牌列表.Count <= 1)
        {
            MessageBox.ShowMessage("提示", "不能删除该卡组",
                MessageBoxButtonChoice.Ok, null, null);
        }
        else
        {            
            MessageBox.ShowMessage("提示", (string.Format(LanguageTool.GetTextByKey("删除卡组提示"),UITool.添加颜色("#A00000" ,玩家套牌列表[index].名称))), MessageBoxButtonChoice.OkAndCancel, RemoveDeckConfirm, null);
            // Stored for RemoveDeckConfirm, which runs only when the user presses OK in this
            // dialog.
            currentDeckIndex = index;
        }
        
    }

    public void RemoveDeckConfirm()
    {
        try
        {
            Network.Instance.GSLink.SendMsg(MsgType.C2S_删除当前套牌, currentDeckIndex);
            MessageTipControl.Instance.BeginLoading();
        }
        catch (Exception e)
        {
            Debug.Log("删除套牌失败" + e.StackTrace);
        }
    }

    /// <summary>
    /// 确认修改或保存套牌
    /// </summary>
    public void DeckConfirmOnClick()
    {
        if (isSaving)
        {
            return;
        }
        else
        {
            isSaving = true;
        }
        if (cardInDeck.Count < DeckMaxNum)
        {
            MessageBox.ShowMessage("提示", (string.Format(LanguageTool.GetTextByKey("卡组不足提示"),DeckMaxNum)), MessageBoxButtonChoice.OkAndCancel, DeckConfirmOkEvent, () => isSaving = false);
        }
        else
        {
            DeckConfirmOkEvent();
        }
       
    }

    private void DeckConfirmOkEvent()
    {
        MessageTipControl.Instance.BeginLoading();
        // When isCopy is set, only the deck index is sent and the server produces the copy.
        // Otherwise the edited IDs are saved under the deck's current name.
        if (isCopy)
        {
            Network.Instance.GSLink.SendMsg(MsgType.C2S_复制套牌,currentDeckIndex);
        }
        else
        {
            // The message carries the same cardInDeck list object that SaveDeckCallback later
            // assigns to the deck.
            消息_保存当前套牌 a =
                new 消息_保存当前套牌(currentDeckIndex)
                {
                    Deck = new 套牌 {Deck = cardInDeck, 名称 = 玩家套牌列表[currentDeckIndex].名称}
                };

            Network.Instance.GSLink.SendMsg(MsgType.C2S_保存当前套牌, a);

        }
         //网络发送消息
    }


    /// <summary>
    /// 选择种族排列对应的卡牌
    /// </summary>
    /// <param name="raceIndex">-1为选择全部</param>
    public void SelectRaceOnClick(int raceIndex)
    {
        mRaceFilterList.Find(s => s.RaceIndex == RaceCache).CancelSelect();
        RaceCache = raceIndex;
        pageNow = 1;
        TitleText.text = LanguageTool.GetTextByKey(RaceCache >= 0 ? ((种族枚举) RaceCache).ToString() : "所有种族");
        RefreshCardAll();
    }

    /// <summary>
    /// 费用筛选
    /// </summary>
    /// <param name="manaIndex"></param>
    public void SelectManaOnClick(int manaIndex)
    {
        // Deselects every other mana button, so only one mana filter is active at a time.
        ManaCache = manaIndex;
        for (int i = 0; i < mManaFilterList.Length; i++)
        {
            if (mManaFilterList[i].ManaFilterIndex != manaIndex)
            {
                mManaFilterList[i].CancelSelect();
            }
        }
        RefreshCardAll();
    }

    /// <summary>
    /// 保存套牌名
    /// </summary>
    /// <param name="name">卡组名称</param>
    /// <param name="deckIndex">在卡组列表中的第几个位置</param>
    public void SaveDeckName(string name,int deckIndex)
    {
        // The rename result arrives in ChangeDeckNameCallback, which also ends the loading
        // indicator.
        try
        {
            var temp = new 消息_修改套牌名(name , deckIndex);
            Network.Instance.GSLink.SendMsg(MsgType.C2S_修改套牌名, temp);
            Debug.Log("重命名套牌索引" + deckIndex+"重命名套牌名 " + temp.套牌名);
            MessageTipControl.Instance.BeginLoading();
        }
        catch (Exception)
        {
            Debug.Log("修改套牌名失败");
        }      
    }

    /// <summary>
    /// 展示当前选中的套牌
    /// </summary>
    /// <param name="DeckIndex"></param>
    public void ShowCurrentDeck(int DeckIndex)
    {
        isCopy = false;
        是否调整套牌 = false;
        cardInfoInDeck.Clear();
        cardInDeck = new List<int>();
        CardControl.isInDeckFace = true;
        currentDeckIndex = DeckIndex;
        DeckMove();
        if (DeckIndex < 玩家套牌列表.Count)
        {
            套牌 tmpDeck = 玩家套牌列表[DeckIndex];
            CurrentDeckInfo.Refresh(tmpDeck, DeckIndex);
            currentCardNum = tmpDeck.Deck.Count;
            cardInDeck = new List<int>(tmpDeck.Deck);
        }
        if (GameMain.iNewPlayerStep == 12 && Guide.Instance != null)
        {
            Guide.Instance.新手引导(11);
            新手引导间隔时间 = 0;
        }
        RefreshDeckInfo();
        RefreshCardAll();
    }

    /// <summary>
    /// Target y is (i - 6, floored at 0) × 105, so row 9 scrolls to 315. lerpSpeed is distance /
    /// 2520, and Update divides deltaTime by it, so the move runs at 2520 units per second: 0 to
    /// 315 takes 0.125 seconds. A zero distance gives an infinite step, which finishes in one
    /// frame.
    /// </summary>
    public void LerpMoveDeck(int i)
    {
        cardStartValue = CardInGroupTrans.anchoredPosition.y;
        cardEndValue = (i-6 > 0 ? i-6 : 0) * 105;
        isLerpMoveDeck = true;
        lerpSpeed = Mathf.Abs(cardEndValue - cardStartValue) / 2520;
    }
    /// <summary>
    /// 套牌作用范围内的卡牌移除
    /// </summary>
    public void RaceRemoveFromDeck()
    {
        if (RaceImageIndex.Count > 0)
        {
            DeckRace1.gameObject.SetActive(true);
            DeckRace1.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + RaceImageIndex[0]+"_L");
            if (RaceImageIndex.Count > 1)
            {
                DeckRace2.gameObject.SetActive(true);
                DeckRace2.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + RaceImageIndex[1] + "_L");
            }
            else
            {
                DeckRace2.gameObject.SetActive(false);
            }
             
        }
        else
        {
            DeckRace1.gameObject.SetActive(false);
            DeckRace2.gameObject.SetActive(false);
        }
      
        DeckRace1Text.text = "<size= 40>x</size>" + Race1Num;
        DeckRace2Text.text = "<size= 40>x</size>" + Race2Num;
        RaceRemoveObj.SetActive(true);
    }

    public Image DeckRace1;
    public Image DeckRace2;
    public Text DeckRace1Text;
    public Text DeckRace2Text;

    public void RemoveDeckRace1()
    {
        DeckRace1.gameObject.SetActive(false);
        RemoveDeckRace(0);
    }

    public void RemoveDeckRace2()
    {
        DeckRace2.gameObject.SetActive(false);
        RemoveDeckRace(1);
    }
    /// <summary>
    /// 删除职业
    /// </summary>
    /// <param name="index">1Or2</param>
    public void RemoveDeckRace(int index)
    {
        List<int> raceCardToRemoveList = new List<int>();
        for (int i = 0; i < cardInDeck.Count; i++)
        {
            // Deck IDs the player no longer owns are not found here and stay in the deck.
            CardInfo temp = cardOfPlayerList.Find(s => s.dCardInfo.ID == cardInDeck[i]);
            if (temp != null)
            {
                if ((int)temp.dCardInfo.种族 == (RaceImageIndex.Count>index ? RaceImageIndex[index]:RaceImageIndex[0]))//找到对应职业卡牌
                {
                    raceCardToRemoveList.Add(cardInDeck[i]);
                }
            }
        }
        

        // Removal happens after collecting, so the index loop above never runs over a list that is
        // shrinking.
        for (int i = 0; i < raceCardToRemoveList.Count; i++)
        {
            cardInDeck.Remove(raceCardToRemoveList[i]);
        }
        RefreshDeckInfo();
        RefreshCardAll();
    }

    /// <summary>
    /// Rebinds each deck view to its deck and recomputes NewDeckIndex from names containing the
    /// localized default name. With default text X, names "X2" and "X5" give 6. A name equal to X
    /// parses nothing, and names that cannot be parsed are skipped. The view list must be at least
    /// as long as the deck list.
    /// </summary>
    public void RefreshDeckList()
    {
        NewDeckIndex = 0;
        int index = 玩家套牌列表.Count;
        for (int i = 0; i < index; i++)
        {
            套牌 a = 玩家套牌列表[i];
            displayDeckList[i].RefreshDeck(i, a);
            if (a.名称 != null && a.名称.Contains(LanguageTool.GetTextByKey("未命名卡组")))
            {
                string c = a.名称;
                c = c.Replace(LanguageTool.GetTextByKey("未命名卡组"),string.Empty);
                int b;
                if (int.TryParse(c, out b) && b >= NewDeckIndex )
                {
                    NewDeckIndex = b + 1;    
                }
            }
            
        }
        
    }

    //套牌的排序根据费用大小 使用系统自带的排序 而非自行实现
    /// <summary>
    /// 刷新卡组列表
    /// </summary>
    /// <param name="id"></param>
    public void RefreshDeckInfo(int id = -1)
    {
        包含白卡 = false;
        白卡以上 = false;
        isShowDeckTip = false;
        this.currentDeckNum = cardInDeck.Count;
        RaceImageIndex.Clear();
        cardInDeck.Sort();
        cardInfoInDeck.Clear();
        
        // An empty deck hides the race icons and all rows and returns before ShowTip, so the tip
        // state stays as it was.
        if (cardInDeck.Count <= 0)
        {
            战斗力显示.text = string.Empty;
            RaceImage1.gameObject.SetActive(false);
            RaceImage2.gameObject.SetActive(false);
            CardNowNum.text = "0";
            for (int i = 0; i < mCacheCardInDeckList.Count; i++)
            {
                mCacheCardInDeckList[i].gameObject.SetActive(false);
            }
            CurrentDeckInfo.RefreshRace(null, 0, 0);
            return;
        }
        for (int h = 0; h < cardInDeck.Count; h++)
        {
            // IDs missing from cardOfPlayerList are skipped and get no row.
            CardInfo tmp = cardOfPlayerList.Find(s => s.dCardInfo.ID == cardInDeck[h]);
            if (tmp != null)
            {
                // Entry h is reused for the h-th ID. A grouped card keeps the entry of its first
                // copy, and later copies only raise its CardNum.
                CardInfo card = cardCache[h];
                card.dCardInfo = tmp.dCardInfo;
                card.攻击 = tmp.攻击;
                card.生命 = tmp.生命;
                card.CardNum = 1;

                if (!RaceImageIndex.Contains((int) tmp.dCardInfo.种族))
                {
                    // A third distinct race makes the method return here, before rows, counts and
                    // power are updated.
                    if (RaceImageIndex.Count >= 2)
                    {
                        return;
                    }
                    RaceImageIndex.Add((int) tmp.dCardInfo.种族);
                }
                // Grouping example: sorted IDs [101,101,205] give two entries, with 101 at CardNum
                // 2 and 205 at CardNum 1.
                if (!cardInfoInDeck.Exists(s => s.dCardInfo.ID == card.dCardInfo.ID))
                {
                    cardInfoInDeck.Add(card);
                }
                else
                {
                    for (int i = cardInfoInDeck.Count-1; i >= 0; i--)
                    {
                        if (cardInfoInDeck[i].dCardInfo.ID == card.dCardInfo.ID)
                        {
                            cardInfoInDeck[i].CardNum += 1;
                            break;
                        }
                    }
                }

            }
        }
        if (cardInfoInDeck.Count > 1)
        {
            cardInfoInDeck.Sort(new CardSortFunc());
        }
        // Sorting makes race 1 always the lower race index.
        this.RaceImageIndex.Sort();
        currentDisplayerNum = 0;
        Race1Num = 0;
        Race2Num = 0;
        if (mCacheCardInDeckList.Count >= cardInfoInDeck.Count)
        {
            for (int i = 0; i < mCacheCardInDeckList.Count; i++)
            {
                if (i < cardInfoInDeck.Count)
                {
                    if (!mCacheCardInDeckList[i].gameObject.activeInHierarchy)
                    {
                        mCacheCardInDeckList[i].gameObject.SetActive(true);
                    }
                    mCacheCardInDeckList[i].cardInfo = cardInfoInDeck[i];
                    if ((int)cardInfoInDeck[i].dCardInfo.稀有度 == 0)
                    {
                        包含白卡 = true;
                    }
                    // id is positive only when a card was just added. The panel scrolls only when
                    // there are more than six distinct rows.
                    if (id > 0 && cardInfoInDeck[i].dCardInfo.ID == id)
                    {
                        if (cardInfoInDeck.Count > 6)
                        {
                            LerpMoveDeck(i);
                        }                        
                        mCacheCardInDeckList[i].ShowDeckOnline();
                    }
                    // Any row not matching the first race counts toward race 2.
                    if (RaceImageIndex[0] == (int)mCacheCardInDeckList[i].cardInfo.dCardInfo.种族)
                    {
                        Race1Num += mCacheCardInDeckList[i].cardInfo.CardNum;
                    }
                    else
                    {
                        Race2Num += mCacheCardInDeckList[i].cardInfo.CardNum;
                    }
                    mCacheCardInDeckList[i].Refresh();                  
                    this.currentDisplayerNum++;
                    mCacheCardInDeckList[i].transform.SetSiblingIndex(i);//设置优先级
                }
                else
                {
                    if (mCacheCardInDeckList[i].gameObject.activeInHierarchy)
                    {
                        mCacheCardInDeckList[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        // Vertical dragging of rows is enabled only when more than six rows are shown.
        CardInDeck.isCanDragVertical = currentDisplayerNum > DeckCanDragNum;
        if (RaceImageIndex.Count > 0)
        {
            RaceImage1.gameObject.SetActive(true);
            RaceImage1.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + RaceImageIndex[0] + "_L");
            if (RaceImageIndex.Count > 1)
            {
                RaceImage2.gameObject.SetActive(true);
                RaceImage2.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + RaceImageIndex[1] + "_L");
            }else
            {
                RaceImage2.gameObject.SetActive(false);
            }
            
        }
        else
        {
            RaceImage1.gameObject.SetActive(false);
            RaceImage2.gameObject.SetActive(false);
        }
        CurrentDeckInfo.RefreshRace(RaceImageIndex, Race1Num, Race2Num);
        // Power is the sum of each entry's rarity value times its copies, so three copies of a
        // rarity-1 card add 3 × Get(1).
        int v = 0;
        for (int i = 0; i < cardInfoInDeck.Count; i++)
        {
            v += (GameDatas.clientGameData.稀有度对应战斗力.Get((int)cardInfoInDeck[i].dCardInfo.稀有度)*cardInfoInDeck[i].CardNum);
        }
        战斗力显示.text = v + string.Empty;
        // The popup shows the old and new values, but only after the user has edited the deck and
        // the value has changed.
        if (mAttackValue != v && 是否调整套牌)
        {
            GameObject a = Instantiate(prefabAttackValue);
            DeckAttackValue temp = a.GetComponent<DeckAttackValue>();
            temp.Init(mAttackValue,v);
            a.transform.SetParent(AttackContent);
        }
        mAttackValue = v;
        ShowTip();

        Race1NumText.text = Race1Num.ToString();
        Race2NumText.text = Race2Num.ToString();
        CardTotalNum.text = DeckMaxNum.ToString();
        // A count below DeckMaxNum is shown in a color.
        CardNowNum.text = cardInDeck.Count < DeckMaxNum ? UITool.添加颜色("B42626", cardInDeck.Count.ToString()) : cardInDeck.Count.ToString() ;
    }

    /// <summary>
    /// Picks one tip in priority order. First, a deck that is not exactly full. Then, for a full
    /// deck with basic cards, a better owned card of the deck's races that is not used. Otherwise,
    /// too few creatures, or too few creatures costing 4 or less, against the suggested values. The
    /// button is updated only while not saving.
    /// </summary>
    public void ShowTip()
    {
        if (cardInDeck.Count != DeckMaxNum)
        {
            tipInfo = "卡牌不足三十张";
            isShowDeckTip = true;

        }else if (包含白卡)
        {
            // -1 marks a missing race, and no card's race matches it in the filter below.
            int race1 = -1;
            int race2 = -1;
            if (RaceImageIndex.Count > 0)
            {
                race1 = RaceImageIndex[0];
            }
            if (RaceImageIndex.Count > 1)
            {
                race2 = RaceImageIndex[1];
            }
            // Keeps owned cards with rarity above zero in one of the deck's races. Any of them
            // absent from the deck triggers the "better card" tip.
            List<CardInfo> 高级卡牌 = cardOfPlayerList.FindAll(s => (int) s.dCardInfo.稀有度 > 0 && ((int) s.dCardInfo.种族 == race1 || (int) s.dCardInfo.种族 == race2)); //取出套牌包含种族的高级卡牌
            for (int i = 0; i < 高级卡牌.Count; i++)
            {
                if (!cardInfoInDeck.Exists(s => s.dCardInfo.ID == 高级卡牌[i].dCardInfo.ID)) //如果套牌中没有，则need change
                {
                    白卡以上 = true;
                    break;
                }
            }
            if (白卡以上)
            {
                tipInfo = "有更好的卡牌尚未使用";
                isShowDeckTip = true;
            }
        }
        else
        {
            // Creatures are cards of type 单位, and the low-cost check counts those with Cost at
            // most 4.
            List<CardInfo> 生物列表 = cardInfoInDeck.FindAll(s => s.dCardInfo.类型 == 卡牌类型.单位);
            if (生物列表.Count < GameDatas.clientGameData.卡组生物数建议值)
            {
                tipInfo = "当前套牌生物太少";
                isShowDeckTip = true;
            }else if (生物列表.FindAll(s => s.dCardInfo.Cost <= 4).Count < GameDatas.clientGameData.低费生物数建议值)
            {
                tipInfo = "低费生物太少";
                isShowDeckTip = true;
            }
        }
        if (!isSaving)
        {
            deckTipBtn.gameObject.SetActive(isShowDeckTip);
        }
    }

    /// <summary>
    /// 刷新各个种族的卡牌信息
    /// </summary>
    public List<int> RefreshPlayerList()
    {
        for (int i = 0; i < Player.各个种族卡牌数量.Count; i++)//--------重置各个职业的牌数为0,主要用于刷新显示
        {
            Player.各个种族卡牌数量[i] = 0;
        }
        HashSet<int> a = new HashSet<int>();      
        cardOfPlayerList.Clear();
        // Takes the player's list object itself, not a copy.
        this.cardAllList = Player.玩家数据.拥有卡牌;
        for (int i = 0; i < this.cardAllList.Count; i++)
        {
            // IDs with no card data are skipped, so they appear in neither the counts nor the
            // lists.
            CardInfo cardInfo = UITool.GetCardInfo(DBtools.GetCardMod(this.cardAllList[i]));
            if (cardInfo == null)
                continue;
            cardInfo.CardNum = 1;
            if (!RaceList.Contains(-1))
            {
                RaceList.Add(-1);
            }
            if (!RaceList.Contains((int)cardInfo.dCardInfo.种族))
            {
                RaceList.Add((int)cardInfo.dCardInfo.种族);
            }
            if (!a.Contains(cardInfo.dCardInfo.ID))
            {
                a.Add(cardInfo.dCardInfo.ID);
                cardOfPlayerList.Add(cardInfo);
            }
            // Indexed by race value, so it needs the slots added in InitAllInfo.
            Player.各个种族卡牌数量[(int)cardInfo.dCardInfo.种族]++;
        }
        RaceList.Sort();
        return RaceList;
    }
    

    /// <summary>
    /// 刷新卡牌展示列表
    /// </summary>
    /// <param name="isfirst"></param>
    public void RefreshCardAll(bool isfirst = false)
    {
        cardDisplayList.Clear();
        cardAllList.Sort();
        for (int i = 0; i < cardAllList.Count; i++)
        {
            if (!cardDisplayList.Exists(s => s.dCardInfo.ID == cardAllList[i]))
            {
                CardInfo tmp = new CardInfo();
                tmp = cardOfPlayerList.Find(s => s.dCardInfo.ID == cardAllList[i]);
                // IDs with no owned entry, or with card ID 0, are left out.
                if (tmp == null || tmp.dCardInfo.ID == 0)
                {
                    continue;
                }
                // CardNum is written on the shared object from cardOfPlayerList. It ends up as
                // owned copies minus the copies in the deck.
                tmp.CardNum = 1;
                cardDisplayList.Add(tmp);
            } else
            {
                cardDisplayList.Find(s => s.dCardInfo.ID == cardAllList[i]).CardNum += 1;
            }
        }

        if (隐藏白卡.isOn)
        {
            cardDisplayList = cardDisplayList.FindAll(s => (int)s.dCardInfo.稀有度 > 0);
        }

        // The type filter applies only when exactly one of the two toggles is on. With both on or
        // both off, all types are shown.
        if (!选择法术.isOn && 选择生物.isOn)
        {
            cardDisplayList = cardDisplayList.FindAll(s => s.dCardInfo.类型 == 卡牌类型.单位);
        }else if (!选择生物.isOn && 选择法术.isOn)
        {
            cardDisplayList = cardDisplayList.FindAll(s => s.dCardInfo.类型 == 卡牌类型.辅助);
        }

        for (int i = 0; i < cardDisplayList.Count; i++)
        {
            // hasNum keeps the owned count before deck copies are subtracted.
            cardDisplayList[i].hasNum = cardDisplayList[i].CardNum;
        }

        // Only cards that passed the rarity and type filters lose deck copies. An entry whose
        // count reaches zero stays in the list.
        for (int i = 0; i < cardInDeck.Count; i++)
        {
            if (cardDisplayList.Exists(s => s.dCardInfo.ID == cardInDeck[i]))
            {
                cardDisplayList.Find(s => s.dCardInfo.ID == cardInDeck[i]).CardNum -= 1;
            }
        }
        // Mana buttons are buckets: 1 means cost at most 1, 6 means cost 6 or more, and other
        // values need an exact cost.
        if (ManaCache != -1)
        {
            cardDisplayList = cardDisplayList.FindAll(s =>
            {
                if (ManaCache == 6 && s.dCardInfo.Cost >= 6)
                {
                    return true;
                }
                if (ManaCache == 1 && s.dCardInfo.Cost <=1)
                {
                    return true;
                }
                if (ManaCache == -1)
                {
                    return true;
                }
                if (ManaCache == s.dCardInfo.Cost)
                {
                    return true;
                }
                return false;
            });
        }
        if (RaceCache != -1) //条件筛选
        {
            cardDisplayList = cardDisplayList.FindAll(s =>
            {
                if (RaceCache == (int)s.dCardInfo.种族)
                {
                    return true;
                }
                return false;
            });
        }

        // pageMax is the ceiling of count / 6, with a minimum of 1: 13 items give 2 + 1 + 0 = 3,
        // 12 give 2, and 0 give 1.
        pageMax = cardDisplayList.Count/6 + (cardDisplayList.Count%6 == 0 ? 0 : 1) + (cardDisplayList.Count == 0 ? 1 : 0);//页数过滤之后计算
        // Clamps pageNow into 1..pageMax and hides the previous or next button at either end.
        if (pageNow <= 1)
        {
            pageNow = 1;
            prePageBtn.gameObject.SetActive(false);
            if (pageMax == 1)
            {
                prePageBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            prePageBtn.gameObject.SetActive(true);
        }

        if (pageNow >= pageMax)
        {
            pageNow = pageMax;
            nextPageBtn.gameObject.SetActive(false);
            if (pageMax == 1)
            {
                prePageBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            nextPageBtn.gameObject.SetActive(true);
        }

        pageNumText.text = pageNow + "/" + pageMax;
        cardDisplayList.Sort(new CardSortFunc());

       
        // Slot i shows item (pageNow - 1) × 6 + i, so page 3, slot 0 shows item 12. Slots past the
        // end are hidden.
        for (int i = 0; i < displayCardList.Length; i++)
        {
            if (cardDisplayList.Count > ((pageNow - 1) * 6 + i))
            {
                displayCardList[i].cardInfo = cardDisplayList[(pageNow - 1) * 6 + i];
                if (!displayCardList[i].gameObject.activeInHierarchy)
                {
                    displayCardList[i].gameObject.SetActive(true);
                }
                displayCardList[i].Refresh(RaceImageIndex,0);
            }else
            {
                if (displayCardList[i].gameObject.activeInHierarchy)
                {
                    displayCardList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    
    public void PrePageOnClick()
    {
        // Page changes are ignored while the guide overlay is active.
        if (Guide.Instance != null && Guide.Instance.Main.activeInHierarchy)
        {
            return;
        }
        if (pageNow > 1)
        {
            pageNow -= 1;
        }
        RefreshCardAll();
    }
    public void NextPageOnClick()
    {
        // While the guide overlay is active, pageNow is set to 2 without a refresh. The caller's
        // next RefreshCardAll shows that page.
        if (Guide.Instance != null && Guide.Instance.Main.activeInHierarchy)
        {
            pageNow = 2;
            return;
        }
        if (pageNow < pageMax)
        {
            pageNow += 1;
        }
        RefreshCardAll();
    }

    /// <summary>
    /// 初始化网络服务
    /// </summary>
    public void NetwordInit()
    {      
        // Each server result is routed to its callback. Every callback ends the loading indicator
        // started by the matching request.
        Network.注册消息(MsgType.S2C_新建套牌结果, AddNewDeckCallback);
        Network.注册消息(MsgType.S2C_复制套牌结果, CopyDeckCallback);
        Network.注册消息(MsgType.S2C_修改套牌名结果, ChangeDeckNameCallback);
        Network.注册消息(MsgType.S2C_保存当前套牌结果, SaveDeckCallback);
        Network.注册消息(MsgType.S2C_删除当前套牌结果, RemoveDeckCallback);

        // A player data update re-runs RefreshCardAll, so newly owned cards appear.
        FOTEventDispatch.RegisterEvent(EventType.玩家数据更新, 拥有卡牌刷新);
    }

    /// <summary>
    /// 回调函数新加卡牌
    /// </summary>
    /// <param name="ms"></param>
    public void AddNewDeckCallback(MemoryStream ms)
    {
        // On success, appends an empty deck with the localized default name, creates its view, and
        // renumbers through RefreshDeckList. isGetAddDeckCallback is restored in both outcomes.
        isCopy = false;
        MessageTipControl.Instance.EndLoading();
        var serverResult = Serializer.Deserialize<结果信息>(ms);
        if (serverResult == 结果信息.成功)
        {
            套牌 deck = new 套牌();
            deck.Deck = new List<int>();
            deck.名称 = LanguageTool.GetTextByKey("未命名卡组");
            玩家套牌列表.Add(deck);


            //生成卡组对象            
            创建套牌显示对象(deck);

            RefreshDeckList();
        }
        else
        {
            MessageBox.ShowMessage("提示", "新建套牌失败", MessageBoxButtonChoice.Ok, null, null);
        }
        isGetAddDeckCallback = true;
    }

    /// <summary>
    /// Appends a Deck view at the end, matching the deck just appended to 玩家套牌列表. It starts a
    /// one-second scroll in Update from the current scrollbar value to 0.
    /// </summary>
    private void 创建套牌显示对象(套牌 deck)
    {
        GameObject go = (GameObject) Instantiate(DeckPrefab);
        Deck tmpDeck = go.GetComponent<Deck>();
        tmpDeck.init();
        go.transform.SetParent(DeckGroupTrans);
        go.transform.localScale = Vector3.one;
        displayDeckList.Add(tmpDeck);

        deckStartValue = DeckGroupScroll.verticalScrollbar.value;
        isScroll = true;
        deletaTime = 0f;
        tmpDeck.RefreshDeck(玩家套牌列表.Count - 1, deck);
    }

    /// <summary>
    /// When true, DeckConfirmOkEvent sends a copy request instead of a save. Every callback that
    /// reads or ends an edit clears it.
    /// </summary>
    [HideInInspector]
    public bool isCopy = false;
    /// <summary>
    /// 回调函数复制套牌
    /// </summary>
    /// <param name="ms"></param>
    public void CopyDeckCallback(MemoryStream ms)
    {
        // On success, recomputes the received deck with DeckTools, appends it and its view, and
        // selects it by index. It then clears the edit state and hides the detail dialog. The
        // coroutine closes the panel and reopens it on the copy.
        isCopy = false;
        MessageTipControl.Instance.EndLoading();
        var result = Serializer.Deserialize<消息_保存套牌相关信息结果>(ms);
        if (result.结果 == 结果信息.成功)
        {
            DeckTools.重算套牌(result.deckInfo);
            玩家套牌列表.Add(result.deckInfo);
            创建套牌显示对象(result.deckInfo);
            currentDeckIndex = 玩家套牌列表.Count - 1;
            isInDeckFace = true;
            cardAllList = Player.玩家数据.拥有卡牌;
            cardInDeck = new List<int>();
            RefreshDeckInfo();
            RefreshCardAll();
            是否调整套牌 = false;
            DeckDetail.Instance.HideDialog();
            StartCoroutine("continueCopyStep");
        }
        else
        {
            // On failure, confirm clicks are allowed again.
            isSaving = false;
            MessageBox.ShowMessage("提示", "复制套牌失败", MessageBoxButtonChoice.Ok, null, null);
        }
    }

    /// <summary>
    /// Waits 0.5 seconds, closes the panel, waits out the detail tween's duration and delay plus
    /// 0.7 seconds, and then opens the copied deck.
    /// </summary>
    private IEnumerator continueCopyStep()
    {
        yield return new WaitForSeconds(0.5f);
        DeckMoveReverse();
        yield return new WaitForSeconds(DeckDetailTweenPos.duration + DeckDetailTweenPos.delay + 0.7f);
        ShowCurrentDeck(currentDeckIndex);
    }
    public void ChangeDeckNameCallback(MemoryStream ms)
    {
        MessageTipControl.Instance.EndLoading();
        var result = Serializer.Deserialize<消息_修改套牌名>(ms);
        // The server reports failure through the index: -1 is a general failure, and -2 is a name
        // rejected for its characters, which refocuses the name input. Any other value is the
        // renamed deck's index.
        if (result.套牌索引值== -1)
        {
            MessageBox.ShowMessage("提示", "修改套牌名失败", MessageBoxButtonChoice.Ok, null, null);
        }
        else if (result.套牌索引值 == -2)
        {
            MessageBox.ShowMessage("提示", "名称中含有敏感字符修改名称失败", MessageBoxButtonChoice.Ok, ()=> {
                DeckDetail.Instance.ChangeNameInput.ActivateInputField();
            }, null);
        }
        else
        {
            // The view and the data share the index, so both are updated together.
            displayDeckList[result.套牌索引值].DeckNameText.text = result.套牌名;
            玩家套牌列表[result.套牌索引值].名称 = result.套牌名;
        }
    }

    public void SaveDeckCallback(MemoryStream ms)
    {
        // isSaving is set before the result is checked. Failure clears it again so the user can
        // retry.
        isSaving = true;
        isCopy = false;
        MessageTipControl.Instance.EndLoading();
        var result = Serializer.Deserialize<结果信息>(ms);
        if (result == 结果信息.成功)
        {
            CardControl.isInDeckFace = true;
            cardAllList = Player.玩家数据.拥有卡牌;
            var deck = Player.玩家数据.套牌列表[currentDeckIndex];
            // The edited list becomes the saved deck's list. cardInDeck is then replaced with a
            // new list, so later edits cannot change the saved deck.
            deck.Deck = cardInDeck;
            DeckTools.重算套牌(deck);
            // Keeps the larger of the stored best power and this deck's recalculated power.
            Player.玩家数据.最高战力 = Player.玩家数据.最高战力 > deck.战斗力 ? Player.玩家数据.最高战力  : deck.战斗力;
            displayDeckList[currentDeckIndex].RefreshDeck(currentDeckIndex, deck);
            cardInDeck = new List<int>();
            RaceImageIndex.Clear();
            RefreshCardAll();
            isInDeckFace = false;
            是否调整套牌 = false;
            cardInDeck = new List<int>();
            DeckMoveReverse();
        }
        else
        {
            isSaving = false;
            MessageBox.ShowMessage("提示", "保存套牌失败", MessageBoxButtonChoice.Ok, null, null);
        }


    }

    public void 显示解锁情况(string 解锁商品)
    {
        // Confirming opens the shop through a coroutine, so the pay view can wait.
        MessageBox.ShowMessage("提示", string.Format(LanguageTool.GetTextByKey("战力解锁商品"), LanguageTool.GetTextByKey(解锁商品)), MessageBoxButtonChoice.OkAndCancel, delegate () 
        { 
            StartCoroutine(打开商店());
        }, null);
    }

    /// <summary>
    /// Shows shop area 2, waits 0.2 seconds, and then opens the pay view.
    /// </summary>
    private IEnumerator 打开商店()
    {
        ShopControl.Instance.Show();
        ShopControl.Instance.区域显示(2);
        yield return new WaitForSeconds(0.2f);
        PayShop.Instance.PayShow();
    }

    public void RemoveDeckCallback(MemoryStream ms)
    {
        MessageTipControl.Instance.EndLoading();
        // The server answers with the removed index, or a negative value on failure.
        var index = Serializer.Deserialize<int>(ms);
        if (index >= 0)
        {
            // The data and the view are removed at the same index, so the two lists stay aligned
            // for later callbacks.
            玩家套牌列表.RemoveAt(index);
            if (index < displayDeckList.Count)
            {
                var deck = displayDeckList[index];
                displayDeckList.Remove(deck);
                Destroy(deck.gameObject);
            }

            

            // Clears the edit state and redraws the now empty detail panel before closing it.
            RaceImageIndex.Clear();
            cardInDeck.Clear();


            RefreshDeckList();
            RefreshDeckInfo();
            RefreshCardAll();
            CardControl.isInDeckFace = false;            
            DeckMoveReverse();
        }
        else
        {
            MessageBox.ShowMessage("提示", "删除套牌失败", MessageBoxButtonChoice.Ok, null, null);
        }
    }

    /// <summary>
    /// 添加了新卡牌到卡牌组
    /// </summary>
    /// <param name="ob"></param>
    public void 拥有卡牌刷新(object ob)
    {
        RefreshCardAll();
    }
    public GameObject RaceRemoveObj;
    
    /// <summary>
    /// While a deck is open, the save button flashes instead of the screen closing. Otherwise it
    /// shows guide screen 16 at guide step 17 and hides the screen. In both cases the previous
    /// canvas comes back unless it is the main canvas.
    /// </summary>
    public void QuitCardManager()
    {
        if (isInDeckFace)
        {
            SaveBtnTweenColor.ResetToBeginning();
            SaveBtnTweenColor.enabled = true;
            SaveBtnTweenColor.PlayForward();
        }
        else
        {
            if (GameMain.iNewPlayerStep == 17 && Guide.Instance != null)
            {
                Guide.Instance.新手引导(16);
            }
            gameObject.SetActive(false);
        }
        if (m_lastCavas != null && m_lastCavas != GameMain.Instance.GameMainCanvasObj)
        {
            m_lastCavas.gameObject.SetActive(true);
        }
    }

    public TweenColor DeckNameTweenColor;
    public TweenColor DeckRaceBgTweenColor;
    public TweenColor SaveBtnTweenColor;

    public void PlayRaceLimitTweenColor()
    {
        UITool.PlayTween(DeckNameTweenColor);
        UITool.PlayTween(DeckRaceBgTweenColor);
    }

    /// <summary>
    /// Any scroll of the deck rows restarts a 0.5-second timer, and Update hides the scrollbar once
    /// it runs out.
    /// </summary>
    public void ShowScrollBarInDeck(Vector2 v2)
    {
        isCardScrollChange = true;
        cardScrollChangeTime = 0;
    }

    private bool isCanDargPage = true;
    /// <summary>
    /// A drag event moving more than 30 units to the right flips back one page, and more than 30 to
    /// the left flips forward. Only one flip happens per drag, until DragWithPageEnd re-enables it.
    /// </summary>
    public void DragWithPage(PointerEventData v)
    {
        if (this.isCanDargPage)
        {
            if (v.delta.x > 30f)
            {
                this.PrePageOnClick();
                this.isCanDargPage = false;
            }
            else if (v.delta.x < -30f)
            {
                this.NextPageOnClick();
                this.isCanDargPage = false;
            }
        }
    }
    public void DragWithPageEnd()
    {
        this.isCanDargPage = true;
    }
    /// <summary>
    /// Writes the two race values and their counts onto the given deck.
    /// </summary>
    public void DeckRefresh(套牌 deck, int race1, int race2, int raceNum1 = 0, int raceNum2 = 0)
    {
        deck.种族1 = race1;
        deck.种族2 = race2;
        deck.Race1Num = raceNum1;
        deck.Race2Num = raceNum2;
    }
    
    /// <summary>
    /// Runs three timed effects: the deck list scroll after a new deck, the detail panel scroll to
    /// a new row, and scrollbar visibility. It then handles tap-driven guide steps.
    /// </summary>
    void Update() {
        if (isScroll)
        {
            deletaTime += Time.deltaTime;
            // deletaTime counts seconds here, so the scrollbar reaches 0 after one second.
            DeckGroupScroll.verticalScrollbar.value = Mathf.Lerp(deckStartValue, 0f, deletaTime);
            if (deletaTime > 1f)
            {
                isScroll = false;//表示scroll已滚动到最左侧
                deletaTime = 0f;
            }
        }
        if (isLerpMoveDeck)
        {
            deletaTime += Time.deltaTime /lerpSpeed;
            // Here deletaTime grows by deltaTime / lerpSpeed, giving the constant speed set in
            // LerpMoveDeck.
            CardInGroupTrans.anchoredPosition = new Vector2(CardInGroupTrans.anchoredPosition.x, Mathf.Lerp(cardStartValue, cardEndValue, deletaTime));
            if (deletaTime > 1f)
            {
                isLerpMoveDeck = false;//表示scroll已滚动到最左侧
                deletaTime = 0f;
            }
        }
        //套牌滚动时滚动条的显示
        if (isCardScrollChange)
        {
            if (!CardInDeckScroll.verticalScrollbar.gameObject.activeInHierarchy)
            {
                CardInDeckScroll.verticalScrollbar.gameObject.SetActive(true);
            }
            cardScrollChangeTime += Time.deltaTime;
            if (cardScrollChangeTime > 0.5f)
            {
                isCardScrollChange = false;
            }
        }else if (CardInDeckScroll.verticalScrollbar.gameObject.activeInHierarchy)
        {
            CardInDeckScroll.verticalScrollbar.gameObject.SetActive(false);
        }
        // Guide handling runs only while a Guide exists and the step is 19 or lower.
        if (Guide.Instance == null || GameMain.iNewPlayerStep > 19)
        {
            return;
        }        
        新手引导间隔时间 += Time.deltaTime;
        // A click or touch advances steps 10, 11, 13 and 16 to guide screens 9, 10, 12 and 15, but
        // only once more than a second has passed since the last step.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            if (GameMain.iNewPlayerStep == 10 && 新手引导间隔时间 > 1f)
            {
                Guide.Instance.新手引导(9);
                新手引导间隔时间 = 0;
            }
            else if (GameMain.iNewPlayerStep == 11 && 新手引导间隔时间 > 1f)
            {
                Guide.Instance.新手引导(10);
                新手引导间隔时间 = 0;
            }
            else if (GameMain.iNewPlayerStep == 13 && 新手引导间隔时间 > 1f)
            {
                Guide.Instance.新手引导(12);
                新手引导间隔时间 = 0;
            }
            else if (GameMain.iNewPlayerStep == 16 && 新手引导间隔时间 > 1f)
            {
                Guide.Instance.新手引导(15);
                新手引导间隔时间 = 0;
            }
        }
    }
    
    /// <summary>
    /// Progress timer for both lerps in Update, reset to 0 when either one finishes.
    /// </summary>
    private float deletaTime = 0f;
    private bool isScroll = false;
    public bool isDeckInfoScroll = false;

    private float deckStartValue = 0;
    private float cardStartValue = 0;
    private float cardEndValue = 0;
    
    private bool isCardScrollChange = false;
    private float cardScrollChangeTime = 0;
    
    /// <summary>
    /// Set when the user adds or removes a card, and cleared when a deck is opened, copied or
    /// saved. It gates the power change popup.
    /// </summary>
    private bool 是否调整套牌;

    private bool isLerpMoveDeck = false;
    private float lerpSpeed = 0;

    #endregion
}
