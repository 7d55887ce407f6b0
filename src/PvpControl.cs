/*
 * Drives the PvP screen. Awake stores the instance and registers the network handlers, and
 * OnEnable then asks for the rank reward package and both open times and repaints both panels from
 * cached data. Each handler updates fields and text when its reply arrives. selectPVPType sets
 * 当前窗口, which later decides the match request, deck colouring, limit messages and the pre-battle
 * page. A match click checks the deck locally and sends C2S_匹配对手, and the reply moves pvp_state,
 * which the UpdateMatchTime coroutine polls. Update counts both open-time values down every frame
 * and asks for them again every three minutes.
 */
using FistNet;
using ProtoBuf;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PvpControl : MonoBehaviour
{
    public GameObject GoPvp;

    public Text TextPvp;
    public Text TextPlayerName;
    public Text TextPlayerName1;
    public Text 娱乐赛获胜;
    public Text 累计获胜;
    public Text 历史最佳;
    public Text TextPlayerRankStar;
    public Text TextPlayerRank;
    public Image 段位图标;

    public Text 娱乐赛_比赛倒计时;
    public Text 娱乐赛_倒计时标题;
    public Text 积分赛_比赛倒计时;
    public Text 积分赛_倒计时标题;

    public Button matching;
    public Image matchingImage;
    public Material disColor;
    public GameObject GoMatch;
    public Text TextPvp2;
    public Text TextRankScore;
    public Image ImageRankScoreProgress;
    /// <summary>
    /// Result panel whose name text, score text and progress bar are filled here alongside this
    /// screen's own, so both always show the same values.
    /// </summary>
    public PvpResult PvpResult;
    public Text NoticeText;

    // 上次匹配的时间
    private DateTime _dtMatchTime;
    // 榜单的预制体
    public GameObject PrefabRaceRank;
    /// <summary>
    /// Parent of the pooled deck views; SelectDeck finds its views by querying this object's
    /// children.
    /// </summary>
    public VerticalLayoutGroup GroupDeckContent;
    public GameObject PrefabPvpDeck;
    /// <summary>
    /// Pool of deck views that RefreshPvpInfo only grows; views beyond the current deck count are
    /// hidden rather than destroyed.
    /// </summary>
    private List<PvpDeck> DeckList = new List<PvpDeck>(); // 套牌实例的列表
    private bool 是否得到奖励消息;

    [HideInInspector]
    public bool 是否退出了战斗;

    [HideInInspector]
    public bool isWin = true;
    

    /// <summary>
    /// Set only when a match request is actually sent; its default is DateTime.MinValue, so the
    /// first click always passes the two-second check.
    /// </summary>
    private DateTime dtLastMatchTime;		// 上次开始匹配的时间
    public static int 上次结束的战斗类型;					// 这里使用的是PVP_RESULT

    //选择背景变化
    private bool isLoadGuide = true;
    //去背板选牌时修改ui图片和按钮图片
    public Sprite BtnUp;
    public Sprite BtnDown;

    //积分赛开放时间
    private DateTime 查询积分赛开放时间间隔;
    /// <summary>
    /// Next times at which Update asks for the open times again; both start at DateTime.MinValue,
    /// so the first frame sends both queries.
    /// </summary>
    private DateTime 查询娱乐赛开放时间间隔;

    private static PvpControl _instance = null;

    public GameObject GoInfo;
    public GameObject GoHelp;
    public Text TextInfo;

    public Text[] 种族使用次数;

    public Image m_awardIcon1;
    public Text m_awardName1;
    public Image m_awardIcon2;
    public Text m_awardName2;
    public TweenPosition posAnima;
    public Button cancelMatching;
    public Button NewbieFrameBtn;
    public Button RankFrameBtn;
    public GameObject m_starPanel1;
    public GameObject m_starPanel2;
    public Button m_showAwardBtn;
    public GameObject m_getAwardItem1;
    public GameObject m_getAwardItem2;
    public GameObject m_awardPanel;
    public Button m_getAwardBtn;
    public Text m_selectPVPName;

    private Vector2 vec = new Vector2(0.95f, 0.95f);

    /// <summary>
    /// Returns the component stored by Awake; if nothing has been stored yet, it creates one with
    /// new and caches that instead.
    /// </summary>
    public static PvpControl Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Handlers are registered here because OnEnable, which runs right after Awake on first
    /// activation, already sends queries whose replies need them.
    /// </summary>
    void Awake()
    {
        _instance = this;
        Network.注册消息(FistNet.MsgType.S2C_娱乐赛结果, this.消息处理_娱乐赛结果);
        Network.注册消息(FistNet.MsgType.S2C_积分赛结果, this.消息处理_积分赛结果);
        Network.注册消息(FistNet.MsgType.S2C_匹配对手结果, this.消息处理_匹配对手结果);
        Network.注册消息(FistNet.MsgType.S2C_查询PVP开放时间结果, this.消息处理_查询PVP开放时间结果);
        Network.注册消息(FistNet.MsgType.S2C_查询娱乐赛开放时间结果, this.消息处理_查询娱乐赛开放时间结果);

        Network.注册消息(FistNet.MsgType.S2C_积分赛礼包结果, this.消息处理_积分赛礼包结果);
        Network.注册消息(FistNet.MsgType.S2C_领取积分赛礼包结果, this.消息处理_领取积分赛礼包结果);
    }

	// Use this for initialization
	void Start () 
	{
        GoHelp.SetActive(false);
        matching.onClick.AddListener(开始匹配_OnClick);
        cancelMatching.onClick.AddListener(放弃PVP_OnClick);
        NewbieFrameBtn.onClick.AddListener(() => { selectPVPType(匹配类型枚举.娱乐赛); });
        RankFrameBtn.onClick.AddListener(() => { selectPVPType(匹配类型枚举.积分赛); });
        // bg_2 is the backdrop that showCardUI turns on, so tapping it closes the deck panel.
        posAnima.transform.Find("bg_2").GetComponent<Button>().onClick.AddListener(hideCardUI);

        m_showAwardBtn.onClick.AddListener(() => { showAwardPanel(true); });
        m_getAwardBtn.onClick.AddListener(getRankAward);

        // 消息处理_查询娱乐赛开放时间结果 also keeps this countdown hidden, so only the 积分赛 countdown is ever
        // shown.
        娱乐赛_比赛倒计时.gameObject.SetActive(false);
    }

	private void OnEnable()
	{
        // These runs every time the screen is activated. The replies arrive later, so the 娱乐赛 and
        // 积分赛 calls below paint from whatever was cached, and each handler repaints when its reply
        // comes in.
        Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_积分赛礼包, 0);
        Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_查询PVP开放时间,1);
        Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_查询娱乐赛开放时间,2);

        娱乐赛();
        积分赛();
        RefreshPvpInfo();
        // Starts with the deck panel reversed, so a mode must be picked through selectPVPType
        // before matching.
        hideCardUI();
    }

    /// <summary>
    /// Opening the panel fills it with the rewards for 上次段位, which 消息处理_积分赛礼包结果 sets.
    /// </summary>
    private void showAwardPanel(bool isShow)
    {
        m_awardPanel.SetActive(isShow);
        if (isShow)
        {
            updateRankAward(Player.玩家数据.上次段位);
        }
    }

    /// <summary>
    /// The panel closes in both cases, and the claim is sent only when canGetAward allows it. The
    /// reply goes to 消息处理_领取积分赛礼包结果.
    /// </summary>
    private void getRankAward()
    {
        showAwardPanel(false);

        if (canGetAward())
            Network.Instance.GSLink.SendMsg(MsgType.C2S_领取积分赛礼包, 0);
    }

    /// <summary>
    /// Claimable when a previous rank exists and the two periods from the last package reply
    /// differ: 领取周期 3 with 当前周期 4 gives true. Before any reply both are 0, so it returns false.
    /// </summary>
    private bool canGetAward()
    {
        return Player.玩家数据.上次段位 > 0 && before_领取周期 != before_当前周期;
    }

    /// <summary>
    /// Reward is a JSON array of [type, amount] pairs and only the first two are read. For example,
    /// [[1,500],[2,10]] shows 500 with the icon for type 1 and 10 with the icon for type 2. An
    /// unknown rank leaves the items unchanged.
    /// </summary>
    private void updateRankAward(int rank)
    {
        T_arenaRankBean 段位 = SrcFactory.t_arenaRankContainer.GetBean(rank);
        if (段位 == null)
        {
            return;
        }
        JSONNode ob = JSONNode.Parse(段位.Reward);
        JSONArray awardlist = ob.AsArray;
        m_getAwardItem1.transform.Find("num").GetComponent<Text>().text = awardlist[0][1].AsInt.ToString();
        m_getAwardItem1.transform.Find("Icon").GetComponent<Image>().sprite = UITool.获得奖励图标((奖励类型)awardlist[0][0].AsInt);

        m_getAwardItem2.transform.Find("num").GetComponent<Text>().text = awardlist[1][1].AsInt.ToString();
        m_getAwardItem2.transform.Find("Icon").GetComponent<Image>().sprite = UITool.获得奖励图标((奖励类型)awardlist[1][0].AsInt);
    }

    /// <summary>
    /// 积分赛 is blocked only after an open-time reply has arrived that says it is closed. Until then,
    /// selecting it is allowed.
    /// </summary>
    public void selectPVPType(匹配类型枚举 type)
    {
        if (type == 匹配类型枚举.积分赛 && this.积分赛开放时间 != null && !this.积分赛开放时间.为PVP开启时间)
        {
            MessageBox.ShowMessage("提示", "积分赛未开放", MessageBoxButtonChoice.Ok, null, null);
            return;
        }

        // 当前窗口 is read later by the match request, the match-result handler, the limit message and
        // deck colouring.
        当前窗口 = type;
        m_selectPVPName.text = LanguageTool.GetTextByKey(type.ToString());
        if (当前窗口 == 匹配类型枚举.娱乐赛)
        {
            NoticeText.gameObject.SetActive(false);
        }
        else
        {
            NoticeText.gameObject.SetActive(true);
        }

        // Deck power colours depend on the mode, so they are refreshed before the panel is shown.
        刷新卡组颜色();
        showCardUI();
    }

    /// <summary>
    /// Called from the battle-result handlers as well, so it sets the mode title itself instead of
    /// relying on selectPVPType.
    /// </summary>
    private void showCardUI()
    {
        // The object is activated before PlayForward so that the tween can run after the object
        // has been hidden.
        if (!posAnima.gameObject.activeSelf)
        {
            posAnima.gameObject.SetActive(true);
        }
        posAnima.PlayForward();
        posAnima.transform.Find("bg_2").gameObject.SetActive(true);
        m_selectPVPName.text = LanguageTool.GetTextByKey(当前窗口.ToString());
    }

    private void hideCardUI()
    {
        posAnima.PlayReverse();
        posAnima.transform.Find("bg_2").gameObject.SetActive(false);
    }

    public void 娱乐赛()
    {
        娱乐赛获胜.text = string.Format("{0}" + LanguageTool.GetTextByKey("场"), Player.玩家数据.娱乐PVP获胜次数);
        娱乐赛_倒计时标题.text = LanguageTool.GetTextByKey("全天开放");
    }

    /// <summary>
    /// The title follows the last 积分赛 open-time reply, and a null reply shows the countdown title.
    /// Also toggles the claim button and repaints rank data, which is why the package and result
    /// handlers call it.
    /// </summary>
    public void 积分赛()
    {
        if (this.积分赛开放时间 != null && this.积分赛开放时间.为PVP开启时间)
        {
            积分赛_倒计时标题.text = LanguageTool.GetTextByKey("已开启");
        }
        else
        {
            积分赛_倒计时标题.text = LanguageTool.GetTextByKey("积分赛开启倒计时");
        }

        m_showAwardBtn.gameObject.SetActive(canGetAward());
        刷新玩家段位();
    }

    /// <summary>
    /// EndLoading closes the spinner that 开始匹配_OnClick opened, and it runs whatever the result is.
    /// </summary>
    public void 消息处理_匹配对手结果(MemoryStream ms)
    {
        MessageTipControl.Instance.EndLoading();
        switch (Serializer.Deserialize<匹配对手结果>(ms))
        {
            case 匹配对手结果.成功:
                // Records which mode's page to return to after the battle.
                if (当前窗口 == 匹配类型枚举.积分赛)
                {
                    GameMain.战斗前页面 = 战斗前页面类型.积分赛;
                }
                else
                {
                    GameMain.战斗前页面 = 战斗前页面类型.娱乐赛;
                }

                pvp_state = PVP_Match_State.等待对方就绪;
			    TextPvp.text = LanguageTool.GetTextByKey("匹配成功");
                break;
            case 匹配对手结果.超时:
                pvp_state = PVP_Match_State.未找到对手;
                TextPvp.text = LanguageTool.GetTextByKey("没找到符合条件的对手");
                TextPvp2.text = string.Empty;
                break;
            case 匹配对手结果.未到开放时间:
                MessageBox.ShowMessage("提示", "玩家对战未到开放时间", MessageBoxButtonChoice.Ok, null, null);
                break;
            case 匹配对手结果.成功进入匹配:
                // The deadline is now plus 积分赛匹配时间上限 seconds. The state must be 匹配中 before the
                // coroutine starts, because its loop exits as soon as the state changes.
                GoMatch.SetActive(true);
                pvp_state = PVP_Match_State.匹配中;
                TextPvp.text = LanguageTool.GetTextByKey("搜索对手");
                _dtMatchTime = DateTime.Now.AddSeconds(GameDatas.clientGameData.积分赛匹配时间上限);
                StartCoroutine("UpdateMatchTime");
                break;
            case 匹配对手结果.匹配取消:
                // The reply to 放弃PVP_OnClick. Leaving 匹配中 here also ends the UpdateMatchTime loop.
                pvp_state = PVP_Match_State.等待选牌;
                TextPvp.text = LanguageTool.GetTextByKey("匹配已取消");
                TextPvp2.text = string.Empty;
                GoMatch.SetActive(false);
                break;
            case 匹配对手结果.套牌不合法:
                GoMatch.SetActive(false);
                MessageBox.ShowMessage("提示", "卡组出现异常，无法匹配", MessageBoxButtonChoice.Ok, null, null);
                break;
            case 匹配对手结果.套牌战斗力不足:
                GoMatch.SetActive(false);
                MessageBox.ShowMessage("提示", string.Format(LanguageTool.GetTextByKey("卡组战力不足{0}，无法匹配"), GameDatas.clientGameData.积分赛要求战力), MessageBoxButtonChoice.Ok, null, null);
                break;
            case (匹配对手结果.已经在匹配中):
                GoMatch.SetActive(false);
                MessageBox.ShowMessage("提示", "已经在匹配中", MessageBoxButtonChoice.Ok, null, null);
                break;
            case 匹配对手结果.服务器异常:
                GoMatch.SetActive(false);
                MessageBox.ShowMessage("提示", "操作过于频繁，请稍后再试", MessageBoxButtonChoice.Ok, null, null);
                break;
            case 匹配对手结果.每日PVP次数到上限:
                // Fills the text with the name of 当前窗口 and the daily limit of that mode.
                MessageBox.ShowMessage("提示", string.Format(UITool.添加换行符(LanguageTool.GetTextByKey("{0}每日仅可参加{1}次")), 当前窗口, 当前窗口 == 匹配类型枚举.娱乐赛 ? GameDatas.clientGameData.单日娱乐赛次数限制 : GameDatas.clientGameData.单日积分赛次数限制), MessageBoxButtonChoice.Ok, null, null);
                break;
        }
    }

    /// <summary>
    /// Passed as the reward callback after a 积分赛 win, so the reward screen can hand over the score
    /// change.
    /// </summary>
    public void ShowPvpResult(int value)
    {
        PvpResult.gameObject.SetActive(true);
        PvpResult.PlayEffect(value);
    }

    public void RefreshPvpInfo()
    {
        MessageTipControl.Instance.EndLoading();
        NoticeText.text = string.Format(LanguageTool.GetTextByKey("不足{0}的卡组不能参加积分赛"), GameDatas.clientGameData.积分赛要求战力);
        TextPlayerName.text = Player.名称;
        TextPlayerName1.text = Player.名称;
        PvpResult.textPlayerName.text = Player.名称;
        // The deck choice is saved per account under the account key plus "DeckIndex", so each
        // account keeps its own selection.
        Player.当前套牌编号 = PlayerPrefs.GetInt(ClientSetting.Account + "DeckIndex", 0);

        // An index left over from a longer deck list falls back to the first deck, for example a
        // saved 4 with three decks becomes 0.
        if (Player.当前套牌编号 >= Player.玩家数据.套牌列表.Count)
        {
            Player.当前套牌编号 = 0;
        }

        // Creates only the difference, for example 2 views and 5 decks instantiate 3 more, so
        // repeated refreshes reuse the existing views.
        int viewCount = DeckList.Count;
        if (Player.玩家数据.套牌列表.Count > viewCount)
        {
            for (int i = 0; i < Player.玩家数据.套牌列表.Count - viewCount; i++)
            {
                GameObject instance = UnityEngine.Object.Instantiate(PrefabPvpDeck) as GameObject;
                instance.transform.SetParent(GroupDeckContent.transform);
                instance.transform.localScale = Vector3.one;
                PvpDeck pvpDeck = instance.GetComponent<PvpDeck>();
                DeckList.Add(pvpDeck);
            }
        }

        for (int j = 0; j < DeckList.Count; j++)
        {
            PvpDeck pvpDeck = DeckList[j];
            // Views within the deck count get their deck, index and selection state. The rest are
            // hidden.
            if (j < Player.玩家数据.套牌列表.Count)
            {
                pvpDeck.gameObject.SetActive(true);
                pvpDeck.deck = Player.玩家数据.套牌列表[j];
                pvpDeck.套牌编号 = j;
                if (j == Player.当前套牌编号)
                {
                    pvpDeck.被选中();
                }
                else
                {
                    pvpDeck.未被选中();
                }
                pvpDeck.Refresh();
            }
            else
            {
                pvpDeck.gameObject.SetActive(false);
            }
        }

        刷新玩家段位();
        // After a refresh the screen waits for a deck choice, whatever state it was in before.
        pvp_state = PVP_Match_State.等待选牌;
    }

    /// <summary>
    /// 匹配状态
    /// </summary>
    enum PVP_Match_State { 等待选牌, 匹配中, 未找到对手, 等待对方就绪,等待对方超时}
    /// <summary>
    /// UpdateMatchTime loops only while this value is 匹配中.
    /// </summary>
    PVP_Match_State pvp_state = PVP_Match_State.匹配中;

    /// <summary>
    /// Star_max 0 hides both star panels, 3 uses the first panel and 5 the second. Any other value
    /// leaves them as they were. Stars named star1 to starN are lit while the index is at most
    /// Star, so Star_max 5 with Star 2 lights star1 and star2.
    /// </summary>
    private void refreshStar(int playerRank)
    {
        T_arenaRankBean playerRankBean = SrcFactory.t_arenaRankContainer.GetBean(playerRank);
        if (playerRankBean.Star_max == 0)
        {
            m_starPanel1.SetActive(false);
            m_starPanel2.SetActive(false);
        }
        else if (playerRankBean.Star_max == 3)
        {
            m_starPanel1.SetActive(true);
            m_starPanel2.SetActive(false);

            for (int i = 1; i <= 3; i++)
            {
                GameObject go = m_starPanel1.transform.Find("star" + i).gameObject;
                if (i <= playerRankBean.Star)
                {
                    go.SetActive(true);
                }
                else
                {
                    go.SetActive(false);
                }
            }
        }
        else if (playerRankBean.Star_max == 5)
        {
            m_starPanel1.SetActive(false);
            m_starPanel2.SetActive(true);

            for (int i = 1; i <= 5; i++)
            {
                GameObject go = m_starPanel2.transform.Find("star" + i).gameObject;
                if (i <= playerRankBean.Star)
                {
                    go.SetActive(true);
                }
                else
                {
                    go.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Rank comes from 段位积分, and best rank from 段位历史最佳. Progress is measured inside the current
    /// rank's score band, whose bottom is the limit of the rank below.
    /// </summary>
    public void 刷新玩家段位()
    {
        娱乐赛获胜.text = string.Format("{0}" + LanguageTool.GetTextByKey("场"), Player.玩家数据.娱乐PVP获胜次数);
        累计获胜.text = string.Format("{0}" + LanguageTool.GetTextByKey("场"), Player.玩家数据.段位获胜场次);

        int rankHistory = Player.获取玩家段位(Player.玩家数据.段位历史最佳);
        T_arenaRankBean rankHistoryBean = SrcFactory.t_arenaRankContainer.GetBean(rankHistory);
        历史最佳.text = LanguageTool.GetTextByKey(rankHistoryBean.Rank);

        int playerRank = Player.获取玩家段位(Player.玩家数据.段位积分);
        T_arenaRankBean playerRankBean = SrcFactory.t_arenaRankContainer.GetBean(playerRank);
        TextPlayerRankStar.text = playerRank.ToString();
        TextPlayerRank.text = LanguageTool.GetTextByKey(playerRankBean.Rank);
        PvpResult.InfoInit(playerRank);

        // Example: limit of the rank below 1000, current limit 1200, score 1100. That gives 100
        // into a band of 200, shown as "100/ 200", and any score over the band is capped at 200.
        int rankScoreLimit = Player.获取段位分数上限(playerRank);
        int rankScoreLimit0 = Player.获取段位分数上限(playerRank - 1);
        int playerHaveScore = Player.玩家数据.段位积分 - rankScoreLimit0;
        int newSetespaceRect = rankScoreLimit - rankScoreLimit0;

        if (playerHaveScore > newSetespaceRect)
        {
            playerHaveScore = newSetespaceRect;
        }

        Text ShowScoreText = PvpResult.textRankScore;
        string playerScore = playerHaveScore + "/ " + newSetespaceRect;
        TextRankScore.text = playerScore;
        ShowScoreText.text = playerScore;
        RectTransform pvpScoreImage = PvpResult.imageRankScoreProgress.rectTransform;

        // Integer arithmetic maps progress onto 342 units after an 18-unit base: 100*342/200 =
        // 171, plus 18 gives 189. Both bars get this width and keep their current height.
        float playerNewWidth = ((playerHaveScore * 342) / newSetespaceRect) + 18;
        Vector2 PvpFturetmageRankScoreProgresWidth = ImageRankScoreProgress.rectTransform.sizeDelta;
        Vector2 SJFturetmageRankScoreProgresWidth = new Vector2(playerNewWidth, PvpFturetmageRankScoreProgresWidth.y);
        ImageRankScoreProgress.rectTransform.sizeDelta = SJFturetmageRankScoreProgresWidth;
        pvpScoreImage.sizeDelta = SJFturetmageRankScoreProgresWidth;

        段位图标.sprite = UITool.获取段位框(playerRank);

        // Shows the first two [type, amount] rewards of the current rank, the same layout that
        // updateRankAward reads.
        JSONNode ob = JSONNode.Parse(playerRankBean.Reward);
        JSONArray awardlist = ob.AsArray;
        m_awardName1.text = "X" + awardlist[0][1].AsInt.ToString();
        m_awardIcon1.sprite = UITool.获得奖励图标((奖励类型)awardlist[0][0].AsInt);

        m_awardName2.text = "X" + awardlist[1][1].AsInt.ToString();
        m_awardIcon2.sprite = UITool.获得奖励图标((奖励类型)awardlist[1][0].AsInt);
        refreshStar(playerRank);
    }

    public void 打开页面()
    {
        GoPvp.SetActive(true);
    }

    /// <summary>
    /// Also clears the static 在PVP中 flag when the page is closed.
    /// </summary>
    public void 关闭页面()
    {
        GoPvp.SetActive(false);
        在PVP中 = false;
    }

    /// <summary>
    /// 用于记录当前的窗口
    /// </summary>
    private 匹配类型枚举 当前窗口;

    /// <summary>
    /// Checks run in order: two-second throttle, deck index, card count, and then unlock rules for
    /// 积分赛 only. Any failure shows a message and sends nothing.
    /// </summary>
    public void 开始匹配_OnClick()
    {
        if ((DateTime.Now - dtLastMatchTime).TotalSeconds < 2)
        {
            MessageBox.ShowMessage(LanguageTool.GetTextByKey("提示"), LanguageTool.GetTextByKey("操作频繁"), MessageBoxButtonChoice.Ok, null, null);
        }
        else
        {
            if (Player.当前套牌编号 >= Player.玩家数据.套牌列表.Count)
            {
                MessageBox.ShowMessage(LanguageTool.GetTextByKey("提示"), LanguageTool.GetTextByKey("卡组异常"), MessageBoxButtonChoice.Ok, null, null);
                return;
            }

            //保存选中的
            PlayerPrefs.SetInt(ClientSetting.Account + "DeckIndex", Player.当前套牌编号);

            if (Player.玩家数据.套牌列表[Player.当前套牌编号].Deck.Count < 30)
            {
                MessageBox.ShowMessage(LanguageTool.GetTextByKey("提示"), LanguageTool.GetTextByKey("卡牌不足30张无法挑战"), MessageBoxButtonChoice.Ok, null, null);
            }
            else
            {
                T_functionBean pvFunction = SrcFactory.t_functionContainer.GetBean(8);

                // Type 2 compares the deck's 战斗力 with Value, and Type 5 compares the player level
                // with Value. Other types add no check.
                if (pvFunction != null && 当前窗口 == 匹配类型枚举.积分赛)
                {
                    if (pvFunction.Type == 2)
                    {
                        if (Player.玩家数据.套牌列表[Player.当前套牌编号].战斗力 < pvFunction.Value)
                        {
                            MessageBox.ShowMessage(LanguageTool.GetTextByKey("提示"), string.Format(Singleton<CurrencyUtil>.Instance.GetUnlockDocs(解锁类型.战斗力解锁), pvFunction.Value), MessageBoxButtonChoice.Ok, null, null);
                            return;
                        }
                    }
                    else if (pvFunction.Type == 5)
                    {
                        if (Player.玩家数据.等级 < pvFunction.Value)
                        {
                            MessageBox.ShowMessage(LanguageTool.GetTextByKey("提示"), string.Format(Singleton<CurrencyUtil>.Instance.GetUnlockDocs(解锁类型.等级解锁), pvFunction.Value), MessageBoxButtonChoice.Ok, null, null);
                            return;
                        }

                    }
                }

                // The throttle time is set only here, so rejected clicks do not start the
                // two-second window.
                dtLastMatchTime = DateTime.Now;
                消息_匹配对手 msg = new 消息_匹配对手(当前窗口)
                {
                    套牌编号 = Player.当前套牌编号
                };
                Network.Instance.GSLink.SendMsg(MsgType.C2S_匹配对手, msg);
                // The spinner stays until 消息处理_匹配对手结果 calls EndLoading.
                MessageTipControl.Instance.BeginLoading();
            }
        }
    }


    /// <summary>
    /// The match panel hides at once. The state changes only when the server replies with 匹配取消.
    /// </summary>
    public void 放弃PVP_OnClick()
    {
        GoMatch.SetActive(false);
        Network.Instance.GSLink.SendMsg(MsgType.C2S_放弃匹配, 0);
    }

    /// <summary>
    /// 匹配倒计时
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpdateMatchTime()
    {
        // Runs once per second. Seconds left are truncated, so a deadline 30.7 seconds away shows
        // 30. At zero or below it shows the timeout text and stops, without changing the state.
        while (pvp_state == PVP_Match_State.匹配中)
        {
            _匹配倒计时 = (int)(_dtMatchTime - DateTime.Now).TotalSeconds;

            if (_匹配倒计时 > 0)
            {
                TextPvp2.text = string.Format(LanguageTool.GetTextByKey("匹配预计时间"), "<color=#fff45c>" + _匹配倒计时 + "</color>");
            }
            else
            {
                TextPvp2.text = LanguageTool.GetTextByKey("匹配对手超时");
                break;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    public void SelectDeck(int index)
    {
        // Uses the default call, which returns only active children, so index refers to the order
        // of visible deck views.
        PvpDeck[] pvpDecks = GroupDeckContent.GetComponentsInChildren<PvpDeck>();
        for (int i = 0; i < pvpDecks.Length; i++)
        {
            if (i != index)
            {
                pvpDecks[i].未被选中();
            }
            else
            {
                pvpDecks[i].被选中();
            }
        }
        Player.当前套牌编号 = index;
        PlayerPrefs.SetInt(ClientSetting.Account + "DeckIndex", Player.当前套牌编号);
    }

    #region 参加pvp得奖励规则
    /// <summary>
    /// 领取积分赛礼包结果
    /// </summary>
    public void 消息处理_领取积分赛礼包结果(MemoryStream ms)
    {
        // Grants and shows the rewards locally, then asks for the package info again so that the
        // periods and the claim button are refreshed.
        消息_领取积分赛礼包结果 _result = Serializer.Deserialize<消息_领取积分赛礼包结果>(ms);
        Player.获取奖励(_result.领取结果列表, true);
        MessageBox.显示奖励(_result.领取结果列表, null, null, true);
        Network.Instance.GSLink.SendMsg(MsgType.C2S_积分赛礼包, 0);
    }

    //后端返回的积分类
    private int before_领取周期;
    /// <summary>
    /// Both periods come from the package reply, and canGetAward compares them.
    /// </summary>
    private int before_当前周期;
    public void 消息处理_积分赛礼包结果(MemoryStream ms)
    {
        var _info = Serializer.Deserialize<消息_积分赛礼包信息>(ms);
        // 上次段位 feeds both the claim check and the reward panel, so it is stored before 积分赛
        // repaints.
        Player.玩家数据.上次段位 = _info.积分赛段位;
        before_领取周期 = _info.领取周期;
        before_当前周期 = _info.当前周期;

        积分赛();
    }
    #endregion

    /// <summary>
    /// 积分赛与娱乐赛开放时间
    /// </summary>
    private DateTime _openTime;
    /// <summary>
    /// 玩法关闭时间
    /// </summary>
    private DateTime _closeTime;
    /// <summary>
    /// 玩法倒计时
    /// </summary>
    private TimeSpan _countdown;
    /// <summary>
    /// 积分赛倒计时
    /// </summary>
    private double pointRaceTime;
    /// <summary>
    /// Null until the first open-time reply. selectPVPType and 积分赛 then do not block and show the
    /// countdown title.
    /// </summary>
    private 消息_PVP开放时间 积分赛开放时间;
    /// <summary>
    /// 娱乐赛倒计时
    /// </summary>
    private double pleasureRaceTime;
    private 消息_PVP开放时间 娱乐赛开放时间;

    /// <summary>
    /// 积分赛开始时间
    /// </summary>
    public void 消息处理_查询PVP开放时间结果(MemoryStream ms)
    {
        // If 积分赛 is open, the countdown runs to closing time. Otherwise the next opening is
        // recalculated and the countdown runs to it. pointRaceTime gets the seconds, for example
        // 90 minutes to go gives 5400, and Update counts them down.
        MessageTipControl.Instance.EndLoading();
        积分赛开放时间 = Serializer.Deserialize<消息_PVP开放时间>(ms);
        _openTime = 积分赛开放时间.最近开放UTC时间.ToLocalTime();
        _closeTime = _openTime.AddMinutes(积分赛开放时间.开放持续分钟);
        //如果时间到 积分赛开启
        if (积分赛开放时间.为PVP开启时间)
        {
            _countdown = _closeTime - DateTime.Now;
            //设置积分赛开放时间
            积分赛_倒计时标题.text = LanguageTool.GetTextByKey("已开启");
            积分赛_比赛倒计时.gameObject.SetActive(false);
        }
        else
        {
            // Recalculated before the times are read again, so that the countdown targets the
            // coming opening instead of the last one.
            积分赛开放时间.重算下次开放时间();
            _openTime = 积分赛开放时间.最近开放UTC时间.ToLocalTime();
            _closeTime = _openTime.AddMinutes(积分赛开放时间.开放持续分钟);
            _countdown = _openTime - DateTime.Now;
            //设置积分赛开放时间
            积分赛_倒计时标题.text = LanguageTool.GetTextByKey("积分赛开启倒计时");
            积分赛_比赛倒计时.gameObject.SetActive(true);
        }
        pointRaceTime = _countdown.TotalSeconds;
    }
    //娱乐赛开放时间
    public void 消息处理_查询娱乐赛开放时间结果(MemoryStream ms)
    {
        // The title is always the all-day key and the countdown stays hidden, whatever times the
        // reply carries.
        MessageTipControl.Instance.EndLoading();
        娱乐赛开放时间 = Serializer.Deserialize<消息_PVP开放时间>(ms);
        _openTime = 娱乐赛开放时间.最近开放UTC时间.ToLocalTime();
        _closeTime = _openTime.AddMinutes(娱乐赛开放时间.开放持续分钟);
        娱乐赛_倒计时标题.text = LanguageTool.GetTextByKey("全天开放");
        娱乐赛_比赛倒计时.gameObject.SetActive(false);
        //设置娱乐赛开放时间
        pleasureRaceTime = _countdown.TotalSeconds;
    }

    /// <summary>
    /// The payload is one bool. The attempt is counted either way, and only true adds the win, the
    /// gold and the reward screen. Afterwards the panel is repainted and the deck panel reopened
    /// for another match.
    /// </summary>
    public void 消息处理_娱乐赛结果(MemoryStream ms)
    {
        GameMain.IsBattleOver = true;
        bool is娱乐赛 = Serializer.Deserialize<bool>(ms);
        Player.玩家数据.娱乐PVP次数++;
        if (is娱乐赛)
        {
            // 刷新卡牌获胜记录
            Player.RefreshCardsWinRecord();
            Player.增加金币(GameDatas.clientGameData.娱乐赛获胜奖励金币);
            GameMain.Instance.打开奖励界面(GameDatas.clientGameData.娱乐赛获胜奖励金币, null, 0);
            Player.玩家数据.娱乐PVP获胜次数++;
            WarMap.Instance.刷新金币();
            娱乐赛获胜.text = string.Format("{0}" + LanguageTool.GetTextByKey("场"), Player.玩家数据.娱乐PVP获胜次数);
        }
        娱乐赛();
        showCardUI();
    }

    /// <summary>
    /// Counts the attempt, pays the win or loss gold, refreshes the gold display, then repaints
    /// rank data and reopens the deck panel.
    /// </summary>
    public void 消息处理_积分赛结果(MemoryStream ms)
    {
        GameMain.IsBattleOver = true;
        消息_积分赛结果 _result = Serializer.Deserialize<消息_积分赛结果>(ms);
		Player.玩家数据.段位参赛次数 ++;
        if (_result.是获胜)
        {
            // 刷新卡牌获胜记录
            Player.RefreshCardsWinRecord();
            Player.玩家数据.段位获胜场次++;
            Player.增加金币(GameDatas.clientGameData.积分赛获胜奖励金币);
            // ShowPvpResult is passed as the reward callback together with the score change, so
            // the result effect plays after the reward screen.
            GameMain.Instance.打开奖励界面(GameDatas.clientGameData.积分赛获胜奖励金币, new 奖励回调(ShowPvpResult), _result.积分变化);

			// Keeps the higher of the stored best and the current 段位积分.
			Player.玩家数据.段位历史最佳 = (Player.玩家数据.段位历史最佳 < Player.玩家数据.段位积分) ? Player.玩家数据.段位积分 : Player.玩家数据.段位历史最佳;
        }
        else
        {
            Player.增加金币(GameDatas.clientGameData.积分赛失败奖励金币);
            // The loss branch adds the score change to 段位积分 as it was received.
            Player.玩家数据.段位积分 += _result.积分变化;
        }
        WarMap.Instance.刷新金币();

        积分赛();
        showCardUI();
    }
    #region PVP UI逻辑

    /// <summary>
    /// Both objects are null-checked, so this can run after either one has been destroyed.
    /// </summary>
    public void 进入战斗前()
    {
        if(GoPvp != null)
            GoPvp.SetActive(false);
        if(GoMatch != null)
            GoMatch.SetActive(false);
    }

    private int _匹配倒计时;
    public static bool 在PVP中 = false;	//状态量，代表当前是不是在战斗中
    #endregion


    //玩法倒计时
    void Update()
    {

        // Counts down by frame time and writes text only while the value is not negative. At zero
        // the last shown value stays until the next reply, and both values start at 0, so nothing
        // shows before a reply arrives.
        pointRaceTime = pointRaceTime - Time.deltaTime;
        if (pointRaceTime >= 0)
        {
            积分赛_比赛倒计时.text = UITool.dateTime((int)pointRaceTime);
        }

        pleasureRaceTime = pleasureRaceTime - Time.deltaTime;
        if (pleasureRaceTime >= 0)
        {
            娱乐赛_比赛倒计时.text = UITool.dateTime((int)pleasureRaceTime);
        }

        // Repeats the query every three minutes, so the open or closed state and the countdowns
        // follow the server even while the screen stays open.
        if (this.查询积分赛开放时间间隔 < DateTime.Now)
        {
            this.查询积分赛开放时间间隔 = DateTime.Now.AddMinutes(3);
            Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_查询PVP开放时间, 1);
        }


        if (this.查询娱乐赛开放时间间隔 < DateTime.Now)
        {
            this.查询娱乐赛开放时间间隔 = DateTime.Now.AddMinutes(3);
            Network.Instance.GSLink.SendMsg(FistNet.MsgType.C2S_查询娱乐赛开放时间, 2);
        }

    }



    /// <summary>
    /// 刷新卡组窗体战力颜色
    /// </summary>
    public void 刷新卡组颜色()
    {
        // Colours every pooled view, hidden ones included, for the mode in 当前窗口.
        foreach (PvpDeck pvpDeck in DeckList)
        {
            pvpDeck.刷新战斗力颜色(当前窗口);
        }
    }
}
