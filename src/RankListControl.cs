/*
 * Controls the leaderboard screen, which has four tabs: novice rank, expert rank, novice weekly
 * and expert weekly. Awake finds the canvas and builds a pool of 100 hidden RankInfo rows, and
 * Start registers one network handler per board and hides the screen. GetRankList marks the chosen
 * tab, redraws the cached list when the tab changes, and always sends a request carrying the
 * static 排行榜版本号. Each handler stores the reply in its list and redraws through 刷新榜单, and the
 * version goes back to -1 whenever a 玩家数据更新 event is dispatched.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using FistNet;
using UnityEngine.UI;
using System.IO;

public class RankListControl : MonoBehaviour
{
    [HideInInspector]
    public Canvas RankCanvas;

    //中间头部的两个button
    private List<Button> titleButtons = new List<Button>();
    //成组内左侧的button,包括段位和金库
    private List<Button> secondButtons = new List<Button>();

    private Button BackBtn;

    //显示排名前100玩家信息scrollview的listContent
    private RectTransform RankDetailContentTrans;
    private GameObject RankInfoPrefab;
    private GameObject GoldInfoPrefab;
    /// <summary>
    /// Fixed pool: at most 100 entries of any board are shown, and later entries are ignored.
    /// </summary>
    private RankInfo[] RankInfos = new RankInfo[100];
    public RectTransform titleRect;
    public GameObject 段位Title;
    public GameObject 金库Title;
    public Text GradeText;

    public Sprite BtnUp;
    public Sprite BtnDown;
    [SerializeField]
    private Image 新手段位Image;
    [SerializeField]
    private Image 高手段位Image;
    [SerializeField]
    private Image 新手周赛Image;
    [SerializeField]
    private Image 高手周赛Image;
    private 排行榜类型 当前排行榜;

    public Text 周赛排行提示;

    /// <summary>
    /// Board currently on screen; it lets GetRankList skip redrawing the cached list when the same
    /// tab is picked again.
    /// </summary>
    private NewRankType curRankType;

    //全部的排行榜
    public List<排行榜单位> NPRankList = new List<排行榜单位>();
    /// <summary>
    /// Each list is replaced whole by its network handler and reused when its tab is picked again.
    /// </summary>
    public List<排行榜单位> OPRankList = new List<排行榜单位>();
    public List<排行榜单位> NPWeekRankList = new List<排行榜单位>();
    public List<排行榜单位> OPWeekRankList = new List<排行榜单位>();
    

    private static RankListControl _Instance;

    /// <summary>
    /// Awake stores the scene component here, so Instance should be read after Awake has run.
    /// </summary>
    public static RankListControl Instance
    {
        get
        {
            return _Instance;
        }
    }

    /// <summary>
    /// Resets the shared version sent with every list request; it is registered for 玩家数据更新 in
    /// Awake, and the data argument is ignored.
    /// </summary>
    public void 还原排行榜版本号(object data) {
        排行榜版本号 = -1;
    }

    void Awake()
    {
        _Instance = this;
        FOTEventDispatch.RegisterEvent(EventType.玩家数据更新,还原排行榜版本号);
        RankCanvas = transform.Find("Canvas").GetComponent<Canvas>();
        Transform temp = RankCanvas.transform;
        //排名前100的玩家信息的scrollview的content
        Transform tempScrollTransform = temp.Find("Bg/RankDetail");

        RankDetailContentTrans = tempScrollTransform.Find("Mask/Viewport/Content").GetComponent<RectTransform>();

        //赛季的prefab
        RankInfoPrefab = CustomResources.GetPrefabByName("RankInfo");
        //总榜的prefab
        GoldInfoPrefab = CustomResources.GetPrefabByName("GoldRank");

        BackBtn = temp.Find("Bg/BackBtn").GetComponent<Button>();

        // Rows are created once, parented to the scroll content and hidden; localScale is reset to
        // one after parenting.
        for (int i = 0; i < 100; i++)
        {
            GameObject tempGameObj = Instantiate(RankInfoPrefab);
            tempGameObj.transform.SetParent(RankDetailContentTrans);
            RankInfos[i] = tempGameObj.GetComponent<RankInfo>();
            RankInfos[i].gameObject.SetActive(false);
            tempGameObj.transform.localScale = Vector3.one;
        }

        // Scrolls the list to the top.
        RankDetailContentTrans.anchoredPosition = new Vector2(RankDetailContentTrans.anchoredPosition.x, 0);
    }

    void Start()
    {
        Network.注册消息(MsgType.S2C_查询PVP排行榜结果, GetRankListCallback);
        Network.注册消息(MsgType.S2C_查询PVP排行榜新手结果, 消息处理_新手排行榜);
        Network.注册消息(MsgType.S2C_查询周赛新手排行榜结果, 消息处理_新手周赛排行榜);
        Network.注册消息(MsgType.S2C_查询周赛排行榜结果, 消息处理_高手周赛排行榜);

        BackBtn.onClick.AddListener(() =>
        {
            RankCanvas.gameObject.SetActive(false);
        });
        // The screen starts hidden until Show opens it.
        RankCanvas.gameObject.SetActive(false);
    }
    
    public void Show()
    {
        if (!RankCanvas.isActiveAndEnabled)
		{
			RankCanvas.gameObject.SetActive(true);
		}
        // Opening the screen always starts on the novice rank tab.
        GetRankList(0);
    }

    /// <summary>
    /// index 0 to 3 selects novice rank, expert rank, novice weekly and expert weekly; any other
    /// value only resets the titles and the grade label.
    /// </summary>
    public void GetRankList(int index)
    {
		段位Title.SetActive(true);
		金库Title.SetActive(false);
		GradeText.text = LanguageTool.GetTextByKey("段位积分");
        switch (index)
        {
            case 0:
                新手段位Image.sprite = BtnDown;
                高手段位Image.sprite = BtnUp;
                新手周赛Image.sprite = BtnUp;
                高手周赛Image.sprite = BtnUp;
                // The cached list is drawn at once only when switching from another board; the
                // reply to the request below redraws it anyway.
                if (curRankType != NewRankType.NewPlayerRank)
                {
                    if (NPRankList != null)
                    {
                        RankDetailContentTrans.gameObject.SetActive(true);
                        刷新榜单(NPRankList, NewRankType.NewPlayerRank);
                    }
                    else
                    {
                        RankDetailContentTrans.gameObject.SetActive(false);
                    }
                }
                curRankType = NewRankType.NewPlayerRank;
                // Every tab sends the same static 排行榜版本号, which is set by whichever rank-board
                // reply arrived last.
                Network.Instance.GSLink.SendMsg(MsgType.C2S_查询PVP排行榜新手, 排行榜版本号);
                break;
            case 1:
                新手段位Image.sprite = BtnUp;
                高手段位Image.sprite = BtnDown;
                新手周赛Image.sprite = BtnUp;
                高手周赛Image.sprite = BtnUp;
                if (curRankType != NewRankType.OldPlayerRank)
                {
                    if (OPRankList != null)
                    {
                        RankDetailContentTrans.gameObject.SetActive(true);
                        刷新榜单(OPRankList, NewRankType.OldPlayerRank);
                    }
                    else
                    {
                        RankDetailContentTrans.gameObject.SetActive(false);
                    }
                }
                curRankType = NewRankType.OldPlayerRank;
                Network.Instance.GSLink.SendMsg(MsgType.C2S_查询PVP排行榜, 排行榜版本号);
                break;
            case 2:
                新手段位Image.sprite = BtnUp;
                高手段位Image.sprite = BtnUp;
                新手周赛Image.sprite = BtnDown;
                高手周赛Image.sprite = BtnUp;
                if (curRankType != NewRankType.NewPlayerWeekRank)
                {
                    if (OPRankList != null)
                    {
                        RankDetailContentTrans.gameObject.SetActive(true);
                        刷新榜单(NPWeekRankList, NewRankType.NewPlayerWeekRank);
                    }
                    else
                    {
                        RankDetailContentTrans.gameObject.SetActive(false);
                    }
                }
                curRankType = NewRankType.NewPlayerWeekRank;
                Network.Instance.GSLink.SendMsg(MsgType.C2S_查询周赛新手排行榜, 排行榜版本号);
                break;
            case 3:
                新手段位Image.sprite = BtnUp;
                高手段位Image.sprite = BtnUp;
                新手周赛Image.sprite = BtnUp;
                高手周赛Image.sprite = BtnDown;
                if (curRankType != NewRankType.OldPlayerWeekRank)
                {
                    if (OPRankList != null)
                    {
                        RankDetailContentTrans.gameObject.SetActive(true);
                        刷新榜单(OPWeekRankList, NewRankType.OldPlayerWeekRank);
                    }
                    else
                    {
                        RankDetailContentTrans.gameObject.SetActive(false);
                    }
                }
                curRankType = NewRankType.OldPlayerWeekRank;
                Network.Instance.GSLink.SendMsg(MsgType.C2S_查询周赛排行榜, 排行榜版本号);
                break;
        }
    }


    /// <summary>
    /// Fills rows 0 to Count-1 with list entries numbered from 1 and hides the rest. A weekly board
    /// is replaced by a notice when UITool.计算是否可显示周赛排行榜 returns false. Both paths scroll back to
    /// the top.
    /// </summary>
    public void 刷新榜单(List<排行榜单位> list, NewRankType type)
    {
        var 是周赛榜 = type == NewRankType.NewPlayerWeekRank || type == NewRankType.OldPlayerWeekRank;
        if (是周赛榜 && !UITool.计算是否可显示周赛排行榜())
        {
            for (int j = 0; j < RankInfos.Length; j++)
            {
                RankInfos[j].gameObject.SetActive(false);
            }
            周赛排行提示.enabled = true;
            周赛排行提示.text = LanguageTool.GetTextByKey("周赛榜单提示");
            RankDetailContentTrans.anchoredPosition = new Vector2(0f, 0f);
        }
        else
        {
            周赛排行提示.enabled = false;
            for (int i = 0; i < RankInfos.Length; i++)
            {
                // A null list returns before any row changes, leaving the previous rows and the
                // scroll position as they were.
                if (list == null) return;
                if (i < list.Count)
                {
                    RankInfos[i].gameObject.SetActive(true);
                    RankInfos[i].Refresh(list[i], i + 1, type);                    
                }
                else
                {
                    if (RankInfos[i].gameObject.activeInHierarchy)
                        RankInfos[i].gameObject.SetActive(false);
                }
            }
            RankDetailContentTrans.anchoredPosition = new Vector2(0f, 0f);
        }
    }
    
    //赛季排行榜
    public void GetRankListCallback(MemoryStream ms)
    {
        // Expert rank reply: stores the server's version and list, then redraws and marks the
        // expert tab as shown.
        RankDetailContentTrans.gameObject.SetActive(true);
        消息_排行榜 data = Serializer.Deserialize<消息_排行榜>(ms);
        排行榜版本号 = data.排行榜版本号;
        OPRankList = data.排行榜数据;
        刷新榜单(OPRankList,NewRankType.OldPlayerRank);
        curRankType = NewRankType.OldPlayerRank;
    }

    //1.7版本新增需求排行榜
    private void 消息处理_新手排行榜(MemoryStream data)
    {
        RankDetailContentTrans.gameObject.SetActive(true);
        // Novice rank reply, handled like the expert one but stored into NPRankList.
        消息_排行榜 d = Serializer.Deserialize<消息_排行榜>(data);
        排行榜版本号 = d.排行榜版本号;
        NPRankList = d.排行榜数据;
        刷新榜单(NPRankList, NewRankType.NewPlayerRank);
        curRankType = NewRankType.NewPlayerRank;
    }
    //1.7版本新增需求周赛新手排行榜
    private void 消息处理_新手周赛排行榜(MemoryStream data)
    {
        RankDetailContentTrans.gameObject.SetActive(true);
        // Weekly replies are a bare list with no version, so 排行榜版本号 is left unchanged; entries
        // with 分数 0 are dropped before the list is stored.
        var d = Serializer.Deserialize<List<排行榜单位>>(data);
        curRankType = NewRankType.NewPlayerWeekRank;
        d.RemoveAll((s) =>
        {
            return s.分数 == 0;
        });
        NPWeekRankList = d;
        // When the weekly page is open, the list goes to weekTour.me instead of the rows here.
        if (UITool.当前页面 == 当前页面类型.周赛)
        {
            RankDetailContentTrans.gameObject.SetActive(true);
            weekTour.me.显示周赛排行榜(NPWeekRankList);
        }
        else
        {
            RankDetailContentTrans.gameObject.SetActive(true);
            刷新榜单(NPWeekRankList, NewRankType.NewPlayerWeekRank);
        }

    }
    //1.7版本新增需求周赛高手排行榜
    private void 消息处理_高手周赛排行榜(MemoryStream data)
    {
        RankDetailContentTrans.gameObject.SetActive(true);
        // Same handling as the novice weekly reply, storing into OPWeekRankList.
        var d = Serializer.Deserialize<List<排行榜单位>>(data);
        curRankType = NewRankType.OldPlayerWeekRank;
        d.RemoveAll((s) =>
        {
            return s.分数 == 0;
        });
        OPWeekRankList = d;
        if (UITool.当前页面 == 当前页面类型.周赛)
        {
            RankDetailContentTrans.gameObject.SetActive(true);
            weekTour.me.显示周赛排行榜(OPWeekRankList);
        }
        else
        {
            RankDetailContentTrans.gameObject.SetActive(true);
            刷新榜单(OPWeekRankList, NewRankType.OldPlayerWeekRank);
        }
    }

    /// <summary>
    /// Shared by all four boards and starts at -1; it is written by the two rank-board handlers and
    /// reset by 还原排行榜版本号.
    /// </summary>
    public static int 排行榜版本号 = -1;
}
