/*
 * Drives the vault tournament screen. Start registers four server message handlers. The open-time
 * reply is passed to the 金库活动 tile, whose StartTime and EndTime then drive the per-frame countdown
 * in Update. Clicking match checks deck size, deck power and the daily win and loss caps before
 * sending a request, and the reply moves a small state machine that the match-timer coroutine
 * watches. Battle results update the daily counts and the bonus panel, while a perfect-run card is
 * held in fields until that panel closes. 按钮状态 is the one place that enables or greys the match
 * button and its counters.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.IO;


// 金库活动 
public class SceneTournament : MonoBehaviour
{
    #region 成员

    public Canvas canvas;                                      // 比赛场景canvas
    public Image imageTournamentList;                          // 赛事界面
    public Image imageTournament;                              // 金库界面
    public Image imageRule;                                    // 规则界面
    public Canvas canvasTournamentBonus;                       // 赛事奖励
    public Button buttonMatch;                                // 开始比赛
    public Material bwMaterial;
    public Image imageBG;

    public Text textCountdown;                                 // 赛事倒计时
    public Text textName;                                      // 赛事名称
    public Text textWin;                                       // 赛事胜利
    public Text textLose;                                      // 赛事失败
    public Text textRule;                                      // 赛事规则
    public Tournament 金库活动;                               // 金库
    public GameObject gobonus;
    public Image AwardIcon;
    public Text titleText;
    public Text InfoText;
    public Text AwardNum;
    /// <summary>
    /// Set when the perfect-run message arrives and cleared by ShowCard, so the card shows once,
    /// after the battle bonus panel is closed.
    /// </summary>
    private bool _获得金库全胜;
    private int _GetCardID;

    public GameObject goMatch;
    public Text textPVP;
    public Text textPVP2;
    public Text textPVPButton;

    /// <summary>
    /// Deadline for the match countdown: the reply time plus 金库匹配时间上限 seconds.
    /// </summary>
    private DateTime dtMatchTime;
    //======== 排行榜滚动视图 ========
    public GameObject RankFace;        //滚动框

    public Transform RankContent;//容器
    //======== 我的名次与姓名 ========
    public Text MyNameText;

    public Text MyRankText;

    public GameObject PrefabRankItem;
    //
    List<RankTourItem> RankList = new List<RankTourItem>();
    public List<Text> listText = new List<Text>();

    static SceneTournament _instance;
    public static SceneTournament Instance { get { return _instance ?? (_instance = new SceneTournament()); } }


    /// <summary>
    /// Only 匹配中 keeps UpdateMatchTime looping; the match reply handler moves the state to 匹配中,
    /// 未找到对手, 等待对方就绪 or 等待选牌.
    /// </summary>
    enum Tournament_Match_State
    {
        等待选牌,
        匹配中,
        未找到对手,
        等待对方就绪,
        等待对方超时,
        切换服务器,
        系统错误,
    }

    Tournament_Match_State state = Tournament_Match_State.匹配中;

    /// <summary>
    /// While true, Update does nothing; it is set when a refresh query is sent and cleared by the
    /// open-time reply or after 5 seconds.
    /// </summary>
    bool isSync = false;
    DateTime dtSyncTime;

    /// <summary>
    /// Stamped by every 金库状态刷新 call; Update's hidden-panel branch refreshes only while this is
    /// under 30 seconds old.
    /// </summary>
    private DateTime _refreshTime;
    string _未开放倒计时;
    string _开放中倒计时;
    TimeSpan ts;
    List<BattleDeck> Decks = new List<BattleDeck>();

    public GameObject GetCardPrefab;

    #endregion

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        canvas.gameObject.SetActive(false);
        imageTournamentList.gameObject.SetActive(false);
        imageTournament.gameObject.SetActive(false);
        // Each handler reads its reply from a protobuf stream.
        Network.注册消息(FistNet.MsgType.S2C_金库战斗结果, 消息处理_金库战斗结果);
        Network.注册消息(FistNet.MsgType.S2C_金库开放时间, 消息处理_金库开放时间);
        Network.注册消息(FistNet.MsgType.S2C_匹配金库结果, 消息处理_金库匹配结果);
        Network.注册消息(FistNet.MsgType.S2C_金库全胜奖励, 消息处理_获得金库全胜奖励);
        _开放中倒计时 = LanguageTool.GetTextByKey("活动结束倒计时");
        _未开放倒计时 = LanguageTool.GetTextByKey("活动开放倒计时");
    }

    // Update is called once per frame
    void Update()
    {
        // A refresh query is in flight, so all work is skipped until the reply clears the flag or
        // 5 seconds pass; this keeps the query from being re-sent every frame.
        if (isSync)
        {
            if ((DateTime.Now - dtSyncTime).TotalSeconds > 5)
            {
                isSync = false;
            }
            return;
        }
        if (imageTournament.isActiveAndEnabled )
        {
                // While open, counts down to EndTime and keeps the button enabled until a daily cap
                // is reached; ts.Hours drops whole days, so 1 h 5 m 9 s left shows as the prefix plus 01:05:09.
                if (金库活动.GetState() == Tournament.赛事状态.开放中)
                {
                    ts = 金库活动.EndTime - DateTime.Now;
                    textCountdown.text = String.Format(_开放中倒计时 + "{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                    if (Player.玩家数据.本日金库失败数 < GameDatas.clientGameData.金库失败次数每日上限 &&
                        Player.玩家数据.本日金库获胜次数 < GameDatas.clientGameData.金库胜利次数上限)
                        按钮状态(true);
                }
                else 金库状态刷新();

        }
        else
        {
            // With the vault panel hidden, refreshing goes on only while the last refresh is under
            // 30 seconds old, and each refresh resets that time.
            if ((DateTime.Now - _refreshTime).TotalSeconds > 30)
            {
                return;
            }
            金库状态刷新();
        }

    }

    public void 金库状态刷新()
    {
        _refreshTime = DateTime.Now;
        // GetState also reports 未到开放时间 after EndTime, so a start time already in the past means
        // the window is over and new times are needed.
        if (金库活动.GetState() == Tournament.赛事状态.未到开放时间)
        {
            ts = 金库活动.StartTime - DateTime.Now;
            // The Minutes part turns negative only once StartTime is at least a minute in the
            // past; the server is then queried again and isSync pauses Update until the reply.
            if (ts.Minutes < 0)//开放结束 刷新
            {
                isSync = true;
                dtSyncTime = DateTime.Now;
                Network.Instance.GSLink.SendMsg<Int32>(FistNet.MsgType.C2S_查询金库开放时间, 0);
            }
            else
                textCountdown.text = String.Format(_未开放倒计时 + "{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
            // Outside the window the button is greyed, whichever branch ran.
            按钮状态(false);
        }

    }

    #region 排行榜
    /// <summary>
    /// Reuses a pool of rows: a row is created for each missing entry, rows are filled in order
    /// with rank i+1, and leftovers are hidden. For 3 records and a pool of 5, rows 0-2 are
    /// refreshed and rows 3-4 are hidden.
    /// </summary>
    public void 显示金库排行榜(List<排行榜单位> record)
    {
        for (int i = 0; i < record.Count; i++)
        {
            if (RankList.Count < record.Count)
            {
                GameObject go = Instantiate(PrefabRankItem);
                // SetParent keeps world scale, so the local scale is reset afterwards.
                go.transform.SetParent(RankContent);
                go.transform.localScale = Vector2.one;
                RankTourItem item = go.GetComponent<RankTourItem>();
                RankList.Add(item);
            }

            RankList[i].Refresh(record[i].名称, record[i].分数, i + 1);
            RankList[i].gameObject.SetActive(true);
        }

        for (int i = record.Count; i < RankList.Count; i++)
        {
            RankList[i].gameObject.SetActive(false);
        }
    }

    #endregion

    // 显示比赛列表
    public void ShowTournamentList()
    {
        isSync = false;
        imageRule.gameObject.SetActive(false);
        imageTournament.gameObject.SetActive(false);
        imageTournamentList.gameObject.SetActive(false);
        canvas.gameObject.SetActive(true);
        // 获取金库开放时间
        dtSyncTime = DateTime.Now;
        Network.Instance.GSLink.SendMsg<Int32>(FistNet.MsgType.C2S_查询金库开放时间, 0);
        MessageTipControl.Instance.BeginLoading();

    }
    /// <summary>
    /// Static so the chosen type outlives this object; ShowRule builds its text key from it.
    /// </summary>
    public static 赛事类型 当前赛事 = 赛事类型.眠龙飞舞;
    //展示金库
    public void ShowTournament(赛事类型 类型)
    {
        当前赛事 = 类型;
        imageRule.gameObject.SetActive(false);
        imageTournamentList.gameObject.SetActive(false);
        // 远征星海 is handled by PveTournament and never opens the vault panel.
        if (类型== 赛事类型.远征星海)
        {
            PveTournament.Instance.GetAward();
            return;
        }
        textName.text = LanguageTool.GetTextByKey(当前赛事.ToString());
        textCountdown.text = string.Empty;
        switch (金库活动.GetState()) // 赛事状态
        {
            case Tournament.赛事状态.未到开放时间:// 赛事未开放
                {

                }
                break;
            case Tournament.赛事状态.开放中:// 赛事开放
                {

                    textCountdown.text = string.Empty;
                }
                break;
            case Tournament.赛事状态.未开放:// 尚未开放
                {
                    textCountdown.text = LanguageTool.GetTextByKey("尚未开放");
                }
                break;
            case Tournament.赛事状态.开放时间已结束:// 赛事结束
                {

                }
                break;
        }
        // The button is set three times and the last call that applies wins: first the open state,
        // then the unlock check in RefreshDeck, then the daily loss cap. Update re-applies the
        // open state each frame while the panel is shown and no daily cap is reached.
        按钮状态(金库活动.GetState() == Tournament.赛事状态.开放中);
        RefreshDeck();
        if (GameDatas.clientGameData.金库失败次数每日上限 <= Player.玩家数据.本日金库失败数)
        {
            按钮状态(false);
        }
        imageTournament.gameObject.SetActive(true);
        canvas.gameObject.SetActive(true);
    }

    #region 刷新玩家数据

    /// <summary>
    /// Restores the deck index saved per account by StartTournamentOnClick; an out-of-range index,
    /// such as 5 with three decks, falls back to 0, so at least one deck must exist.
    /// </summary>
    public void RefreshDeck()
    {
        Player.当前套牌编号 = PlayerPrefs.GetInt(ClientSetting.Account + "DeckIndex");
        if (Player.当前套牌编号 >= Player.玩家数据.套牌列表.Count || Player.当前套牌编号 < 0) Player.当前套牌编号 = 0;
        var deck = Player.玩家数据.套牌列表[Player.当前套牌编号];

        // Greys the button when unlock condition 2 does not hold; otherwise the caller's earlier
        // setting stays.
        if (!Player.判断是否满足解锁条件(2)) 按钮状态(false);
    }

    #endregion

    #region 显示与隐藏

    // 隐藏比赛
    public void HideTournament()
    {
        imageTournamentList.gameObject.SetActive(true);
        imageTournament.gameObject.SetActive(false);
    }

    // 隐藏比赛列表
    public void HideTournamentList()
    {
        canvas.gameObject.SetActive(false);
        canvasTournamentBonus.gameObject.SetActive(false);
    }

    // 显示周赛排行榜
    public void ShowRankList()
    {
    }

    // 显示规则
    public void ShowRule()
    {
        // The rule text key is the event name followed by 规则.
        textRule.text = LanguageTool.GetTextByKey(当前赛事.ToString() + "规则");
        imageTournamentList.gameObject.SetActive(false);
        imageRule.gameObject.SetActive(true);
        imageTournament.gameObject.SetActive(false);
    }

    // 隐藏规则
    public void HideRule()
    {
        imageTournamentList.gameObject.SetActive(false);
        imageRule.gameObject.SetActive(false);
        imageTournament.gameObject.SetActive(true);
    }

    #endregion

    #region 消息处理

    /// <summary>
    /// Reply to C2S_查询金库开放时间: it clears isSync so Update resumes, ends the loading spinner and
    /// hands the window to the tile.
    /// </summary>
    public void 消息处理_金库开放时间(MemoryStream ms)
    {
        isSync = false;
        MessageTipControl.Instance.EndLoading();
        var info = ProtoBuf.Serializer.Deserialize<消息_PVP开放时间>(ms);
        // When the reply is not for a window that is open now, 重算下次开放时间 runs before the times are
        // applied.
        if (!info.为PVP开启时间)
        {
            info.重算下次开放时间();
        }
        // Refresh converts the UTC start to local time and derives EndTime from the duration in
        // minutes.
        金库活动.Refresh(info.最近开放UTC时间, info.开放持续分钟, info.为PVP开启时间);

        // If the vault panel is not already showing, the list panel and this object are made
        // visible.
        if (!imageTournament.isActiveAndEnabled)   //活动未打开的情况下
        {
            imageTournamentList.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }

    }


    /// <summary>
    /// May arrive while the battle bonus panel is up; the card is granted now but displayed only
    /// when HideBonus calls 判断是否金库全胜.
    /// </summary>
    public void 消息处理_获得金库全胜奖励(MemoryStream ms)
    {
        _获得金库全胜 = true;
        Player.玩家数据.金库全胜次数++;
        Int32 CardID = ProtoBuf.Serializer.Deserialize<Int32>(ms);
        Player.获得卡牌(CardID,1);
        _GetCardID = CardID;

    }
    public void 判断是否金库全胜()
    {
        if (_获得金库全胜)
        {
            ShowCard();
        }
    }
    // PvP匹配结果发回客户端
    public void 消息处理_金库匹配结果(MemoryStream ms)
    {
        MessageTipControl.Instance.EndLoading();
        匹配金库结果 r = ProtoBuf.Serializer.Deserialize<匹配金库结果>(ms);
        switch (r)
        {
            case 匹配金库结果.成功:
                {
                    textPVP.text = LanguageTool.GetTextByKey("进入赛场");
                    textPVP2.text = string.Empty;
                    // 赛前场景_战斗页面设置为金库
                    GameMain.战斗前页面 = 战斗前页面类型.金库;
                    state = Tournament_Match_State.等待对方就绪;
                    HideTournamentList();
                    goMatch.SetActive(false);
                    break;
                }
            case 匹配金库结果.超时:// 匹配超时
                {
                    state = Tournament_Match_State.未找到对手;
                    textPVP.text = LanguageTool.GetTextByKey("未找到对手");
                    textPVP2.text = string.Empty;
                    break;
                }
            case 匹配金库结果.胜利次数到上限:
                {
                    state = Tournament_Match_State.等待选牌;
                    textPVP.text = LanguageTool.GetTextByKey("已被淘汰");
                    textPVP2.text = string.Empty;
                    // Win cap reached: the button is greyed directly, not through 按钮状态, so the
                    // counters keep their values.
                    buttonMatch.interactable = false;
                    buttonMatch.image.material = bwMaterial;
                    break;
                }
            case 匹配金库结果.成功进入匹配:
                {
                    state = Tournament_Match_State.匹配中;
                    textPVP.text = LanguageTool.GetTextByKey("搜索对手...");
                    // With a 30-second limit, for example, the deadline is now plus 30 s and the
                    // coroutine shows 30, 29 and so on.
                    dtMatchTime = DateTime.Now.AddSeconds(GameDatas.clientGameData.金库匹配时间上限);
                    goMatch.SetActive(true);
                    // Started by name; it ends by itself once state leaves 匹配中 or the deadline
                    // passes.
                    StartCoroutine("UpdateMatchTime");
                    break;
                }
            case 匹配金库结果.匹配取消:
                {
                    Debug.Log("匹配金库结果_" + r);
                    break;
                }
            default:
                {
                    // Any other result is shown by its enum name in a message box.
                    MessageBox.ShowMessage("提示", "匹配金库结果_" + r);
                    break;
                }

        }
    }

    bool _金库是否获胜;

    public static Boolean _是否在金库页面 = false;
    // 金库结算
    public void 消息处理_金库战斗结果(MemoryStream ms)
    {
        GameMain.IsBattleOver = true;
        Debug.Log("消息处理_金库战斗结果  " + GameMain.IsBattleOver);
        _金库是否获胜 = ProtoBuf.Serializer.Deserialize<Boolean>(ms);
        
        titleText.text = LanguageTool.GetTextByKey("战斗结果");
        if (_金库是否获胜)
        {
            Player.RefreshCardsWinRecord();
            Player.玩家数据.本日金库获胜次数++;
            Player.增加金币(GameDatas.clientGameData.金库胜利奖励金币数量);
            textWin.text = (Player.玩家数据.本日金库获胜次数).ToString();
            var str = Player.显示金币加成文本(GameDatas.clientGameData.金库胜利奖励金币数量);
            AwardNum.text = str;
            InfoText.text = LanguageTool.GetTextByKey("恭喜您获得了以下奖励");
            AwardNum.gameObject.SetActive(true);
        }
        else
        {
            _金库是否获胜 = false;
            Player.玩家数据.本日金库失败数++;
            AwardNum.gameObject.SetActive(false);
            // With a daily cap of 3 and the loss count now 2, a is 1 and the formatted 金库失败 text
            // shows 1; at 3 losses a is 0 and the button is greyed.
            var a = GameDatas.clientGameData.金库失败次数每日上限 - Player.玩家数据.本日金库失败数;
            if (a > 0)
            {
                InfoText.text =
                UITool.添加换行符(String.Format(LanguageTool.GetTextByKey("金库失败"),a));
            }
            else
            {
                InfoText.text = UITool.添加换行符(LanguageTool.GetTextByKey("金库失败完毕"));
                buttonMatch.interactable = false;
                buttonMatch.image.material = bwMaterial;
            }
            // Shows the losses left, not the losses taken, the same as 按钮状态.
            textLose.text = a.ToString();


        }
        gobonus.SetActive(true);


    }

    /// <summary>
    /// Builds the card popup under the bonus canvas and hides both the main game canvas and this
    /// screen's canvas; clearing the flag at the end keeps it from showing twice.
    /// </summary>
    public void ShowCard()
    {
        // A zero id is replaced by the fixed id 1024 before the lookup.
        if(_GetCardID==0)
        {
            _GetCardID = 1024;
        }
        canvasTournamentBonus.gameObject.SetActive(true);
        var Card = Instantiate(GetCardPrefab);
        GameMain.Instance.GameMainCanvasObj.SetActive(false);
        Card.transform.SetParent(canvasTournamentBonus.transform);
        Card.transform.localScale = Vector3.one;
        Card.transform.localPosition = Vector3.zero;
        GetCard gc = Card.GetComponent<GetCard>();
        canvas.gameObject.SetActive(false);
        dCard tempCard;
        tempCard = DBtools.GetCardMod(_GetCardID);
        gc.初始化(CustomResources.GetSpriteByName("Shop/3"), tempCard, true, 0);
        _获得金库全胜 = false;
    }
    public void ShowDeckList()
    {
        GameMain.Instance.ShowDeckList(DeckSelectTram);
    }
    public Transform DeckSelectTram;
    #endregion

    /// <summary>
    /// The chosen deck index is saved first, so RefreshDeck restores it next time even if a check
    /// below fails.
    /// </summary>
    public void StartTournamentOnClick()
    {
        //按下匹配钮之前先存当前套牌
        PlayerPrefs.SetInt(ClientSetting.Account + "DeckIndex", Player.当前套牌编号);
        // Checks run in order and stop at the first failure: at least 30 cards, deck power at
        // least 金库要求战力, daily wins under their cap, daily losses under theirs.
        if (Player.玩家数据.套牌列表[Player.当前套牌编号].Deck.Count  < 30)
        {
            MessageBox.ShowMessage("提示", "卡牌不足无法挑战");
            return;
        }
        if (Player.玩家数据.套牌列表[Player.当前套牌编号].战斗力 < GameDatas.clientGameData.金库要求战力)
        {
            MessageBox.ShowMessage("提示", String.Format(LanguageTool.GetTextByKey("金库战力限制"), GameDatas.clientGameData.金库要求战力));
            return;
        }


        if (Player.玩家数据.本日金库获胜次数 >= GameDatas.clientGameData.金库胜利次数上限)
        {
            MessageBox.ShowMessage("提示", "今日金库中你已登顶，无法参与比赛");
            return;
        }
        if (Player.玩家数据.本日金库失败数 >= GameDatas.clientGameData.金库失败次数每日上限)
        {
            MessageBox.ShowMessage("提示", "今日可失败次数已用完");
            return;
        }
        // Sends the deck index; loading stays up until 消息处理_金库匹配结果 ends it.
        Network.Instance.GSLink.SendMsg<Int32>(FistNet.MsgType.C2S_金库匹配对手, Player.当前套牌编号);
        MessageTipControl.Instance.BeginLoading();
    }

    /// <summary>
    /// Ticks once per second while state is 匹配中 and shows the remaining seconds in colour; at zero
    /// or below it shows the timeout text and ends.
    /// </summary>
    IEnumerator UpdateMatchTime()
    {
        while (state == Tournament_Match_State.匹配中)
        {
            //显示匹配计时
            int s = (int)(dtMatchTime - DateTime.Now).TotalSeconds;
            if (s > 0)
            {
                textPVP2.text = String.Format(LanguageTool.GetTextByKey("匹配预计时间"), "<color=#fff45c>" + s + "</color>");
               
            }
            else
            {
                textPVP2.text = LanguageTool.GetTextByKey("匹配对手超时");
                break;
            }
            yield return new WaitForSeconds(1.0f);
        }
    }


    // 放弃匹配
    public void 放弃匹配_OnClick()
    {
        // The cancel is sent only while searching. State is left unchanged here, so the timer runs
        // until a server reply changes state or the deadline passes.
        if (state == Tournament_Match_State.匹配中)
        {
            Network.Instance.GSLink.SendMsg<Int32>(FistNet.MsgType.C2S_放弃金库匹配, 0);
        }
        goMatch.SetActive(false);
    }



    #region 排行榜数据

    /// <summary>
    /// Closing the battle bonus panel returns to the vault panel, then shows any pending
    /// perfect-run card.
    /// </summary>
    public void HideBonus()
    {
        gobonus.SetActive(false);
        imageTournament.gameObject.SetActive(true);
        判断是否金库全胜();     
    }

    public void 金库结算()
    {
        canvas.gameObject.SetActive(true);
    }

    #endregion
    public void 隐藏赛事界面() {
        if (canvas.gameObject.activeInHierarchy)  {
            canvas.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enabling clears the grey material and shows today's wins and the losses left; disabling
    /// greys the button and shows a white dash in both.
    /// </summary>
    public void 按钮状态(bool b) {
        buttonMatch.image.material = b ? null : bwMaterial;
        buttonMatch.interactable = b;

        textWin.text = b ? Player.玩家数据.本日金库获胜次数.ToString() : "<color=#ffffff>-</color>";
        // With a cap of 3 and one loss today, for example, this shows 2.
        textLose.text = b ? (GameDatas.clientGameData.金库失败次数每日上限 - Player.玩家数据.本日金库失败数).ToString() : "<color=#ffffff>-</color>";
    }
}
