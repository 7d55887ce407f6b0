/*
 * Runs the client side of a two-player card battle screen. Awake builds a BattleStateClient. Each
 * Update advances it, then drains queued battle messages and sends each to a handler that updates
 * both players' data and the hand, grid and mana widgets. Player actions go to the server, and
 * WaitMask stays up until the next message arrives. Replay playback calls the same confirmation
 * methods from a 战斗录像存档: it reloads a per-round snapshot through 发现初始部署 and applies recorded
 * operations by round and elapsed time. Tutorials, the opening card exchange, end screens and the
 * post-battle level bar are handled here too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.IO;
using ProtoBuf;
using FistNet;

/// <summary>
/// Unity calls Awake before Start, so State exists before Start sends the room-entry request and
/// before any Update reads it.
/// </summary>
public class BattleUI_Sys : MonoBehaviour
{

    /// <summary>
    /// Hidden in Awake and shown again in 初始化玩家信息 only when both players have a non-negative
    /// country value.
    /// </summary>
    public GameObject[] PVEHides;

    /// <summary>
    /// Used only in Awake when there is no player data: the camera then gets an AudioListener.
    /// </summary>
    [HideInInspector]
    public Camera Cam;
    /// <summary>
    /// P1Arm is always set up with the local player index and P2Arm with the other one, so P1 and
    /// P2 mean local and opponent rather than player indexes 0 and 1.
    /// </summary>
    public HAND_UI P1Arm;
    public HAND_UI P2Arm;

    /// <summary>
    /// Local remaining-mana text, rewritten by 更新法力UI and pulsed in size and colour by 提示MANA变更.
    /// </summary>
    public Text ManaNum;
    public Text P1BloodBar;
    public Text P2BloodBar;
    public Text P1Name;
    public Text P2Name;
    public Text P1RANK;
    public Text P2RANK;
    public Image P1国旗;
    public Image P2国旗;
    public Image P1种族1;
    public Image P1种族2;
    public Image P2种族1;
    public Image P2种族2;

    public Image playerHead;
    public Image opponentHead;

    public Button EndTurnButton;
    public Button EndTurnButton1;
    /// <summary>
    /// Hold-to-surrender slider: hoverSurr surrenders on release only if the value is above 0.8.
    /// </summary>
    public Slider SurButton;
    /// <summary>
    /// Shown only while the server-reported deployment time left is 15.1 seconds or less.
    /// </summary>
    public Slider Timer;
    public CardInfoBox CardInfobox;

    /// <summary>
    /// Created in Awake with a reference back to this component; nearly every method reads it,
    /// including the two player-data properties.
    /// </summary>
    public BattleStateClient State;

    public Shader Normshader;
    public Shader outlineshader;

    /// <summary>
    /// Index (0 or 1) into State.玩家状态 for the local player: set from the server in 初始化玩家信息 and
    /// forced to 0 in replays.
    /// </summary>
    [HideInInspector()]
    public int 本机玩家编号 = 0;

    public Animator Tuto;
    public GameObject SettlementWait;

    /// <summary>
    /// Set in Start; audioSwich writes audio preferences only after this is true.
    /// </summary>
    bool isLoadBattle;

    /// <summary>
    /// True only when Awake starts the opening tutorial; it lets the first end-turn click skip the
    /// confirmation window once.
    /// </summary>
    private bool 首次点击出拳;
    #region 换牌相关
    /// <summary>
    /// Opening card-exchange panel; its buttons and card slots are found by child name in Awake.
    /// </summary>
    public GameObject m_ChangeCardPanel;
    public Text m_enemyChangeCarding;
    private Button m_changeCardBtn;
    private Text changeCardTime;

    /// <summary>
    /// One entry per child of cardPanel, in child order; slot i shows the i-th card of the opening
    /// hand.
    /// </summary>
    private List<GameObject> m_ChangeCardObj = new List<GameObject>();
    /// <summary>
    /// GUIDs of the slots marked for exchange, rebuilt from scratch on each submit.
    /// </summary>
    private List<int> m_selCardList = new List<int>();

    /// <summary>
    /// True only when neither player is flagged as AI; setChangeTime shows a countdown only in that
    /// case.
    /// </summary>
    private bool m_isPVP;
    /// <summary>
    /// Set once the exchange is submitted so CardChangeBegin never reopens the panel.
    /// </summary>
    private bool m_isChangeCard;

    /// <summary>
    /// Next free exchange slot for cards received during the exchange phase; addChangeCard advances
    /// it.
    /// </summary>
    private int m_initCardCount;

    #endregion

    public GameObject 确认回合结束窗口;
    public GameObject 教学点击MASK;
    public GameObject[] 教学攻击玩家说明;
    /// <summary>
    /// Current step (0 means inactive, 1 to 5 active) of the attack-the-player tutorial walked by
    /// NextTutoAtk.
    /// </summary>
    int 教学攻击玩家顺序;
    /// <summary>
    /// Grid column and row where the attack tutorial starts; step 1 flashes this cell and the next
    /// two columns.
    /// </summary>
    int 教学攻击玩家X;
    int 教学攻击玩家Y;
    public GameObject Card_inHand;
    public GameObject EnCard_inHand;
    /// <summary>
    /// Hand card widgets keyed by card GUID. 获得卡牌表现 adds entries with Dictionary.Add, which throws
    /// on a repeated GUID. 失去卡牌 and 删除所有卡牌 remove them.
    /// </summary>
    public Dictionary<int, BattleUI_HandCard> MyHandCards = new Dictionary<int, BattleUI_HandCard>();
    public Dictionary<int, BattleUI_HandCard> EmHandCards = new Dictionary<int, BattleUI_HandCard>();

    public Transform HandCardsZone;
    public Transform EnHandCardsZone;
    public Transform[] replayHandZone;
    /// <summary>
    /// Indexed [column, row] with 6 columns and 3 rows; the freeze count in 发现初始部署 credits columns
    /// 0 to 2 to player index 0 and columns 3 to 5 to index 1.
    /// </summary>
    public BattleCell[,] CellsGird = new BattleCell[6, 3];
    internal bool 教学中;

    public GameObject 额外法力表现特效;
    public GameObject 异能产生卡牌表现特效;
    public GameObject 异能回手卡牌表现特效;
    public GameObject 幻像消失表现特效;
    public GameObject 克隆卡牌表现特效;
    public GameObject 克隆单位表现特效;
    public GameObject[] 录像已准备提示;
    public GameObject 部署教学指示;
    /// <summary>
    /// Round number last passed to 新回合开始.
    /// </summary>
    public int 服务器当前回合;
    public GameObject 对方思考中提示;

    /// <summary>
    /// Time spent while 教学中 is true; Update adds at most one second of it to the next state step
    /// and then resets it to zero.
    /// </summary>
    float 教学时间;
    /// <summary>
    /// Countdown reduced every frame; key presses close the tutorial overlay only once it is below
    /// zero, and each close sets it back to half a second.
    /// </summary>
    public float 教学点击延迟;
    public GameObject 我方法术提示预制件;
    public GameObject 敌方法术提示预制件;
    /// <summary>
    /// Last seen remaining mana per player index; Update redraws both mana labels only when either
    /// value changes.
    /// </summary>
    int[] oldmana = new int[2];
    int changeCount;
    /// <summary>
    /// Index of the next entry of 操作记录表 to apply during replay; reset to 0 whenever a round
    /// snapshot is loaded.
    /// </summary>
    int nextmove;

    public GameObject 设置界面;

    public GameObject 获胜画面;
    public Text 获胜画面文本;
    /// <summary>
    /// Set when the server reports a win or loss; read outside this component.
    /// </summary>
    public bool 已失败;
    public bool 已获胜;
    public GameObject 失败画面;

    [HideInInspector()]
    public BattleUI_HandCard 当前使用卡牌;

    public GameObject BurnZone;
    public Animator 云层控制;
    public Animator 法力上限增加提示;
    public Animator 法力回复提示;

    #region Replay
    /// <summary>
    /// Local maximum mana used only for display, set by 每轮法力回复表现 and 重连初始化战场 and compared with
    /// remaining mana in 更新法力UI.
    /// </summary>
    private int 本轮最大法力;
    public Text[] repmana;
    public Text EnManaNum;
    public GameObject LoadingUI;
    public Text replaytime;
    #endregion

    public GameObject 公告prefab;
    public Transform 公告位置;
    public GameObject Damprefab;
    public GameObject TextPopprefab;
    public GameObject PcDamprefab;
    public GameObject PcHealprefab;

    #region Tuto
    public GameObject TutoGo;
    #endregion
    public GameObject 中心提示prefab;
    public Transform 中心提示位置;
    /// <summary>
    /// Queue delay for centre tips: each Pop中心提示 adds 0.6 seconds and Update subtracts frame time,
    /// so tips issued together appear 0.6 seconds apart.
    /// </summary>
    float 提示间隔;
    public GameObject Ready提示;
    public Text 最终回合提示;
    public CardCommon 法术教学卡;

    public Animator 模糊动画控制器;

    public GameObject 燃烧卡牌提示;
    public Animator[] ArmAnimator;
    public Transform 触发效果说明区域;
    public Transform 我方触发效果说明区域;
    public Transform 敌方触发效果说明区域;
    public GameObject 我方触发效果说明ITEM;
    public GameObject 敌方触发效果说明ITEM;
    /// <summary>
    /// True while a dragged card is over the burn zone; 拖拽部署卡牌 sends a burn request on drop when it
    /// is set.
    /// </summary>
    public bool 拖入燃烧区域;
    public GameObject 烧卡限制提示;
    public Transform BurnLoc;
    public Animator 烧卡提示;
    /// <summary>
    /// Reason for the game's end, read from the win or loss message and used to choose texts in 获胜
    /// and 失败.
    /// </summary>
    internal BattleState.游戏结束原因 结束原因;
    /// <summary>
    /// Blocks input after a request is sent; Update hides it when any battle message is received.
    /// </summary>
    public GameObject WaitMask;
    public Transform 全局特效位置;
    public Toggle audioTogle;
    public Slider audioSlider;

    /// <summary>
    /// Tutorial cells: 结束教学 promotes B to A when B is set, so two highlighted steps can be chained.
    /// </summary>
    internal BattleCell 教学中格子A;
    internal BattleCell 教学中格子B;

    /// <summary>
    /// While true, Update returns before advancing replay time or applying records.
    /// </summary>
    bool 暂停录像;

    public GameObject RepZone;
    public GameObject RepPlayButton;
    public GameObject RepPauseButton;

    public GameObject lvObj;
    public Text lvText;
    public Text effectText;
    public Text sliderText;
    public Slider lvSlider;
    public TweenScale effectTween;
    public TweenAlpha effectAlpha;
    public TweenPosition strengthTween;
    public Text strengthText;

    /// <summary>
    /// Replay card-exchange picks gathered per side by replaySelectCard and consumed by
    /// replayChangeCard.
    /// </summary>
    private List<int> m_replyaChangeCardSelf = new List<int>();
    private List<int> m_replyaChangeCardEnemy = new List<int>();

    /// <summary>
    /// Grid cell under the pointer during deployment; -1 in either coordinate means no cell.
    /// </summary>
    private int 当前部署悬停X = -1;
    private int 当前部署悬停Y = -1;

    /// <summary>
    /// Local player's entry in the two-element player array.
    /// </summary>
    public playBattleData 本地玩家数据
    {
        get
        {
            return State.玩家状态[本机玩家编号];
        }
    }

    /// <summary>
    /// The other entry: 1 minus the local index gives 1 for 0 and 0 for 1.
    /// </summary>
    public playBattleData 敌对玩家数据
    {
        get
        {
            return State.玩家状态[1 - 本机玩家编号];
        }
    }

    void Awake()
    {
        // Sets the time scale back to 1 so Time.deltaTime and WaitForSeconds in this scene run at
        // normal speed.
        Time.timeScale = 1;
        foreach (GameObject h in PVEHides)
        {
            h.SetActive(false);
        }
        // Without player data the component destroys itself and skips all setup; Destroy takes
        // effect at the end of the frame, so the camera still gets its AudioListener.
        if (Player.玩家数据 == null)
        {
            Destroy(gameObject);
            Cam.gameObject.AddComponent<AudioListener>();
            return;
        }
        // Opening tutorial: only for accounts with fewer than 5 total challenges whose NewBattle
        // preference is still at its default of 1; the preference is then set to 0, so it plays
        // once per account.
        if (Player.玩家数据.总挑战次数 < 5 && PlayerPrefs.GetInt(ClientSetting.Account + "NewBattle", 1) == 1)
        {
            Tuto.Play("Tuto01");
            Tuto.ResetTrigger("Tutoria"); 首次点击出拳 = true;
            教学点击延迟 = 0.5f;
            PlayerPrefs.SetInt(ClientSetting.Account + "NewBattle", 0);
        }
        else
        {
            // Later checks such as if (部署教学指示) use Unity's object truth test, which is false after
            // the object is destroyed, so deployment-tutorial steps are skipped.
            Destroy(部署教学指示);
        }
        AudioTool.PlayBGM("Battle");
        LoadingUI.SetActive(true);
        State = new BattleStateClient(this);
        // A stored mute value of 0 means sound is on, so the toggle shows on unless mute was saved
        // as 1.
        audioSlider.value = PlayerPrefs.GetFloat("volume", 1f);
        audioTogle.isOn = PlayerPrefs.GetInt("mute", 0) == 0;

        AudioListener.pause = !audioTogle.isOn;
        AudioListener.volume = audioSlider.value;

        // A replay left in the static field by the caller switches this scene to playback after a
        // few frames.
        if (BattleStateClient.战斗录像 != null)
        {
            StartCoroutine(loadrep());
        }

        // On reconnection 重连 resets the state and asks to enter the room again.
        FOTEventDispatch.RegisterEvent(EventType.OnConnect, 重连);
        MessageTipControl.Instance.HideLoadingBattle();

        //获取组件
        m_changeCardBtn = m_ChangeCardPanel.transform.Find("changeBtn").GetComponent<Button>();
        m_changeCardBtn.onClick.AddListener(onChangeCard);
        m_changeCardBtn.transform.Find("text").GetComponent<Text>().text = LanguageTool.GetTextByKey("换牌");
        changeCardTime = m_ChangeCardPanel.transform.Find("headPanel/changeTime").GetComponent<Text>();
        GameObject cardPanel = m_ChangeCardPanel.transform.Find("cardPanel").gameObject;

        // Each slot's button toggles only its own slot, because selObj is declared inside the loop
        // and each lambda captures a separate variable.
        for (int i = 0; i < cardPanel.transform.childCount; i++)
        {
            GameObject cardInfo = cardPanel.transform.GetChild(i).gameObject;
            m_ChangeCardObj.Add(cardInfo);
            GameObject selObj = cardInfo.transform.Find("selectImage").gameObject;
            selObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                onClickChangeCard(selObj);
            });
        }
        m_enemyChangeCarding.text = LanguageTool.GetTextByKey("对方换牌中请等待");

        Player.是否在战斗中 = true;
    }


    /// <summary>
    /// The slot's selection is stored in the alpha of its selectImage. Alpha below 0.1 counts as
    /// unselected and becomes 1 (selected, noSelectImage hidden). Anything else becomes 0 and shows
    /// noSelectImage. onChangeCard later counts only slots with alpha above 0.9.
    /// </summary>
    void onClickChangeCard(GameObject obj)
    {
        Image changeImg = obj.GetComponent<Image>();
        bool isSel = changeImg.color.a < 0.1 ? false : true;
        changeImg.color = isSel ? new Color(1, 1, 1, 0) : new Color(1, 1, 1, 1);
        changeImg.transform.parent.Find("noSelectImage").gameObject.SetActive(isSel);
    }

    /// <summary>
    /// Submits the marked GUIDs, which may be an empty list, hides the panel, and moves the hand
    /// zone back from the x = 5000 offset set by CardChangeBegin.
    /// </summary>
    void onChangeCard()
    {
        m_selCardList.Clear();
        for (int i = 0; i < m_ChangeCardObj.Count; i++)
        {
            Image changeImg = m_ChangeCardObj[i].transform.Find("selectImage").GetComponent<Image>();
            if (changeImg.color.a > 0.9)
            {
                CardCommon card = m_ChangeCardObj[i].transform.Find("CardCommon").GetComponent<CardCommon>();
                m_selCardList.Add(card.GUID);
            }
        }
        Network.Instance.GSLink.SendMsg<List<int>>(MsgType.C2S_申请换牌, m_selCardList);
        m_ChangeCardPanel.SetActive(false);
        HandCardsZone.localPosition = new Vector3(0, 0,0);
        m_isChangeCard = true;

    }

    /// <summary>
    /// Shows the plain keep-or-replace text when time is 0, over 15, or the match is not PVP;
    /// otherwise shows the countdown text. For example, 10 in PVP shows the countdown and 20 shows
    /// the plain text.
    /// </summary>
    public void setChangeTime(int time)
    {
        if (time == 0 || !m_isPVP || time>15)
        {
            changeCardTime.text = LanguageTool.GetTextByKey("保留或替换手牌");
        }
        else
        {
            changeCardTime.text = LanguageTool.GetTextByKey("起手换牌时间限制",time);
        }
    }
    /// <summary>
    /// Fills slots 0 to myhand.Count - 1 with the opening hand; the hand cannot be larger than the
    /// number of slots or the list index throws.
    /// </summary>
    void setChangeCards(List<手牌> myhand)
    {
        for (int i = 0; i < myhand.Count; i++)
        {
            CardCommon card = m_ChangeCardObj[i].transform.Find("CardCommon").GetComponent<CardCommon>();
            m_ChangeCardObj[i].SetActive(true);
            card.Refresh(myhand[i].ID, myhand[i].GUID);
        }
    }

    /// <summary>
    /// Puts a card drawn during the exchange phase into the next free slot; when every slot is used
    /// it logs an error and does nothing.
    /// </summary>
    void addChangeCard(手牌 handCard)
    {
        if (m_initCardCount >= m_ChangeCardObj.Count)
        {
            Debug.LogError("m_initCardCount >=4");
            return;
        }
        m_ChangeCardObj[m_initCardCount].SetActive(true);
        CardCommon card = m_ChangeCardObj[m_initCardCount].transform.Find("CardCommon").GetComponent<CardCommon>();
        card.Refresh(handCard.ID, handCard.GUID);
        m_initCardCount++;
    }

    /// <summary>
    /// Same room-entry message that Start sends for live play.
    /// </summary>
    void 重连(object data)
    {
        State.重连初始化();
        Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_进入房间, 1);
    }

    /// <summary>
    /// Waits four frames before applying the replay.
    /// </summary>
    IEnumerator loadrep()
    {
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;

        初始化录像信息(BattleStateClient.战斗录像);
        // Cleared so a later battle scene does not start in replay mode from the same static
        // field.
        BattleStateClient.战斗录像 = null;
    }

    /// <summary>
    /// Does nothing outside the 部署阶段 phase or during replay.
    /// </summary>
    void ClickEndTrunBu()
    {
        if (State.当前阶段 != 游戏阶段.部署阶段)
        {
            return;
        }
        if (State.录像回放)
        {
            return;
        }
        使用卡牌(null);
        Tuto.SetTrigger("Tutoria");
        // Ends at once for the first tutorial click, when the Ready hint shows that no card is
        // affordable, or when something is already deployed; otherwise asks for confirmation.
        if (首次点击出拳 || Ready提示.activeSelf || 本地玩家数据.本轮部署方案.Count != 0)
        {
            首次点击出拳 = false;
            EndTrun();
        }
        else
        {
            确认回合结束窗口.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the selection, tells the server deployment is done and blocks input until the next
    /// message.
    /// </summary>
    public void EndTrun()
    {
        使用卡牌(null);
        Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_结束部署, 1);
        WaitMask.SetActive(true);
    }

    /// <summary>
    /// Requires 教学中格子A to be set, since its cell is flashed right away; later clicks go through
    /// NextTutoAtk.
    /// </summary>
    internal void 开始教学攻击玩家(int X, int Y)
    {
        教学点击MASK.SetActive(true);
        教学攻击玩家X = X;
        教学攻击玩家Y = Y;
        教学中 = true;
        教学攻击玩家说明[0].SetActive(true);
        教学攻击玩家顺序 = 1;
        教学中格子A.异能时闪动(9999, BattleCell.格子区域状态.可使用);
        PlayerPrefs.SetInt(ClientSetting.Account + "TuAtkpc", 1);
    }

    /// <summary>
    /// Creates the hand widget for a card gained by player Pindex and registers it by GUID. In
    /// replay, both players' cards use the face-up prefab in replayHandZone[Pindex]. In live play
    /// only local cards are face-up; opponent cards use EnCard_inHand at the zone origin.
    /// </summary>
    internal void 获得卡牌表现(int Pindex, 手牌 card, BattleState.获得卡牌表现枚举 表现方式, float 延迟 = 0)
    {
        if (State.录像回放)
        {
            GameObject go = Instantiate(Card_inHand);
            BattleUI_HandCard hc = go.GetComponent<BattleUI_HandCard>();
            go.transform.SetParent(replayHandZone[Pindex]);
            go.transform.localScale = new Vector3(-1, 1, 1);
            if (Pindex == 本机玩家编号)
            {
                MyHandCards.Add(card.GUID, hc);
            }
            else
            {
                EmHandCards.Add(card.GUID, hc);
            }
            hc.初始化(this, Pindex);
            hc.更新卡牌(card);
            hc.显示出卡牌(表现方式, 延迟);

            // During the exchange phase the card also fills an exchange slot; in replay this
            // happens for either player, in live play only for the local one.
            if(State.当前阶段 == 游戏阶段.换牌阶段)
            {
                addChangeCard(card);
            }
            return;
        }
        if (Pindex == 本机玩家编号)
        {
            GameObject go = Instantiate(Card_inHand);
            BattleUI_HandCard hc = go.GetComponent<BattleUI_HandCard>();
            go.transform.SetParent(HandCardsZone);
            go.transform.localScale = new Vector3(-1, 1, 1);
            MyHandCards.Add(card.GUID, hc);
            hc.初始化(this, Pindex);
            hc.更新卡牌(card);
            hc.显示出卡牌(表现方式, 延迟);
            if (State.当前阶段 == 游戏阶段.换牌阶段)
            {
                addChangeCard(card);
            }
        }
        else
        {
            GameObject go = Instantiate(EnCard_inHand);
            BattleUI_HandCard hc = go.GetComponent<BattleUI_HandCard>();
            go.transform.SetParent(EnHandCardsZone);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            EmHandCards.Add(card.GUID, hc);
            hc.初始化(this, Pindex);
            hc.更新卡牌(card);
            hc.显示出卡牌(表现方式, 延迟);
        }

    }

    /// <summary>
    /// Plays the tutorial for the local player's life and sets the TuMeDam preference.
    /// </summary>
    internal void 开始我方生命教学()
    {
        教学中 = true;
        Tuto.ResetTrigger("Tutoria");
        教学点击延迟 = 0.5f;
        Tuto.Play("MeDam");
        PlayerPrefs.SetInt(ClientSetting.Account + "TuMeDam", 1);
    }

    /// <summary>
    /// Same flow as 开始我方生命教学, for the opponent's life.
    /// </summary>
    internal void 开始敌方生命教学()
    {
        教学中 = true;
        Tuto.ResetTrigger("Tutoria");
        教学点击延迟 = 0.5f;
        Tuto.Play("EnDam");
        PlayerPrefs.SetInt(ClientSetting.Account + "TuEnDam", 1);
    }

    internal void 表现额外法力(int 所属玩家INDEX, int 额外法力, int x, int y)
    {
        StartCoroutine(manaanim(所属玩家INDEX, 额外法力, x, y));
    }

    /// <summary>
    /// Spawns one mana particle per point of |额外法力|, 0.1 seconds apart. A positive value flies from
    /// 60 units above the cell to the owner's mana label, a negative one the other way; for
    /// example, -3 sends three particles from the label to the cell.
    /// </summary>
    IEnumerator manaanim(int 所属玩家INDEX, int 额外法力, int x, int y)
    {
        for (int i = 0; i < Mathf.Abs(额外法力); i++)
        {
            Transform pos = 所属玩家INDEX == 本机玩家编号 ? ManaNum.transform : EnManaNum.transform;
            GameObject go = Instantiate(额外法力表现特效, pos.parent);
            if (额外法力 > 0)
            {
                go.GetComponent<manafly>().初始化(CellsGird[x, y].landpoint.transform.parent.position + Vector3.up * 60, pos.position);
            }
            else
            {
                go.GetComponent<manafly>().初始化(pos.position, CellsGird[x, y].landpoint.transform.parent.position + Vector3.up * 60);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Each call hides the current explanation and shows the next. Step 0 ignores the call, so
    /// extra clicks outside the tutorial do nothing. Step 5 closes the mask, resets the step to 0
    /// and ends the tutorial.
    /// </summary>
    public void NextTutoAtk()
    {
        switch (教学攻击玩家顺序)
        {
            case 0:
                break;
            case 1:
                教学攻击玩家顺序++;
                教学攻击玩家说明[0].SetActive(false);
                教学攻击玩家说明[1].SetActive(true);
                // Flashes three cells along the row from the stored origin, so the origin column
                // must be at most 3 for the grid index to stay in range.
                for (int i = 0; i < 3; i++)
                {
                    CellsGird[教学攻击玩家X + i, 教学攻击玩家Y].异能时闪动(9999, BattleCell.格子区域状态.威胁范围);
                }
                break;
            case 2:
                教学攻击玩家顺序++;
                教学攻击玩家说明[1].SetActive(false);
                教学攻击玩家说明[2].SetActive(true);
                break;
            case 3:
                教学攻击玩家顺序++;
                教学攻击玩家说明[2].SetActive(false);
                教学攻击玩家说明[3].SetActive(true);
                break;
            case 4:
                教学攻击玩家顺序++;
                教学攻击玩家说明[4].SetActive(true);
                教学攻击玩家说明[3].SetActive(false);
                break;
            case 5:
                教学攻击玩家顺序 = 0;
                教学攻击玩家说明[4].SetActive(false);
                教学点击MASK.SetActive(false);
                结束教学();
                break;
        }
    }

    /// <summary>
    /// With no trigger cell, the effect is first parented to cell (0,0) to take that cell's scale.
    /// It is then re-parented to the centre anchor while keeping its world scale, and placed at the
    /// anchor.
    /// </summary>
    internal IEnumerator 表现异能产生卡牌(Vect 触发格, int iD, float 延迟)
    {
        if (延迟 > 0)
        {
            yield return new WaitForSeconds(延迟);
        }
        GameObject go = Instantiate(异能产生卡牌表现特效);
        if (触发格 != null)
        {
            go.transform.SetParent(CellsGird[触发格.X, 触发格.Y].landpoint.transform.parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
        }
        else
        {
            go.transform.SetParent(CellsGird[0, 0].landpoint.transform.parent);
            go.transform.localScale = Vector3.one;
            go.transform.SetParent(中心提示位置);
            go.transform.localPosition = Vector3.zero;

        }
        go.GetComponent<getcardefc>().初始化(iD, 中心提示位置.position);

    }

    /// <summary>
    /// Card-returns-to-hand effect placed at the given transform, pointed at the centre anchor.
    /// </summary>
    internal void 表现回手卡牌(Transform pa, int iD)
    {
        GameObject go = Instantiate(异能回手卡牌表现特效);
        go.transform.SetParent(pa);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<getcardefc>().初始化(iD, 中心提示位置.position);
    }

    /// <summary>
    /// Shows the given sprite in a vanishing-illusion effect placed at the given transform.
    /// </summary>
    internal void 表现幻像消失(Transform pa, Sprite iD)
    {
        GameObject go = Instantiate(幻像消失表现特效);
        go.transform.SetParent(pa);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<SpriteRenderer>().sprite = iD;
    }

    /// <summary>
    /// Waits the computed delay, when positive, and then runs the immediate overload.
    /// </summary>
    internal IEnumerator 表现克隆卡牌(int x, int y, int iD,float 算出延迟时间)
    {
        if (算出延迟时间 > 0)
        {
            yield return new WaitForSeconds(算出延迟时间);
        }
        表现克隆卡牌(x, y, iD);
    }

    internal void 表现克隆卡牌(int 触发格X, int 触发格Y, int iD)
    {
        GameObject go = Instantiate(克隆卡牌表现特效);
        go.transform.SetParent(CellsGird[触发格X, 触发格Y].landpoint.transform.parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<getcardefc>().初始化(iD, 中心提示位置.position);
    }

    /// <summary>
    /// v is a player index into ArmAnimator; layer 1 plays the shake and layer 0 the death state.
    /// </summary>
    internal void 拳头毁灭动画(int v)
    {
        ArmAnimator[v].Play("fistDeadshake", 1);
        ArmAnimator[v].Play("Dead", 0);
        SoundSys.播放音效组("毁灭");
    }

    /// <summary>
    /// Resets every grid cell to 不可使用 when a tutorial cell is active. If a second cell is queued,
    /// it becomes the active one shown as 威胁范围 and the tutorial goes on. Otherwise both are cleared
    /// and 教学中 becomes false, so Update resumes advancing the state.
    /// </summary>
    public void 结束教学()
    {
        if (教学中格子A != null)
        {
            foreach (BattleCell cell in CellsGird)
            {
                cell.切换区域状态(BattleCell.格子区域状态.不可使用);
            }
        }
        if (教学中格子B != null)
        {
            教学中格子B.切换区域状态(BattleCell.格子区域状态.威胁范围);
            教学中格子A = 教学中格子B;
            教学中格子B = null;
        }
        else
        {
            if (教学中格子A)
            {
                教学中格子A.切换区域状态(BattleCell.格子区域状态.不可使用);
            }
            教学中格子A = null;
            教学中格子B = null;
            教学中 = false;
        }
    }

    /// <summary>
    /// Replays do not contact the room; the experience message handler is registered in both modes.
    /// </summary>
    void Start()
    {
        if (!State.录像回放)
        {
            Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_进入房间, 1);
        }
        isLoadBattle = true;
        Network.注册消息(MsgType.S2C_增加经验, OnChangeHead);
    }

    // Update is called once per frame
    void Update()
    {
        教学点击延迟 -= Time.deltaTime;
        // While the tutorial overlay is shown, any key press after the click delay advances the
        // tutorial animation and calls 结束教学.
        if (TutoGo.activeSelf)
        {
            if (Input.anyKey && 教学点击延迟 < 0)
            {
                Tuto.SetTrigger("Tutoria");
                教学点击延迟 = 0.5f;
                结束教学();
            }
        }
        // While a tutorial is active the battle clock is frozen and the frozen time is stored
        // instead.
        if (教学中)
        {
            教学时间 += Time.deltaTime;
        }
        else
        {
            // A paused or finished replay stops the frame here, so neither time nor recorded
            // operations advance.
            if (State.录像回放)
            {
                if (暂停录像)
                {
                    return;
                }
                if (State.当前阶段 == 游戏阶段.战斗结束阶段)
                {
                    return;
                }
            }
            提示间隔 -= Time.deltaTime;
            // The first argument adds up to one second of stored tutorial time. After a 3-second
            // tutorial, the next frame advances the state by about 1.016 seconds instead of 0.016.
            State.经过时间(Time.deltaTime + Math.Min(1, 教学时间), Time.deltaTime, Player.玩家数据.总挑战次数);
            教学时间 = 0;

            if (oldmana[0] != State.玩家状态[0].剩余法力 || oldmana[1] != State.玩家状态[1].剩余法力)
            {
                oldmana[1] = State.玩家状态[1].剩余法力;
                oldmana[0] = State.玩家状态[0].剩余法力;
                更新法力UI(true);
            }

            // Replay frames update the round and time text and the mana labels, apply due records
            // and show each side's ready marker, then return before the network is read.
            if (State.录像回放)
            {
                if (State.当前阶段 == 游戏阶段.换牌阶段 || State.回合数 <= 0)
                {
                    replaytime.text = string.Format(LanguageTool.GetTextByKey("战场录像回放换牌"), Environment.NewLine, State.回合经过时间);
                }
                else
                {
                    replaytime.text = string.Format(LanguageTool.GetTextByKey("战场录像回放"), State.回合数, Environment.NewLine, State.回合经过时间);
                }
                repmana[0].text = string.Format("{0}", State.玩家状态[0].剩余法力);
                repmana[1].text = string.Format("{0}", State.玩家状态[1].剩余法力);

                录像推移();
                录像已准备提示[0].SetActive(State.玩家状态[0].结束部署);
                录像已准备提示[1].SetActive(State.玩家状态[1].结束部署);
                return;
            }

            if (State.当前阶段 == 游戏阶段.房间关闭阶段)
            {
                return;
            }

            对方思考中提示.SetActive(State.当前阶段 == 游戏阶段.己方结束部署等待对手阶段);

            // A slow read of more than half a second is logged before and after the message loop.
            MsgType type = MsgType.none;
            bool ack;
            DateTime time111 = DateTime.Now;
            MemoryStream ms = Network.RecvBattleMsg(out type, out ack);
            #region logtime
            if ((DateTime.Now - time111).TotalSeconds > 0.5f)
            {
                Debug.LogError(DateTime.Now - time111);
            }
            #endregion
            // RecvBattleMsg reports through ack whether a message was taken, so the loop drains
            // every queued message in one frame. Any received message removes WaitMask.
            while (ack)
            {
                WaitMask.SetActive(false);
                switch ((MsgType)type)
                {
                    // A none message leaves Update at once, skipping the closing timing check.
                    case MsgType.none:
                        return;
                    case MsgType.S2C_双方都已进入房间_战斗开始:
                        if (ms == null)
                        {
                            break;  // 跳过后续的反序列化
                        }
                        ProtoMsg<int, 玩家状态> sland = Serializer.Deserialize<ProtoMsg<int, 玩家状态>>(ms);
                        初始化玩家信息(sland.m2, sland.m1);
                        break;
                    case MsgType.S2C_确认使用卡牌:
                        if (ms == null)
                        {
                            break;  // 跳过后续的反序列化
                        }
                        卡牌使用方案 bcss = Serializer.Deserialize<卡牌使用方案>(ms);
                        确认使用卡牌(bcss, false);
                        break;
                    case MsgType.S2C_确认烧卡:
                        if (ms == null)
                        {
                            break;  // 跳过后续的反序列化
                        }
                        int ssa = Serializer.Deserialize<int>(ms);
                        确认烧卡(ssa);
                        break;
                    case MsgType.S2C_确认取消部署:
                        if (ms == null)
                        {
                            break;  // 跳过后续的反序列化
                        }
                        卡牌使用方案 a = Serializer.Deserialize<卡牌使用方案>(ms);
                        确认取消部署(a, false);
                        break;
                    case MsgType.S2C_初始部署通知:
                        if (ms == null)
                        {
                            break;  // 跳过后续的反序列化
                        }
                        战场状态 bsd = Serializer.Deserialize<战场状态>(ms);
                        // The loading overlay closes 0.4 seconds after the first snapshot arrives,
                        // which 发现初始部署 then applies.
                        StartCoroutine(LoadingOver());
                        发现初始部署(bsd);
                        break;
                    case MsgType.S2C_部署阶段15秒倒计时开始:
                        部署阶段15秒倒计时开始(Serializer.Deserialize<int>(ms));
                        break;
                    case MsgType.S2C_部署阶段结束:
                        State.收到部署记录(Serializer.Deserialize<回合部署记录>(ms));
                        break;
                    case MsgType.S2C_游戏获胜:
                        // If the phase is still the enum's zero value, the client returns to the
                        // menu before recording the result.
                        if ((int)State.当前阶段 == 0)
                        {
                            返回菜单();
                        }
                        已获胜 = true;
                        结束原因 = Serializer.Deserialize<BattleState.游戏结束原因>(ms);
                        // Only surrender and disconnection end the battle here; for other reasons
                        // the phase is left as it is.
                        if (结束原因 == BattleState.游戏结束原因.玩家投降 || 结束原因 == BattleState.游戏结束原因.对方掉线)
                        {
                            GameMain.IsBattleOver = true;
                            UnityEngine.Debug.Log("MsgType.S2C_游戏获胜结束  " + 结束原因);
                            State.当前阶段 = 游戏阶段.战斗结束阶段;
                        }
                        break;
                    case MsgType.S2C_游戏失败:
                        if ((int)State.当前阶段 == 0)
                        {
                            返回菜单();
                        }
                        已失败 = true;
                        结束原因 = Serializer.Deserialize<BattleState.游戏结束原因>(ms);
                        if (结束原因 == BattleState.游戏结束原因.玩家投降 || 结束原因 == BattleState.游戏结束原因.对方掉线)
                        {

                            GameMain.IsBattleOver = true;
                            UnityEngine.Debug.Log("MsgType.S2C_游戏失败结束原因  " + 结束原因);
                            State.当前阶段 = 游戏阶段.战斗结束阶段;
                        }
                        break;
                    // Treated as confirmation of the local end of deployment: the phase switches
                    // to waiting for the opponent and the end-turn button is hidden.
                    case MsgType.C2S_结束部署:
                        State.当前阶段 = 游戏阶段.己方结束部署等待对手阶段;
                        EndTurnButton.gameObject.SetActive(false);
                        break;
                    case MsgType.S2C_换牌阶段开始:
                        State.当前阶段 = 游戏阶段.换牌阶段;
                        break;
                    case MsgType.S2C_同步服务器随机种子:
                        State.updateServerSeed(Serializer.Deserialize<换牌标记>(ms));
                        break;
                }
                // Fetches the next queued message; the loop stops when no more are waiting.
                ms = Network.RecvBattleMsg(out type, out ack);
            }
            #region logtime
            if ((DateTime.Now - time111).TotalSeconds > 0.5f)
            {
                Debug.LogError(DateTime.Now - time111);
            }
            #endregion
        }
    }

    /// <summary>
    /// Chooses the prefab by comparing the owner with the local player's data. The x scale keeps
    /// the sign of the prefab's own x scale but is set to magnitude 1.
    /// </summary>
    internal void 生产法术提示(dCard 相关卡牌, playBattleData owenPlayer, int 触发坐标X, int 触发坐标Y)
    {
        GameObject go = Instantiate(owenPlayer == 本地玩家数据 ? 我方法术提示预制件 : 敌方法术提示预制件);
        go.transform.SetParent(CellsGird[触发坐标X, 触发坐标Y].landpoint.transform);
        go.transform.localScale = new Vector3(Math.Sign(go.transform.localScale.x), 1, 1);
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<spellTip>().初始化法术提示(相关卡牌 as dCard_Other);
    }

    /// <summary>
    /// Applies, in order, every record of the current round whose time has passed; earlier-round
    /// records are skipped and the loop stops at a later round or time. At round 2 and 5.3 seconds,
    /// a record at (2, 4.0) is applied and one at (2, 6.1) waits. Operator 1 means the opponent,
    /// since replays fix the local index at 0.
    /// </summary>
    void 录像推移()
    {

        if (State.回合数 >= State.录像存档.每回合初始状态.Count)
        {
            return;
        }
        if (nextmove >= State.录像存档.操作记录表.Count)
        {
            return;
        }
        while (nextmove < State.录像存档.操作记录表.Count)
        {
            操作记录 om = State.录像存档.操作记录表[nextmove];
            if (om.操作回合 < State.回合数)
            {
                nextmove++;
                continue;
            }
            else if (om.操作回合 > State.回合数)
            {
                return;
            }
            else if (om.操作时间 > State.回合经过时间)
            {
                return;
            }
            switch (om.类型)
            {
                case 玩家操作记录类型.使用卡牌:
                    确认使用卡牌(om.方案, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.取消使用卡牌:
                    确认取消部署(om.方案, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.烧卡:
                    确认烧卡(om.方案.卡牌guID, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.部署结束:
                    State.玩家状态[om.操作玩家].结束部署 = true;
                    break;
                case 玩家操作记录类型.部署阶段结束:
                    // For this record type the 操作玩家 field carries the seed used to reseed RD
                    // before deployment ends.
                    State.RD = new MersenneTwister(om.操作玩家);
                    部署阶段结束();
                    break;
                case 玩家操作记录类型.投降:
                    State.客户端中心提示("玩家投降", State.玩家状态[om.操作玩家].名称);
                    GameMain.IsBattleOver = true;
                    UnityEngine.Debug.Log("玩家操作记录类型.投降  玩家投降");
                    State.当前阶段 = 游戏阶段.战斗结束阶段;
                    拳头毁灭动画(om.操作玩家);
                    break;
                case 玩家操作记录类型.换卡:
                    replaySelectCard(om.方案.卡牌guID, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.换卡结束:
                    replayChangeCard(om.方案.卡牌guID, om.操作玩家 == 1);
                    // Incremented once per replayed exchange end; 录像推移 is the only method that
                    // changes it.
                    changeCount ++;
                    break;
            }
            nextmove++;
        }
    }

    /// <summary>
    /// Collects one exchange pick for the side that made it; replayChangeCard uses the collected
    /// list.
    /// </summary>
    void replaySelectCard(int guid, bool enemy = false)
    {
        if (!enemy)
        {
            m_replyaChangeCardSelf.Add(guid);
        }
        else
        {
            m_replyaChangeCardEnemy.Add(guid);
        }
    }

    /// <summary>
    /// Reseeds RD from the recorded value before running the exchange, so the exchange's random
    /// draws come from that seed; the side's pick list is then cleared.
    /// </summary>
    void replayChangeCard(int seed, bool enemy = false)
    {
        State.RD = new MersenneTwister(seed);

        if (!enemy)
        {
            State.执行换卡(m_replyaChangeCardSelf, 本地玩家数据);
            m_replyaChangeCardSelf.Clear();
        }
        else
        {
            State.执行换卡(m_replyaChangeCardEnemy, 敌对玩家数据);
            m_replyaChangeCardEnemy.Clear();
        }
    }

    IEnumerator LoadingOver()
    {
        yield return new WaitForSeconds(0.4f);
        LoadingUI.SetActive(false);
    }

    public void 更新玩家血条()
    {
        P1BloodBar.text = 本地玩家数据.生命.ToString();
        P2BloodBar.text = 敌对玩家数据.生命.ToString();
    }



    /// <summary>
    /// The GUID must be in the owner's widget dictionary, or the indexer throws; the widget leaves
    /// the dictionary before its hide animation runs.
    /// </summary>
    internal void 失去卡牌(int GUID, int pindex, BattleState.失去卡牌表现枚举 表现方式, float 延迟)
    {
        BattleUI_HandCard card = null;
        if (pindex == 本机玩家编号)
        {
            card = MyHandCards[GUID];
            MyHandCards.Remove(GUID);
        }
        else
        {
            card = EmHandCards[GUID];
            EmHandCards.Remove(GUID);
        }
        card.隐藏卡牌(表现方式, 延迟);
    }

    /// <summary>
    /// Moving to 房间关闭阶段 makes Update stop reading messages; the win screen follows 2 seconds after
    /// the first notice.
    /// </summary>
    internal IEnumerator 获胜()
    {
        设置界面.SetActive(false);
        State.当前阶段 = 游戏阶段.房间关闭阶段;
        State.阶段经过时间 = 0;
        拳头毁灭动画(1);
        switch (结束原因)
        {
            case BattleState.游戏结束原因.对方掉线:
                break;
            case BattleState.游戏结束原因.玩家投降:
                // Pops the surrender text on a middle-row cell: column 4 for local index 0 and
                // column 1 for index 1, in the half of the grid not credited to the local player.
                CellsGird[4 - 本机玩家编号 * 3, 1].PopText(string.Format(LanguageTool.GetTextByKey("战斗_对手投降")), 0);
                break;
            case BattleState.游戏结束原因.回合数上限:
                Pop中心提示(LanguageTool.GetTextByKey( "生命高的玩家获胜"));
                break;
            case BattleState.游戏结束原因.回合数平局随机胜负:
                Pop中心提示(LanguageTool.GetTextByKey( "最终回合生命相同"));
                break;
            case BattleState.游戏结束原因.平局随机胜负:
                Pop中心提示(LanguageTool.GetTextByKey( "平局"));
                break;
            default:
                break;
        }

        yield return new WaitForSeconds(2);
        SoundSys.播放音效组("胜利");

        获胜画面.SetActive(true);
        // Reasons not listed leave the win text unchanged.
        switch (结束原因)
        {
            case BattleState.游戏结束原因.对方掉线:
                获胜画面文本.text = LanguageTool.GetTextByKey( "对手掉线");
                break;
            case BattleState.游戏结束原因.玩家投降:
                获胜画面文本.text = LanguageTool.GetTextByKey( "对手投降");
                break;
            case BattleState.游戏结束原因.回合数平局随机胜负:
                获胜画面文本.text = LanguageTool.GetTextByKey( "最终回合生命相同");
                break;
            case BattleState.游戏结束原因.回合数上限:
                获胜画面文本.text = LanguageTool.GetTextByKey( "生命高的玩家获胜");
                break;
            case BattleState.游戏结束原因.平局随机胜负:
                获胜画面文本.text = LanguageTool.GetTextByKey( "平局");
                break;
        }
    }

    /// <summary>
    /// Mirrors 获胜 with ArmAnimator[0]; surrender and disconnection show no notice, and the loss
    /// screen has no reason text.
    /// </summary>
    internal IEnumerator 失败()
    {
        设置界面.SetActive(false);
        State.当前阶段 = 游戏阶段.房间关闭阶段;
        State.阶段经过时间 = 0;
        拳头毁灭动画(0);
        switch (结束原因)
        {
            case BattleState.游戏结束原因.回合数平局随机胜负:
                Pop中心提示(LanguageTool.GetTextByKey( "最终回合生命相同"));
                break;
            case BattleState.游戏结束原因.回合数上限:
                Pop中心提示(LanguageTool.GetTextByKey( "生命高的玩家获胜"));
                break;
            case BattleState.游戏结束原因.平局随机胜负:
                Pop中心提示(LanguageTool.GetTextByKey( "平局"));
                break;
            default:
                break;
        }

        yield return new WaitForSeconds(2);
        SoundSys.播放音效组("失败");
        失败画面.SetActive(true);
    }

    /// <summary>
    /// Closing the info box also cancels the burn-zone hover state when a card was already burned
    /// this round.
    /// </summary>
    internal void CloseCardTip()
    {
        CardInfobox.关闭();
        if (本地玩家数据.本轮烧卡 != null)
        {
            Exit燃烧卡牌区域();
        }
    }

    internal void ShowCardTip(dCard 卡牌, Vector3 查询位置, 战场单位 UT = null)
    {
        CardInfobox.开启(卡牌, 查询位置, UT);
    }

    /// <summary>
    /// Replaces the whole board with a snapshot: live for the first deployment and reconnects, and
    /// for each round of a replay. Fields stored per player index 0 and 1 are swapped into local
    /// and opponent by 本机玩家编号. A missing library becomes an empty list.
    /// </summary>
    internal void 发现初始部署(战场状态 bsd)
    {
        本地玩家数据.CardInLib = new List<int>((本机玩家编号 == 0 ? bsd.p0Lib : bsd.p1Lib) ?? new List<int>());
        敌对玩家数据.CardInLib = new List<int>((本机玩家编号 == 0 ? bsd.p1Lib : bsd.p0Lib) ?? new List<int>());
        本地玩家数据.结束部署 = false;
        敌对玩家数据.结束部署 = false;
        本地玩家数据.Deck = 本机玩家编号 == 0 ? bsd.p0Deck : bsd.p1Deck;
        敌对玩家数据.Deck = 本机玩家编号 == 0 ? bsd.p1Deck : bsd.p0Deck;

        // Without an opponent portrait, one is taken from a random unit card in the opponent's
        // library, else a random support card, else the first library card. System.Random is
        // unseeded, so the pick can change between runs.
        if (敌对玩家数据.头像 <= 0)
        {
            List<int> heroCards = new List<int>();
            List<int> assCards = new List<int>();
            for (int i = 0; i < 敌对玩家数据.CardInLib.Count; i++)
            {
                dCard card = DBtools.GetCardMod(敌对玩家数据.CardInLib[i]);
                if (card != null)
                {
                    if (card.类型 == 卡牌类型.单位)
                    {
                        heroCards.Add(card.ID);
                    }
                    else if (card.类型 == 卡牌类型.辅助)
                    {
                        assCards.Add(card.ID);
                    }
                }
            }

            System.Random r = new System.Random();
            int cardId = 0;
            if (heroCards.Count > 0)
            {
                cardId = r.Next(heroCards.Count);
            }
            else if (assCards.Count > 0)
            {
                cardId = r.Next(assCards.Count);
            }

            if (敌对玩家数据.CardInLib.Count > 0)
            {

                SetOpponentHead(heroCards.Count > 0 ? heroCards[cardId] : assCards.Count > 0 ? assCards[cardId] : 敌对玩家数据.CardInLib[cardId]);
            }
        }

        // RD is reseeded from the snapshot so that later random draws follow that seed.
        State.RD = new MersenneTwister(bsd.Seed);
        List<手牌> myhand = 本机玩家编号 == 0 ? bsd.p0Hand : bsd.p1Hand;
        List<手牌> enhand = 本机玩家编号 == 0 ? bsd.p1Hand : bsd.p0Hand;

        ArmAnimator[0].SetBool("撞击中", false);
        ArmAnimator[1].SetBool("撞击中", false);
        ArmAnimator[1].Play("nom", 1);
        ArmAnimator[1].Play("我方", 0);
        ArmAnimator[0].Play("nom", 1);
        ArmAnimator[0].Play("我方", 0);

        // Clears the previous board before the new hand is built; its cancel step reads 录像回放,
        // which replays must set beforehand.
        清空战场();
        // The phase is set before the hand is built because 获得卡牌表现 fills exchange slots only in
        // the 换牌阶段 phase.
        State.当前阶段 = bsd.阶段;
        初始化手牌(myhand, enhand);
        State.回合数 = bsd.回合数;
        State.收到最后回合数 = bsd.回合数;
        State.卡牌流水号 = bsd.卡牌流水号;
        本地玩家数据.本轮法力 = 本机玩家编号 == 0 ? bsd.p0mana : bsd.p1mana;
        敌对玩家数据.本轮法力 = 本机玩家编号 == 0 ? bsd.p1mana : bsd.p0mana;
        本地玩家数据.剩余法力 = 本机玩家编号 == 0 ? bsd.p0mana : bsd.p1mana;
        敌对玩家数据.剩余法力 = 本机玩家编号 == 0 ? bsd.p1mana : bsd.p0mana;
        本地玩家数据.生命 = 本机玩家编号 == 0 ? bsd.p0Life : bsd.p1Life;
        敌对玩家数据.生命 = 本机玩家编号 == 0 ? bsd.p1Life : bsd.p0Life;

        State.存在换牌阶段 = bsd.是否存在换牌阶段;
        if (bsd.重连信息 != null)
        {
            // Runs after 初始化手牌 because it looks up redeployed cards in MyHandCards.
            重连初始化战场(bsd);
        }

        if (bsd.阶段 == 游戏阶段.战斗开始阶段)
        {
            State.阶段经过时间 = 0;
            State.战斗开始阶段处理();
        }
        重生产单位(bsd.战场中单位);

        // The flat cell list is read row by row, six columns per row: index = row * 6 + column, so
        // index 7 is column 1, row 1. Frozen cells are counted in total and per side.
        if (bsd.格子状态 != null)
        {
            int ind = 0;
            State.冰封格数 = 0;
            State.双方冰封格数[0] = 0;
            State.双方冰封格数[1] = 0;
            for (int I = 0; I < 3; I++)
            {
                for (int i = 0; i < 6; i++)
                {

                    State.格子状态[i, I] = bsd.格子状态[ind];
                    if (State.格子状态[i, I] == 格子状态枚举.冰封)
                    {
                        State.冰封格数++;
                        State.双方冰封格数[i < 3 ? 0 : 1]++;
                    }
                    ind++;
                    CellsGird[i, I].冰封格子(0, State.格子状态[i, I] == 格子状态枚举.冰封);
                }

            }
        }

        更新玩家血条();
    }

    /// <summary>
    /// Attaches each card's template, adds it to the player's hand data (a repeated GUID throws)
    /// and shows it at once with a delay of -1; the exchange slots are then refilled from the local
    /// hand.
    /// </summary>
    private void 初始化手牌(List<手牌> myhand, List<手牌> enhand)
    {
        if (myhand != null)
        {
            foreach (var card in myhand)
            {
                card.模板 = DBtools.GetCardMod(card.ID);
                本地玩家数据.CardInHand.Add(card.GUID, card);
                获得卡牌表现(本机玩家编号, card, BattleState.获得卡牌表现枚举.直接出现, -1);
            }
            if (State.当前阶段 == 游戏阶段.换牌阶段)
            {
                setChangeCards(myhand);
            }
        }
        if (enhand != null)
        {
            foreach (var card in enhand)
            {
                card.模板 = DBtools.GetCardMod(card.ID);
                敌对玩家数据.CardInHand.Add(card.GUID, card);
                获得卡牌表现(1 - 本机玩家编号, card, BattleState.获得卡牌表现枚举.直接出现, -1);
            }
        }
    }

    /// <summary>
    /// 本轮最大法力 is taken before any adjustment. Then a burned card adds 1 and each card already
    /// deployed subtracts its cost. For example, 5 from the server, one burned card and deployments
    /// costing 2 and 3 leave 1 remaining with a maximum of 5.
    /// </summary>
    private void 重连初始化战场(战场状态 bsd)
    {
        State.玩家状态[1].剩余法力 = bsd.重连信息.p1Mana;
        State.玩家状态[0].剩余法力 = bsd.重连信息.p0Mana;
        State.存在换牌阶段 = bsd.是否存在换牌阶段;
        本轮最大法力 = 本地玩家数据.剩余法力;
        if (bsd.重连信息.本轮烧卡 != null)
        {
            本地玩家数据.剩余法力++;
            本地玩家数据.本轮烧卡 = bsd.重连信息.本轮烧卡;
        }
        if (bsd.重连信息.本轮部署 != null)
        {
            本地玩家数据.本轮部署方案 = bsd.重连信息.本轮部署;
            foreach (var op in bsd.重连信息.本轮部署)
            {
                BattleUI_HandCard go = MyHandCards[op.卡牌guID];
                dCard card = go.Cardmod;
                本地玩家数据.剩余法力 -= go.Card.实际费用;
                CellsGird[op.位置X, op.位置Y].生成部署卡牌UI(go);
                go.已部署 = CellsGird[op.位置X, op.位置Y];
            }
        }

        // The end-turn button is shown again because a reconnect during deployment may have hidden
        // it.
        EndTurnButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Recreates each unit, applies each buff as many times as its stored count, restores triggered
    /// effects and life, and refreshes the unit display; a null or empty list does nothing.
    /// </summary>
    private void 重生产单位(List<战场单位原数据> 战场中单位表)
    {
        if (战场中单位表 == null || 战场中单位表.Count == 0)
        {
            return;
        }

        for (int i = 0; i < 战场中单位表.Count; i++)
        {
            var unit = 战场中单位表[i];
            var ut = State.生成战场单位(unit.ID, unit.X, unit.Y, 0.2f, true);
            foreach (var bf in unit.Buff)
            {
                var bm = DBtools.GetBuffMod(bf.Key);
                for (int bi = 0; bi < bf.Value; bi++)
                {
                    State.操作BUFF(ut, bm, 0);
                }
            }
            if (unit.TEs != null)
            {
                ut.已触发效应 = unit.TEs;
            }

            ut.数据.生命 = unit.生命;

            State.更新单位显示(ut, 0.2f);
        }
    }
    /// <summary>
    /// Deselects the card, removes effect notes on both sides, undoes deployment previews, drops
    /// every hand widget and removes every unit on the board.
    /// </summary>
    private void 清空战场()
    {
        使用卡牌(null);
        foreach (Transform cardinfo in 我方触发效果说明区域)
        {
            Destroy(cardinfo.gameObject);
        }
        foreach (Transform cardinfo in 敌方触发效果说明区域)
        {
            Destroy(cardinfo.gameObject);
        }
        取消之前部署();
        删除所有卡牌();
        foreach (战场单位 ut in State.当前部署)
        {
            if (ut == null)
            {
                continue;
            }
            State.单位离场(ut, BattleState.单位离场表现枚举.系统, 0);
        }
    }

    /// <summary>
    /// Clears the hand data and hides every widget instantly, then empties both widget
    /// dictionaries.
    /// </summary>
    private void 删除所有卡牌()
    {
        本地玩家数据.CardInHand.Clear();
        敌对玩家数据.CardInHand.Clear();

        foreach (var item in MyHandCards)
        {
            item.Value.隐藏卡牌(BattleState.失去卡牌表现枚举.瞬间);
        }
        MyHandCards.Clear();
        foreach (var item in EmHandCards)
        {
            item.Value.隐藏卡牌(BattleState.失去卡牌表现枚举.瞬间);
        }
        EmHandCards.Clear();
    }

    /// <summary>
    /// Removes the deployment preview for each planned card that still has a widget and empties the
    /// plan; in replay the opponent's plan is undone the same way.
    /// </summary>
    private void 取消之前部署()
    {
        for (int i = 0; i < 本地玩家数据.本轮部署方案.Count; i++)
        {
            卡牌使用方案 part = 本地玩家数据.本轮部署方案[i];
            if (!MyHandCards.ContainsKey(part.卡牌guID))
            {
                continue;
            }
            BattleUI_HandCard card = MyHandCards[part.卡牌guID];
            CellsGird[part.位置X, part.位置Y].取消部署(card);
        }
        本地玩家数据.本轮部署方案.Clear();
        if (State.录像回放)
        {
            for (int i = 0; i < 敌对玩家数据.本轮部署方案.Count; i++)
            {
                卡牌使用方案 part = 敌对玩家数据.本轮部署方案[i];
                if (!EmHandCards.ContainsKey(part.卡牌guID))
                {
                    continue;
                }
                BattleUI_HandCard card = EmHandCards[part.卡牌guID];
                CellsGird[part.位置X, part.位置Y].取消部署(card);
            }
            敌对玩家数据.本轮部署方案.Clear();
        }
    }

    /// <summary>
    /// Handles a drag release. Without a hovered cell, an already deployed card is sent again with
    /// coordinates -1, -1, and a drop on the burn zone asks the server to burn the card. Over a
    /// cell, a new card needs enough mana, while moving a deployed card skips the mana check.
    /// </summary>
    internal void 拖拽部署卡牌(BattleUI_HandCard battleUI_HandCard)
    {
        if (State.当前阶段 != 游戏阶段.部署阶段)
        {
            return;
        }
        if (当前使用卡牌 == null)
        {
            return;
        }
        if (battleUI_HandCard == null)
        {
            return;
        }
        if (当前部署悬停X < 0 || 当前部署悬停Y < 0)
        {
            if (battleUI_HandCard.已部署)
            {
                卡牌使用方案 vect = new 卡牌使用方案(当前使用卡牌.Cardmod.ID
                    , battleUI_HandCard.CARDGUID
                    , State.回合数
                    , 当前部署悬停X
                    , 当前部署悬停Y
                    , 当前使用卡牌.Cardmod.类型 == 卡牌类型.单位
                    );
                Network.Instance.GSLink.SendMsg<卡牌使用方案>(MsgType.C2S_使用卡牌, vect);
                WaitMask.SetActive(true);
            }
            if (拖入燃烧区域)
            {
                Network.Instance.GSLink.SendMsg<ProtoMsg<int, int>>(MsgType.C2S_申请烧卡, new ProtoMsg<int, int>(当前使用卡牌.CARDGUID, State.回合数));
                WaitMask.SetActive(true);
            }
            使用卡牌(null);
            return;
        }
        if (battleUI_HandCard.已部署 == null)
        {
            // When mana is short, the mana label pulses red, a tip appears and the card is dropped
            // without a request.
            bool isNoMana = battleUI_HandCard.Card.实际费用 > 本地玩家数据.剩余法力;
            if (isNoMana)
            {
                ManaNum.StartCoroutine(提示MANA变更(Color.red));
                Pop中心提示(LanguageTool.GetTextByKey("法力不足"));
                使用卡牌(null);
                return;
            }
        }
        if (部署教学指示)
        {
            Destroy(部署教学指示);
            Tuto.SetTrigger("部署OK");
            教学点击延迟 = 0.5f;
        }
        申请部署卡牌(当前使用卡牌, 当前部署悬停X, 当前部署悬停Y);
    }

    /// <summary>
    /// A request is sent when the card is already deployed or the column is 0 or more; a new card
    /// with column -1 only clears the selection.
    /// </summary>
    internal void 申请部署卡牌(BattleUI_HandCard 当前使用卡牌, int 全局X, int 全局Y)
    {
        if (部署教学指示 && 全局X >= 0 && 全局Y >= 0)
        {
            Destroy(部署教学指示);
            Tuto.SetTrigger("部署OK");
            教学点击延迟 = 0.5f;
        }
        if (当前使用卡牌.已部署 || 全局X >= 0)
        {
            卡牌使用方案 vect = new 卡牌使用方案(当前使用卡牌.Cardmod.ID
                , 当前使用卡牌.CARDGUID
                , State.回合数
                , 全局X
                , 全局Y
                , 当前使用卡牌.Cardmod.类型 == 卡牌类型.单位
                );
            Network.Instance.GSLink.SendMsg<卡牌使用方案>(MsgType.C2S_使用卡牌, vect);
            WaitMask.SetActive(true);
        }
        使用卡牌(null);
    }

    /// <summary>
    /// Leaving a cell clears the hover and threat display only if it is the cell stored as hovered.
    /// A support card's preview is removed from any cell left. Entering the stored cell again does
    /// nothing.
    /// </summary>
    internal void 切换部署悬停(int x, int y, bool 进入)
    {
        if (!进入)
        {
            if (当前部署悬停X == x && 当前部署悬停Y == y)
            {
                当前部署悬停X = -1;
                当前部署悬停Y = -1;

                清除威胁范围显示();
                if (当前使用卡牌 != null)
                {
                    当前使用卡牌.切换悬停格子状态(false);
                }
            }
            if (当前使用卡牌 != null)
            {
                if (当前使用卡牌.Cardmod.类型 == 卡牌类型.辅助)
                {
                    CellsGird[x, y].取消部署(当前使用卡牌);
                }
            }
            return;
        }
        if (当前部署悬停X == x && 当前部署悬停Y == y)
        {
            return;
        }
        当前部署悬停X = x;
        当前部署悬停Y = y;

        // The hover is recorded even with no selected card, so a card picked up later can drop on
        // it.
        if (当前使用卡牌 == null)
        {
            return;
        }
        当前使用卡牌.切换悬停格子状态(true);
        // A unit card changes how the cell shows its deployed unit; a support card puts a preview
        // of itself on the cell, and either way its threat area is drawn.
        if (当前使用卡牌.Cardmod.类型 == 卡牌类型.单位)
        {
            CellsGird[x, y].切换显示已部署单位();
        }
        else
        {
            CellsGird[x, y].生成部署卡牌UI(当前使用卡牌);
        }
        显示卡牌威胁区域(x, y, 当前使用卡牌.Cardmod, 本机玩家编号);
    }

    internal void 清除威胁范围显示()
    {
        foreach (BattleCell cell in CellsGird)
        {
            cell.清除威胁范围显示();
        }
    }

    /// <summary>
    /// Each cell decides for itself whether it lies in the card's threat area from the origin cell
    /// and owner; a null card draws nothing.
    /// </summary>
    internal void 显示卡牌威胁区域(int X, int Y, dCard cardmod, int 卡牌所属玩家index)
    {
        if (cardmod == null)
        {
            return;
        }
        foreach (BattleCell cell in CellsGird)
        {
            cell.显示威胁范围(X, Y, cardmod, 卡牌所属玩家index);
        }
    }

    /// <summary>
    /// Passing null deselects. The burn zone is shown only with a card selected and the deployment
    /// tutorial gone. The chosen card is raised and every other card lowered. A card already on the
    /// board marks its cell as being redeployed.
    /// </summary>
    internal void 使用卡牌(BattleUI_HandCard battleUI_HandCard)
    {
        烧卡提示.SetBool("In", false);
        BurnZone.SetActive(battleUI_HandCard != null && !部署教学指示);
        拖入燃烧区域 = false;
        当前使用卡牌 = battleUI_HandCard;
        清除威胁范围显示();
        foreach (var item in MyHandCards.Values)
        {
            if (item != battleUI_HandCard)
            {
                item.取消使用();
                continue;
            }
            item.突出卡牌();
        }
        if (当前使用卡牌 != null)
        {
            if (当前使用卡牌.已部署 != null)
            {
                当前使用卡牌.已部署.重部署该格单位中 = true;
            }
        }
        P1Arm.显示卡牌可用区域(当前使用卡牌);
        P2Arm.显示卡牌可用区域(当前使用卡牌);
    }

    /// <summary>
    /// Adds each plan to the opponent's deployment and subtracts its cost; each GUID must be in the
    /// opponent's hand data or the indexer throws.
    /// </summary>
    internal void 发现对方部署(List<卡牌使用方案> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            敌对玩家数据.本轮部署方案.Add(list[i]);
            敌对玩家数据.剩余法力 -= 敌对玩家数据.CardInHand[list[i].卡牌guID].实际费用;
        }
    }

    /// <summary>
    /// Clears selection and effect notes, announces that both sides are done and starts the 对垒开始阶段
    /// phase with a fresh phase timer.
    /// </summary>
    internal void 部署阶段结束()
    {
        使用卡牌(null);
        foreach (Transform cardinfo in 我方触发效果说明区域)
        {
            Destroy(cardinfo.gameObject);
        }
        foreach (Transform cardinfo in 敌方触发效果说明区域)
        {
            Destroy(cardinfo.gameObject);
        }
        云层控制.SetBool("HIDE", true);
        Pop公告(LanguageTool.GetTextByKey( "双方部署结束"));
        State.当前阶段 = 游戏阶段.对垒开始阶段;
        State.阶段经过时间 = 0;
        Timer.gameObject.SetActive(false);
        EndTurnButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The announcement and timer show only at 15.1 seconds or less, so a 20-second notice only
    /// stores the time.
    /// </summary>
    internal void 部署阶段15秒倒计时开始(int time)
    {
        State.部署剩余时间 = time;
        if (State.部署剩余时间 <= 15.1f)
        {
            Pop公告(string.Format(LanguageTool.GetTextByKey("部署时间还剩{0}秒"), time));
        }
        Timer.gameObject.SetActive(State.部署剩余时间 <= 15.1f);
    }

    /// <summary>
    /// A server confirmation, or a replayed record, of a card placement. It subtracts the card's
    /// cost from its owner, copies the plan with the template ID and places the card on its cell.
    /// The card records that cell, and the Ready hint is checked again.
    /// </summary>
    internal void 确认使用卡牌(卡牌使用方案 卡牌使用方案, bool 对手使用 = false)
    {
        BattleUI_HandCard card = 对手使用 ? EmHandCards[卡牌使用方案.卡牌guID] : MyHandCards[卡牌使用方案.卡牌guID];
        dCard Cardmod = card.Cardmod;
        if (对手使用)
        {
            敌对玩家数据.剩余法力 -= card.Card.实际费用;
            敌对玩家数据.本轮部署方案.Add(new 卡牌使用方案(Cardmod.ID, 卡牌使用方案.卡牌guID, 卡牌使用方案.使用回合, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, 卡牌使用方案.单位类型));
        }
        else
        {
            本地玩家数据.剩余法力 -= card.Card.实际费用;
            本地玩家数据.本轮部署方案.Add(new 卡牌使用方案(Cardmod.ID, 卡牌使用方案.卡牌guID, 卡牌使用方案.使用回合, 卡牌使用方案.位置X, 卡牌使用方案.位置Y, 卡牌使用方案.单位类型));
        }
        CellsGird[卡牌使用方案.位置X, 卡牌使用方案.位置Y].生成部署卡牌UI(card);
        card.已部署 = CellsGird[卡牌使用方案.位置X, 卡牌使用方案.位置Y];
        判断是否提示Ready按钮();

    }

    /// <summary>
    /// Reverses 确认使用卡牌: it removes every plan entry for the GUID, refunds the cost and takes the
    /// card off its cell.
    /// </summary>
    internal void 确认取消部署(卡牌使用方案 部署方案, bool 对手使用 = false)
    {
        BattleUI_HandCard card = 对手使用 ? EmHandCards[部署方案.卡牌guID] : MyHandCards[部署方案.卡牌guID];
        card.已部署 = null;
        if (对手使用)
        {
            敌对玩家数据.本轮部署方案.RemoveAll(x => x.卡牌guID == 部署方案.卡牌guID);
            敌对玩家数据.剩余法力 += card.Card.实际费用;
        }
        else
        {
            本地玩家数据.本轮部署方案.RemoveAll(x => x.卡牌guID == 部署方案.卡牌guID);
            本地玩家数据.剩余法力 += card.Card.实际费用;
        }
        CellsGird[部署方案.位置X, 部署方案.位置Y].取消部署(card);
        判断是否提示Ready按钮();
    }

    /// <summary>
    /// Only for the local player in live play. Both hints play when the new amount is above the
    /// stored maximum (4 to 5); only the recovery hint plays when it is not (5 to 5).
    /// </summary>
    internal void 每轮法力回复表现(int pindex, int mana)
    {
        //如果是录像回放
        if (State.录像回放)
        {
            return;
        }
        if (pindex == 本机玩家编号)
        {
            if (本轮最大法力 < mana)
            {
                法力上限增加提示.SetTrigger("IN");
            }
            本轮最大法力 = mana;
            ManaNum.StartCoroutine(提示MANA变更(Color.green));
            法力回复提示.SetTrigger("IN");
        }
    }

    /// <summary>
    /// The label holds scale 2.5 for one frame, then shrinks over 0.2 seconds along Lerp(1, 2.5, t
    /// * 5): 2.5 at t = 0.2, 1.75 at t = 0.1, 1 at t = 0.
    /// </summary>
    IEnumerator 提示MANA变更(Color co)
    {
        ManaNum.transform.localScale = Vector3.one * 2.5f;
        yield return 0;
        float t = 0.2f;
        ManaNum.color = co;
        while (t > 0f)
        {
            t -= Time.deltaTime;
            ManaNum.transform.localScale = Vector3.one * Mathf.Lerp(1, 2.5f, t * 5);
            yield return 0;
        }
        ManaNum.color = UnityEngine.Color.white;
        ManaNum.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Shows "remaining/max" below the maximum, a green remaining value above it, and the plain
    /// number when equal. For example, 3 of 5 shows "3/5", 6 of 5 shows green 6 over 5, and 5 of 5
    /// shows "5" at the larger font size. The opponent label compares against 本轮法力 instead.
    /// </summary>
    private void 更新法力UI(bool 双方更新 = false)
    {
        if (本地玩家数据.剩余法力 < 本轮最大法力)
        {
            ManaNum.text = string.Format("{0}/{1}", 本地玩家数据.剩余法力, 本轮最大法力);
        }
        else if (本地玩家数据.剩余法力 > 本轮最大法力)
        {
            ManaNum.text = string.Format("<color=#00ff00ff>{0}</color>/{1}", 本地玩家数据.剩余法力, 本轮最大法力);
        }
        else
        {
            ManaNum.text = string.Format("{0}", 本地玩家数据.剩余法力);
        }
        ManaNum.fontSize = 本地玩家数据.剩余法力 == 本轮最大法力 ? 110 : 70;
        if (双方更新)
        {
            if (敌对玩家数据.剩余法力 < 敌对玩家数据.本轮法力)
            {
                EnManaNum.text = string.Format("{0}/{1}", 敌对玩家数据.剩余法力, 敌对玩家数据.本轮法力);
            }
            else if (敌对玩家数据.剩余法力 > 敌对玩家数据.本轮法力)
            {
                EnManaNum.text = string.Format("<color=#00ff00ff>{0}</color>/{1}", 敌对玩家数据.剩余法力, 敌对玩家数据.本轮法力);
            }
            else
            {
                EnManaNum.text = string.Format("{0}", 敌对玩家数据.剩余法力);
            }
        }
    }

    internal void 新回合开始(int protoMsg)
    {
        服务器当前回合 = protoMsg;
    }

    /// <summary>
    /// The local index is stored first because both player-data properties depend on it. A negative
    /// draw-order value turns on random drawing.
    /// </summary>
    internal void 初始化玩家信息(玩家状态 pcd, int index)
    {
        本机玩家编号 = index;
        本地玩家数据.名称 = index == 0 ? pcd.p0name : pcd.p1name;
        本地玩家数据.固定抓牌顺序 = index == 0 ? pcd.p0随机抽牌 : pcd.p1随机抽牌;
        本地玩家数据.随机抓牌 = 本地玩家数据.固定抓牌顺序 < 0;
        本地玩家数据.是AI = index == 0 ? pcd.p0是否AI : pcd.p1是否AI;

        敌对玩家数据.名称 = index == 0 ? pcd.p1name : pcd.p0name;
        敌对玩家数据.固定抓牌顺序 = index == 0 ? pcd.p1随机抽牌 : pcd.p0随机抽牌;
        敌对玩家数据.随机抓牌 = 敌对玩家数据.固定抓牌顺序 < 0;
        敌对玩家数据.是AI = index == 0 ? pcd.p1是否AI : pcd.p0是否AI;

        本地玩家数据.头像 = index == 0 ? pcd.p0头像 : pcd.p1头像;
        敌对玩家数据.头像 = index == 0 ? pcd.p1头像 : pcd.p0头像;
        P1Name.text = 本地玩家数据.名称;

        P2Name.text = 敌对玩家数据.名称;
        T_headBean bean = SrcFactory.t_headContainer.GetBean(本地玩家数据.头像);
        playerHead.sprite = CustomResources.GetSpriteByName(bean.CardId + "");
        playerHead.SetNativeSize();
        playerHead.transform.localScale = new Vector3(bean.Size / 100f, bean.Size / 100f, bean.Size / 100f);

        // The opponent portrait falls back to the same library-based pick used in 发现初始部署.
        if (敌对玩家数据.头像 > 0)
        {
            bean = SrcFactory.t_headContainer.GetBean(敌对玩家数据.头像);
            opponentHead.sprite = CustomResources.GetSpriteByName(bean.CardId + "");
            opponentHead.SetNativeSize();
            opponentHead.transform.localScale = new Vector3(bean.Size / 100f, bean.Size / 100f, bean.Size / 100f);
        }
        else if (敌对玩家数据.头像 <= 0)
        {
            //找到战场中的英雄还是辅助，来给于头像，必须保证一个，否则默认辅助的头像
            List<int> heroCards = new List<int>();
            List<int> assCards = new List<int>();
            for (int i = 0; i < 敌对玩家数据.CardInLib.Count; i++)
            {
                dCard card = DBtools.GetCardMod(敌对玩家数据.CardInLib[i]);
                if (card != null)
                {
                    if (card.类型 == 卡牌类型.单位)
                    {
                        heroCards.Add(card.ID);
                    }
                    else if (card.类型 == 卡牌类型.辅助)
                    {
                        assCards.Add(card.ID);
                    }
                }
            }

            System.Random r = new System.Random();
            int cardId = 0;
            if (heroCards.Count > 0)
            {
                cardId = r.Next(heroCards.Count);
            }
            else if (assCards.Count > 0)
            {
                cardId = r.Next(assCards.Count);
            }

            if (敌对玩家数据.CardInLib.Count > 0)
            {
                SetOpponentHead(heroCards.Count > 0 ? heroCards[cardId] : assCards.Count > 0 ? assCards[cardId] : 敌对玩家数据.CardInLib[cardId]);
            }
        }

        本地玩家数据.初始手牌数 = index == 0 ? pcd.p0初始手牌 : pcd.p1初始手牌;
        敌对玩家数据.初始手牌数 = index == 0 ? pcd.p1初始手牌 : pcd.p0初始手牌;
        if (!pcd.p0是否AI && !pcd.p1是否AI)
        {
            m_isPVP = true;
        }

        // Both country values being non-negative shows the flags, ranks and race icons; otherwise
        // the opponent's name is used as a language key.
        if (pcd.p0国家 >= 0 && pcd.p1国家 >= 0)
        {
            int p0country = index == 0 ? pcd.p0国家 : pcd.p1国家;
            int p1country = index == 0 ? pcd.p1国家 : pcd.p0国家;


            // A country value outside the flag table uses flag 0; with 30 flags, 40 becomes 0.
            p0country = p0country < GameMain.Instance.国旗资源表.Length ? p0country : 0;
            p1country = p1country < GameMain.Instance.国旗资源表.Length ? p1country : 0;

            P1国旗.sprite = GameMain.Instance.国旗资源表[p0country];
            P2国旗.sprite = GameMain.Instance.国旗资源表[p1country];

            foreach (GameObject h in PVEHides)
            {
                h.SetActive(true);
            }
            // Both rank labels are cleared when player index 0 has a negative rank.
            if (pcd.p0段位 < 0)
            {
                P1RANK.text = string.Empty;
                P2RANK.text = string.Empty;
            }
            else
            {
                P1RANK.text = (index == 0 ? pcd.p0段位 : pcd.p1段位).ToString();
                P2RANK.text = (index == 0 ? pcd.p1段位 : pcd.p0段位).ToString();
            }

            种族枚举 p0race1 = index == 0 ? pcd.p0种族1 : pcd.p1种族1;
            // Each race slot is hidden when its value is 无 or none; otherwise it gets the icon for
            // that numeric value.
            if (p0race1 != 种族枚举.无 && p0race1 != 种族枚举.none)
            {
                P1种族1.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)p0race1 + "_L");
            }
            else
            {
                P1种族1.gameObject.SetActive(false);
            }
            种族枚举 p0race2 = index == 0 ? pcd.p0种族2 : pcd.p1种族2;
            if (p0race2 != 种族枚举.无 && p0race2 != 种族枚举.none)
            {
                P1种族2.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)p0race2 + "_L");
            }
            else
            {
                P1种族2.gameObject.SetActive(false);
            }

            种族枚举 p1race1 = index == 0 ? pcd.p1种族1 : pcd.p0种族1;
            if (p1race1 != 种族枚举.无 && p1race1 != 种族枚举.none)
            {
                P2种族1.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)p1race1 + "_L");
            }
            else
            {
                P2种族1.gameObject.SetActive(false);
            }
            种族枚举 p1race2 = index == 0 ? pcd.p1种族2 : pcd.p0种族2;
            if (p1race2 != 种族枚举.无 && p1race2 != 种族枚举.none)
            {
                P2种族2.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)p1race2 + "_L");
            }
            else
            {
                P2种族2.gameObject.SetActive(false);
            }
        }
        else
        {
            P2Name.text = LanguageTool.GetTextByKey(敌对玩家数据.名称);
        }

        ArmAnimator[0].SetBool("我方", true);
        ArmAnimator[0].SetBool("撞击中", false);
        P1Arm.初始化(this, index);
        P2Arm.初始化(this, 1 - index);
        EndTurnButton.gameObject.SetActive(false);
        // AddListener appends, so these click handlers are registered once for each call of this
        // method.
        EndTurnButton.onClick.AddListener(ClickEndTrunBu);
        EndTurnButton1.onClick.AddListener(ClickEndTrunBu);
        Timer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Searches the head table for an entry with a matching CardId, falling back to GetBean(2).
    /// Size is a percentage: Size 120 scales the portrait by 1.2.
    /// </summary>
    private void SetOpponentHead(int headID)
    {
        T_headBean bean = null;
        for (int i = 0; i < SrcFactory.t_headContainer.GetList.Count; i++)
        {
            T_headBean item = SrcFactory.t_headContainer.GetList[i];
            if (item != null && item.CardId == headID)
            {
                bean = item;
                break;
            }
        }

        if (bean == null)
        {
            bean = SrcFactory.t_headContainer.GetBean(2); //默认大白鲸头像
        }

        opponentHead.sprite = CustomResources.GetSpriteByName(bean.CardId + "");
        opponentHead.SetNativeSize();
        opponentHead.transform.localScale = new Vector3(bean.Size / 100f, bean.Size / 100f, bean.Size / 100f);
    }

    /// <summary>
    /// Sets up replay mode with player 0 fixed as local and both arms showing their 我方 state.
    /// </summary>
    internal void 初始化录像信息(战斗录像存档 rep)
    {
        本机玩家编号 = 0;
        本地玩家数据.名称 = rep.玩家信息.p0name;
        本地玩家数据.头像 = rep.玩家信息.p0头像;
        本地玩家数据.固定抓牌顺序 = rep.玩家信息.p0随机抽牌;
        本地玩家数据.随机抓牌 = 本地玩家数据.固定抓牌顺序 < 0;
        敌对玩家数据.名称 = rep.玩家信息.p1name;
        敌对玩家数据.固定抓牌顺序 = rep.玩家信息.p1随机抽牌;
        敌对玩家数据.随机抓牌 = 敌对玩家数据.固定抓牌顺序 < 0;
        敌对玩家数据.头像 = rep.玩家信息.p1头像;
        P1Name.text = 本地玩家数据.名称;
        P2Name.text = 敌对玩家数据.名称;
        T_headBean bean = SrcFactory.t_headContainer.GetBean(本地玩家数据.头像);
        playerHead.sprite = CustomResources.GetSpriteByName(bean.CardId + "");
        playerHead.SetNativeSize();
        playerHead.transform.localScale = new Vector3(bean.Size / 100f, bean.Size / 100f, bean.Size / 100f);

        if (敌对玩家数据.头像 > 0)
        {
            bean = SrcFactory.t_headContainer.GetBean(敌对玩家数据.头像);
            opponentHead.sprite = CustomResources.GetSpriteByName(bean.CardId + "");
            opponentHead.SetNativeSize();
            opponentHead.transform.localScale = new Vector3(bean.Size / 100f, bean.Size / 100f, bean.Size / 100f);
        }
        else if (敌对玩家数据.头像 <= 0)
        {
            //找到战场中的英雄还是辅助，来给于头像，必须保证一个，否则默认辅助的头像
            List<int> heroCards = new List<int>();
            List<int> assCards = new List<int>();
            for (int i = 0; i < 敌对玩家数据.CardInLib.Count; i++)
            {
                dCard card = DBtools.GetCardMod(敌对玩家数据.CardInLib[i]);
                if (card != null)
                {
                    if (card.类型 == 卡牌类型.单位)
                    {
                        heroCards.Add(card.ID);
                    }
                    else if (card.类型 == 卡牌类型.辅助)
                    {
                        assCards.Add(card.ID);
                    }
                }
            }

            System.Random r = new System.Random();
            int cardId = 0;
            if (heroCards.Count > 0)
            {
                cardId = r.Next(heroCards.Count);
            }
            else if (assCards.Count > 0)
            {
                cardId = r.Next(assCards.Count);
            }

            if (敌对玩家数据.CardInLib.Count > 0)
            {
                SetOpponentHead(heroCards.Count > 0 ? heroCards[cardId] : assCards.Count > 0 ? assCards[cardId] : 敌对玩家数据.CardInLib[cardId]);
            }
        }

        ArmAnimator[0].SetBool("我方", true);
        ArmAnimator[1].SetBool("我方", true);
        P1Arm.初始化(this, 0);
        P2Arm.初始化(this, 1);
        // Moves the end-turn button and timer to a far-off local position instead of deactivating
        // them.
        EndTurnButton.transform.localPosition = Vector3.one * 999999;
        Timer.transform.localPosition = Vector3.one * 999999;
        SurButton.gameObject.SetActive(false);
        // The replay flag and archive are set before loading round 0, since the board and hand
        // code it calls read 录像回放.
        State.录像回放 = true;
        State.录像存档 = rep;
        发现初始部署(rep.每回合初始状态[0]);
        烧卡提示.gameObject.SetActive(false);
        RepZone.SetActive(true);
        replaytime.gameObject.SetActive(true);
        StartCoroutine(LoadingOver());
        repmana[0].transform.parent.gameObject.SetActive(true);
        repmana[1].transform.parent.gameObject.SetActive(true);
        RepPlay();
    }

    public void Pop公告(string msg)
    {
        StartCoroutine(popBanner(msg));
    }
    /// <summary>
    /// Waits while the tutorial overlay is open, so announcements made during a tutorial appear
    /// after it.
    /// </summary>
    IEnumerator popBanner(string msg)
    {
        while (TutoGo.activeSelf)
        {
            yield return 0;
        }
        SoundSys.播放音效组("回合开始");

        GameObject go = Instantiate(公告prefab);
        go.GetComponent<PopItem>().linktext.text = msg;
        go.transform.SetParent(公告位置.parent);
        go.transform.localPosition = 公告位置.transform.localPosition;
        go.transform.localScale =  公告位置.transform.localScale;
    }

    /// <summary>
    /// The coroutine runs up to its first yield before the 0.6 is added. Two calls in one frame
    /// with no delay pending show the first tip at once and the second 0.6 seconds later.
    /// </summary>
    public void Pop中心提示(string msg)
    {
        StartCoroutine(中心提示(msg));
        提示间隔 += 0.6f;
    }

    IEnumerator 中心提示(string msg)
    {
        if (提示间隔 > 0)
        {
            yield return new WaitForSeconds(提示间隔);
        }
        GameObject go = Instantiate(中心提示prefab);
        // The message is looked up as a language key again, including messages callers already
        // looked up.
        go.GetComponent<Text>().text = LanguageTool.GetTextByKey(msg);
        go.transform.SetParent(中心提示位置.parent);
        go.transform.localPosition = 中心提示位置.transform.localPosition;
        go.transform.localScale = 中心提示位置.transform.localScale;
    }

    /// <summary>
    /// Closes any exchange UI and brings the hand back. It announces the round, plays tutorials,
    /// and then sets the 部署阶段 phase.
    /// </summary>
    internal void 回合开始阶段处理()
    {
        //停止换牌
        if (m_enemyChangeCarding.gameObject.activeSelf)
        {
            m_enemyChangeCarding.gameObject.SetActive(false);
        }
        if (m_ChangeCardPanel.activeSelf)
        {
            m_ChangeCardPanel.SetActive(false);
            HandCardsZone.localPosition = new Vector3(0, 0, 0);
        }

        // With 10 maximum rounds, rounds up to 6 get the plain notice; from round 7 the notice and
        // the lasting label read "last 3", "last 2" and so on.
        if (State.回合数 < State.最大回合数 - 3)
        {
            Pop公告(string.Format(LanguageTool.GetTextByKey("第{0}回合开始"), State.回合数));
            最终回合提示.gameObject.SetActive(false);
        }
        else
        {
            Pop公告(string.Format(LanguageTool.GetTextByKey("最后{0}回合"), State.最大回合数 - State.回合数));
            最终回合提示.text = string.Format(LanguageTool.GetTextByKey("最后{0}回合"), State.最大回合数 - State.回合数);
            最终回合提示.gameObject.SetActive(true);
        }
        EndTurnButton.gameObject.SetActive(true);
        判断是否提示Ready按钮();
        烧卡教学();
        法术教学();
        State.当前阶段 = 游戏阶段.部署阶段;
    }

    /// <summary>
    /// Plays once per account, for challenge counts 0 to 19. It needs at least one card costing
    /// exactly one more than remaining mana and no affordable card. With 3 mana and costs 4 and 5
    /// it plays; any card costing 3 or less blocks it.
    /// </summary>
    private void 烧卡教学()
    {

        if (Player.玩家数据.总挑战次数 > -1 && Player.玩家数据.总挑战次数 < 20)
        {
            if (PlayerPrefs.GetInt(ClientSetting.Account + "TuBurnCard", 0) == 0)
            {
                bool tobur = false;
                foreach (手牌 card in 本地玩家数据.CardInHand.Values)
                {
                    if (card.实际费用 <= 本地玩家数据.剩余法力)
                    {
                        tobur = false;
                        break;
                    }
                    if (card.实际费用 == 本地玩家数据.剩余法力 + 1)
                    {
                        tobur = true;
                    }
                }
                if (tobur)
                {
                    PlayerPrefs.SetInt(ClientSetting.Account + "TuBurnCard", 1);
                    Tuto.Play("TuBurnCard");
                    Tuto.ResetTrigger("Tutoria");
                    教学点击延迟 = 0.5f;
                }
            }
        }
    }

    /// <summary>
    /// Plays once per account, for 20 challenges or fewer, using the first support card found in
    /// the hand.
    /// </summary>
    private void 法术教学()
    {
        if (Player.玩家数据.总挑战次数 > 20)
        {
            return;
        }
        if (PlayerPrefs.GetInt(ClientSetting.Account + "SpellCard", 0) == 0)
        {
            foreach (手牌 card in 本地玩家数据.CardInHand.Values)
            {
                if (card.模板.类型 == 卡牌类型.辅助)
                {
                    法术教学卡.Refresh(card.ID);
                    PlayerPrefs.SetInt(ClientSetting.Account + "SpellCard", 1);
                    Tuto.Play("TuSpellCard");
                    Tuto.ResetTrigger("Tutoria");
                    教学点击延迟 = 0.5f;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the Ready hint when no hand card fits the remaining mana, including when the hand is
    /// empty.
    /// </summary>
    private void 判断是否提示Ready按钮()
    {
        bool isReady = false;
        foreach (var item in 本地玩家数据.CardInHand.Values)
        {
            if (item.实际费用 <= 本地玩家数据.剩余法力)
            {
                isReady = true;
            }
        }
        Ready提示.SetActive(!isReady);
    }

    internal void 拳头相撞动画开始()
    {
        ArmAnimator[0].SetBool("撞击中", true);
        ArmAnimator[1].SetBool("撞击中", true);
    }

    internal void 国王受伤(int pcindex, int 攻击, float delay)
    {
        if (pcindex == 本机玩家编号)
        {
            P1Arm.PopDam(攻击, delay);
        }
        else
        {
            P2Arm.PopDam(攻击, delay);
        }
    }

    /// <summary>
    /// Moves the unit's display from its current cell to (x, y) after the settle delay.
    /// </summary>
    internal void 心灵操控表现(战场单位 ut, int x, int y, float 结算延迟)
    {
        CellsGird[x, y].单位移动表现(CellsGird[ut.X, ut.Y], ut.单位模版, 结算延迟);
    }

    /// <summary>
    /// With a position, the note is placed 60 units below that cell's landing point. Otherwise it
    /// joins the layout of the shared note area. Both kinds receive 我方触发效果说明区域 at set-up.
    /// </summary>
    internal void 我方异能提示(string 说明文本, float 持续时间, Sprite icon, dCard ca = null, Vect mypos = null, List<Vect> pos = null, BattleState.异能提示类型 type = BattleState.异能提示类型.烧卡)
    {
        GameObject go = Instantiate(我方触发效果说明ITEM);
        EventUIItemCtrl eicontrol = go.GetComponent<EventUIItemCtrl>();
        if (mypos != null)
        {
            go.transform.SetParent(我方触发效果说明区域.parent);
            eicontrol.transform.position = CellsGird[mypos.X, mypos.Y].landpoint.transform.position + Vector3.down * 60;
        }
        else
        {
            eicontrol.GetComponent<LayoutElement>().enabled = true;
            go.transform.SetParent(触发效果说明区域);
            eicontrol.transform.localPosition = Vector3.zero;
        }
        go.transform.localScale = Vector3.one;
        eicontrol.初始化(说明文本, 持续时间, true, icon, 我方触发效果说明区域, this, ca, mypos, pos, type);
    }

    /// <summary>
    /// Same as 我方异能提示 for the opponent's side, passing false and 敌方触发效果说明区域 instead.
    /// </summary>
    internal void 敌方异能提示(string 说明文本, float 持续时间, Sprite icon, dCard ca = null, Vect mypos = null, List<Vect> pos = null, BattleState.异能提示类型 type = BattleState.异能提示类型.烧卡)
    {
        GameObject go = Instantiate(敌方触发效果说明ITEM);
        EventUIItemCtrl eicontrol = go.GetComponent<EventUIItemCtrl>();
        if (mypos != null)
        {
            go.transform.SetParent(我方触发效果说明区域.parent);
            eicontrol.transform.position = CellsGird[mypos.X, mypos.Y].landpoint.transform.position + Vector3.down * 60;
        }
        else
        {
            eicontrol.GetComponent<LayoutElement>().enabled = true;
            go.transform.SetParent(触发效果说明区域);
            eicontrol.transform.localPosition = Vector3.zero;
        }
        go.transform.localScale = Vector3.one;
        eicontrol.初始化(说明文本, 持续时间, false, icon, 敌方触发效果说明区域, this, ca, mypos, pos, type);
    }

    /// <summary>
    /// Opening is refused once a card has been burned this round; closing is always allowed and
    /// clears the burn-zone flag.
    /// </summary>
    internal void 提示燃烧卡牌(bool 开启 = true)
    {
        if (开启 && 本地玩家数据.本轮烧卡 != null)
        {
            return;
        }
        拖入燃烧区域 = false;
        燃烧卡牌提示.SetActive(开启);
    }

    /// <summary>
    /// Only reacts while a card is being dragged; after a burn this round it shows the limit tip
    /// instead. Otherwise it shrinks the card body to half size at BurnLoc.
    /// </summary>
    public void Enter燃烧卡牌区域()
    {
        if (当前使用卡牌 == null || 当前使用卡牌.状态 != BattleUI_HandCard.卡牌UI状态.拖动中)
        {
            return;
        }
        if (本地玩家数据.本轮烧卡 != null)
        {
            烧卡限制提示.SetActive(true);
            return;
        }
        拖入燃烧区域 = true;
        烧卡提示.SetBool("In", true);
        当前使用卡牌.烧卡悬停中 = true;
        当前使用卡牌.Body.transform.localScale = Vector3.one * 0.5f;
        当前使用卡牌.Body.transform.position = BurnLoc.position;
    }
    /// <summary>
    /// Always hides the limit tip. While dragging, it clears the burn hover and returns the card
    /// body to its start position with zero scale.
    /// </summary>
    public void Exit燃烧卡牌区域()
    {
        烧卡限制提示.SetActive(false);
        if (当前使用卡牌 == null || 当前使用卡牌.状态 != BattleUI_HandCard.卡牌UI状态.拖动中)
        {
            return;
        }
        烧卡提示.SetBool("In", false);
        拖入燃烧区域 = false;
        当前使用卡牌.烧卡悬停中 = false;
        当前使用卡牌.Body.transform.localScale = Vector3.zero;
        当前使用卡牌.Body.transform.localPosition = 当前使用卡牌.stpos;
    }

    public void Dorp燃烧卡牌区域()
    {
        if (当前使用卡牌 == null)
        {
            return;
        }
    }

    /// <summary>
    /// Burning a card adds one mana, records a copy of it as this round's burned card and removes
    /// it from the hand. Replays pick the player from the flag and skip the hint animation and
    /// Ready check.
    /// </summary>
    internal void 确认烧卡(int GUID,bool 对方烧卡 = false)
    {
        if (State.录像回放)
        {
            playBattleData pbd = 对方烧卡 ? 敌对玩家数据 : 本地玩家数据;
            pbd.剩余法力 += 1;
            pbd.本轮烧卡 = new 手牌(GUID, DBtools.GetCardMod(pbd.CardInHand[GUID].ID), false);
            State.失去卡牌(pbd, GUID, BattleState.失去卡牌表现枚举.正常);
            return;
        }
        本地玩家数据.剩余法力 += 1;
        本地玩家数据.本轮烧卡 = new 手牌(GUID, DBtools.GetCardMod(本地玩家数据.CardInHand[GUID].ID), false);
        State.失去卡牌(本地玩家数据, GUID, BattleState.失去卡牌表现枚举.正常);
        烧卡提示.SetTrigger("OK");
        烧卡提示.SetBool("In", false);
        判断是否提示Ready按钮();
    }

    /// <summary>
    /// The opponent's burn is reset first; when reported, burn.X holds the burned card's GUID, used
    /// in both the hand data and the widget dictionary.
    /// </summary>
    internal void 提示对方烧卡(Vect burn)
    {
        敌对玩家数据.本轮烧卡 = null;
        if (burn == null)
        {
            return;
        }
        敌对玩家数据.本轮烧卡 = 敌对玩家数据.CardInHand[burn.X];
        敌对玩家数据.CardInHand.Remove(burn.X);
        敌对玩家数据.剩余法力 += 1;
        BattleUI_HandCard card = EmHandCards[burn.X];
        card.隐藏卡牌(BattleState.失去卡牌表现枚举.瞬间);
        EmHandCards.Remove(burn.X);
    }

    public void 返回菜单()
    {
        lvObj.SetActive(false);
        GameMain.Instance.ExitBattle();
    }
    /// <summary>
    /// Ignored in replay; otherwise clears the selection, closes settings and sends the surrender
    /// request behind WaitMask.
    /// </summary>
    public void 发起投降()
    {
        if (State.录像回放)
        {
            return;
        }

        使用卡牌(null);
        设置界面.SetActive(false);
        WaitMask.SetActive(true);
        Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_投降, 1);
    }
    /// <summary>
    /// Acts on release only: a value above 0.8 surrenders, and the slider always resets to 0.
    /// </summary>
    public void hoverSurr(bool On)
    {
        if (!On)
        {
            if (SurButton.value > 0.8f)
            {
                发起投降();
            }
            SurButton.value = 0;
        }
    }

    /// <summary>
    /// Negative coordinates select special targets. Both negative means the global effect position,
    /// mirrored for the opponent. Only x negative means an arm's row position, with x = -1 - local
    /// index choosing P1Arm, so -1 for index 0 and -2 for index 1. Only y negative means the fist
    /// of player index x. Otherwise the target is grid cell (x, y).
    /// </summary>
    public IEnumerator 表现对目标特效(int PCindex, GameObject ast, int 触发坐标X, int 触发坐标Y, int 目标x, int 目标y, float 结算延迟)
    {
        if (结算延迟 > 0)
        {
            yield return new WaitForSeconds(结算延迟);
        }
        GameObject go = Instantiate(ast);
        float scx = 1;
        if (目标x < 0 && 目标y < 0)
        {
            scx = PCindex == 本机玩家编号 ? 1 : -1;
            go.GetComponent<EffectToTarget>().记录Target(全局特效位置, CellsGird[触发坐标X, 触发坐标Y].landpoint.transform.parent);
        }
        else if (目标x < 0)
        {
            HAND_UI arm = 目标x == -1 - 本机玩家编号 ? P1Arm : P2Arm;
            go.GetComponent<EffectToTarget>().记录Target(arm.各横列特效位置[目标y], CellsGird[触发坐标X, 触发坐标Y].landpoint.transform.parent);
        }
        else if (目标y < 0)
        {
            HAND_UI arm = 目标x == 本机玩家编号 ? P1Arm : P2Arm;
            scx = 目标x == 本机玩家编号 ? 1 : -1;
            go.GetComponent<EffectToTarget>().记录Target(arm.拳头特效位置, CellsGird[触发坐标X, 触发坐标Y].landpoint.transform.parent);
        }
        else
        {
            go.GetComponent<EffectToTarget>().记录Target(CellsGird[目标x, 目标y].landpoint.transform.parent, CellsGird[触发坐标X, 触发坐标Y].landpoint.transform.parent);
        }
        go.transform.localScale = new Vector3(scx, 1, 1);
    }



    /// <summary>
    /// Saves and applies the volume and mute settings only after Start.
    /// </summary>
    public void audioSwich()
    {
        if (isLoadBattle)
        {
            PlayerPrefs.SetFloat("volume", audioSlider.value);
            PlayerPrefs.SetInt("mute", audioTogle.isOn ? 0 : 1);
            PlayerPrefs.Save();
            AudioListener.volume = audioSlider.value;
            AudioListener.pause = !audioTogle.isOn;
        }
    }

    /// <summary>
    /// Stopping a replay leaves the battle scene.
    /// </summary>
    public void RepStop()
    {
        返回菜单();
    }
    public void RepPause()
    {
        暂停录像 = true;
        RepPlayButton.SetActive(true);
        RepPauseButton.SetActive(false);
    }
    public void RepPlay()
    {
        暂停录像 = false;
        RepPlayButton.SetActive(false);
        RepPauseButton.SetActive(true);
    }

    /// <summary>
    /// Needs a next snapshot. Resetting nextmove lets 录像推移 rescan the records and skip older
    /// rounds, and the snapshot sets the round number.
    /// </summary>
    public void RepNext()
    {
        if (State.录像存档.每回合初始状态.Count <= State.回合数 + 1)
        {
            return;
        }
        nextmove = 0;
        State.回合经过时间 = 0;
        发现初始部署(State.录像存档.每回合初始状态[State.回合数 + 1]);
    }
    /// <summary>
    /// Ignored at round 0; otherwise loads the previous round's snapshot the same way as RepNext.
    /// </summary>
    public void RepBack()
    {
        if (State.回合数 <= 0)
        {
            return;
        }
        nextmove = 0;
        State.回合经过时间 = 0;
        发现初始部署(State.录像存档.每回合初始状态[State.回合数 - 1]);
    }
    /// <summary>
    /// Applies every remaining record of the current round whatever its time. It stops before a
    /// later round's record, or just after a deployment-end or surrender record. In those two cases
    /// it sets the elapsed time to that record's time so normal playback continues from there.
    /// </summary>
    public void RepFast()
    {
        for (int i = nextmove; i < State.录像存档.操作记录表.Count; i++)
        {
            nextmove = i;
            操作记录 om = State.录像存档.操作记录表[i];
            if (om.操作回合 < State.回合数)
            {
                continue;
            }
            else if (om.操作回合 > State.回合数)
            {
                return;
            }
            switch (om.类型)
            {
                case 玩家操作记录类型.使用卡牌:
                    确认使用卡牌(om.方案, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.取消使用卡牌:
                    确认取消部署(om.方案, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.烧卡:
                    确认烧卡(om.方案.卡牌guID, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.部署结束:
                    State.玩家状态[om.操作玩家].结束部署 = true;
                    break;
                case 玩家操作记录类型.部署阶段结束:
                    State.RD = new MersenneTwister(om.操作玩家);
                    部署阶段结束();
                    nextmove++;
                    State.回合经过时间 = om.操作时间;
                    return;
                case 玩家操作记录类型.投降:
                    State.客户端中心提示("玩家投降", State.玩家状态[om.操作玩家].名称);
                    GameMain.IsBattleOver = true;
                    UnityEngine.Debug.Log("玩家操作记录类型.投降  玩家投降");
                    State.当前阶段 = 游戏阶段.战斗结束阶段;
                    nextmove++;
                    State.回合经过时间 = om.操作时间;
                    拳头毁灭动画(om.操作玩家);
                    return;
                case 玩家操作记录类型.换卡:
                    replaySelectCard(om.方案.卡牌guID, om.操作玩家 == 1);
                    break;
                case 玩家操作记录类型.换卡结束:
                    replayChangeCard(om.方案.卡牌guID, om.操作玩家 == 1);
                    break;
            }
        }
        // All records were used, so nextmove is moved to the end of the list.
        nextmove = State.录像存档.操作记录表.Count;
    }
    /// <summary>
    /// Restarts the replay from the round-0 snapshot.
    /// </summary>
    public void RepRest()
    {
        nextmove = 0;
        State.回合经过时间 = 0;
        发现初始部署(State.录像存档.每回合初始状态[0]);
    }
    #region 换牌
    /// <summary>
    /// Opens the exchange panel once in live play, moves the hand zone to x = 5000 and plays its
    /// tutorial once per account. The wait text for the opponent appears in the 换牌阶段 phase once the
    /// panel is closed.
    /// </summary>
    internal void CardChangeBegin()
    {
        if (!m_ChangeCardPanel.activeSelf && !m_isChangeCard && !State.录像回放)
        {
            m_ChangeCardPanel.SetActive(true);
            HandCardsZone.localPosition = new Vector3(5000, 0,0);
            if (PlayerPrefs.GetInt(ClientSetting.Account + "TutoChangeCard", 0) == 0)
            {
                Tuto.ResetTrigger("Tutoria");
                Tuto.Play("TutoChangeCard1");
                PlayerPrefs.SetInt(ClientSetting.Account + "TutoChangeCard", 1);
            }
        }
        if (!m_enemyChangeCarding.gameObject.activeSelf && State.当前阶段 == 游戏阶段.换牌阶段 && !State.录像回放 && !m_ChangeCardPanel.activeSelf)
        {
            m_enemyChangeCarding.gameObject.SetActive(true);
        }
    }

    #endregion

    #region 等级头像升级相关
    /// <summary>
    /// The message body is a single serialized int holding the experience gained.
    /// </summary>
    void OnChangeHead(MemoryStream ms)
    {
        int exp = Serializer.Deserialize<int>(ms);
        StartCoroutine(ShowExp(exp));
    }

    /// <summary>
    /// Hides the strength popup and unregisters itself, so the handler added in ShowExp does not
    /// pile up.
    /// </summary>
    public void OnHideStrength()
    {
        strengthTween.gameObject.SetActive(false);
        strengthTween.enabled = false;
        EventDelegate.Remove(strengthTween.onFinished, OnHideStrength);
    }

    /// <summary>
    /// Waits 1.3 seconds when the win screen is not yet shown, otherwise 1 second. Below the first
    /// table level, entry 0 is used; at or above the last, level and experience are clamped to the
    /// last entry. Otherwise the entry for the current level is found, allowing at most one
    /// level-up per call.
    /// </summary>
    public IEnumerator ShowExp(int exp)
    {
        if (!获胜画面.activeSelf)
        {
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(1f);
        int maxExp = 0;
        int strength = 0;
        bool isUpgrade = false;
        Player.玩家数据.经验 += exp;
        if (Player.玩家数据.等级 < SrcFactory.t_expContainer.GetList[0].Lv)
        {
            if (Player.玩家数据.经验 >= SrcFactory.t_expContainer.GetList[0].Exp)
            {
                Player.玩家数据.等级 += 1;
                isUpgrade = true;
                Player.玩家数据.经验 -= SrcFactory.t_expContainer.GetList[0].Exp;
                if (Player.玩家数据.经验 < 0)
                {
                    Player.玩家数据.经验 = 0;
                }
                Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UIChangePlayerLv, Player.玩家数据.等级);
            }
            strength = SrcFactory.t_expContainer.GetList[0].Spirit;
            maxExp = SrcFactory.t_expContainer.GetList[0].Exp;
        }
        else if (Player.玩家数据.等级 >= SrcFactory.t_expContainer.GetList[SrcFactory.t_expContainer.GetList.Count - 1].Lv)
        {
            Player.玩家数据.等级 = SrcFactory.t_expContainer.GetList[SrcFactory.t_expContainer.GetList.Count - 1].Lv;
            Player.玩家数据.经验 = SrcFactory.t_expContainer.GetList[SrcFactory.t_expContainer.GetList.Count - 1].Exp;
            maxExp = Player.玩家数据.经验;
            strength = SrcFactory.t_expContainer.GetList[SrcFactory.t_expContainer.GetList.Count - 1].Spirit;
        }
        else
        {
            for (int i = 0; i < SrcFactory.t_expContainer.GetList.Count; i++)
            {
                if (Player.玩家数据.等级 == SrcFactory.t_expContainer.GetList[i].Lv)
                {
                    // Level-up example: at an entry needing 100, holding 80 and gaining 50 gives
                    // 130, so the level rises and 30 is kept; the bar's maximum becomes the next
                    // entry's requirement.
                    if (Player.玩家数据.经验 >= SrcFactory.t_expContainer.GetList[i].Exp)
                    {
                        Player.玩家数据.等级 += 1;
                        isUpgrade = true;
                        Player.玩家数据.经验 -= SrcFactory.t_expContainer.GetList[i].Exp;
                        if (Player.玩家数据.经验 < 0)
                        {
                            Player.玩家数据.经验 = 0;
                        }
                        maxExp = SrcFactory.t_expContainer.GetList[i + 1].Exp;
                        strength = SrcFactory.t_expContainer.GetList[i].Spirit;
                        Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UIChangePlayerLv, Player.玩家数据.等级);
                        break;
                    }
                    else
                    {
                        maxExp = SrcFactory.t_expContainer.GetList[i].Exp;
                        strength = SrcFactory.t_expContainer.GetList[i].Spirit;
                        Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UIChangePlayerLv, Player.玩家数据.等级);
                    }
                }
            }
        }
        strengthText.text = "+" + strength.ToString();
        strengthTween.gameObject.SetActive(true);
        strengthTween.enabled = true;
        strengthTween.PlayForward();
        EventDelegate.Add(strengthTween.onFinished, OnHideStrength);
        WarMap.Instance.刷新金币();
        lvText.text = "LV " + Player.玩家数据.等级.ToString();
        if (isUpgrade)
        {
            effectText.text = "LV " + Player.玩家数据.等级.ToString();
            effectText.gameObject.SetActive(true);
            effectTween.enabled = true;
            effectTween.PlayForward();
            effectAlpha.enabled = true;
            effectAlpha.PlayForward();
            EventDelegate.Add(effectTween.onFinished, OnEffectText);
        }
        sliderText.text = Player.玩家数据.经验.ToString() + "/" + maxExp;
        // The bar starts at the new experience minus the gain, but not below 0, and moves one
        // point every 0.05 seconds; a gain of 50 takes 2.5 seconds.
        int slider = Player.玩家数据.经验 - exp;
        if (slider <= 0)
        {
            slider = 0;
        }
        for (int i = 0; i < exp; i++)
        {
            slider += 1;
            lvSlider.value = (float)slider / maxExp;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Hides the level-up text once its scale tween ends and unregisters itself from that tween.
    /// </summary>
    public void OnEffectText()
    {
        effectTween.gameObject.SetActive(false);
        effectTween.enabled = false;
        effectAlpha.enabled = false;
        EventDelegate.Remove(effectTween.onFinished, OnEffectText);
    }
    #endregion
}
