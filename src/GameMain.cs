/*
 * Runs the main lobby of the game: it registers server message handlers, additively loads the
 * feature scenes, and routes the player between those scenes, battles and pop-up forms. Awake
 * registers handlers with Network and Start begins the 加载场景 coroutine. Update stays idle until
 * that coroutine hides goLoading. After that it pumps the network, sends a heartbeat, and turns a
 * pending battle notice into EnterBattle. EnterBattle and ExitBattle share the static 战斗前页面, which
 * records the page the battle was started from so ExitBattle can reopen it. Most forms are built
 * lazily under GameMainCanvasObj and cached in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Other code reaches this component through the static Instance, which Awake sets. Its state is
/// spread between instance fields and statics such as iNewPlayerStep, 新手引导中 and 战斗前页面, which the
/// guide and battle code also read.
/// </summary>
public class GameMain : MonoBehaviour
{
    #region 单例
    private static GameMain _Instance = null;
    public static GameMain Instance
    {
        get
        {
            return _Instance;
        }
    }
    #endregion
    public GameObject guidePrefab;
    float yieldTime = -0.5f;
    /// <summary>
    /// Holds the time of the last heartbeat; Update compares it with DateTime.Now to space
    /// heartbeats at least 30 seconds apart.
    /// </summary>
    DateTime 心跳时间 = DateTime.Now;
    void Awake()
    {
        // Instance is assigned here, before Start, so components that run their own Start can
        // already reach this object.
        _Instance = this;
        // Each handler takes the raw MemoryStream of its message and deserializes it with
        // protobuf-net.
        Network.注册消息(FistNet.MsgType.S2C_通知进入战场, 消息处理_通知进入战场);
        Network.注册消息(FistNet.MsgType.S2C_请求录像数据结果, 消息处理_请求录像数据结果);
        Network.注册消息(FistNet.MsgType.S2C_更新活力值, 消息处理_更新活力值);
        Network.注册消息(FistNet.MsgType.S2C_发送签到信息, 消息处理_显示签到信息);
        Network.注册消息(FistNet.MsgType.S2C_移除BUFF, RemovePlayerBuff);
        Network.注册消息(FistNet.MsgType.S2C_增加BUFF, AddPlayerBuff);
        Network.注册消息(FistNet.MsgType.S2C_领取礼包结果, GetGift);
        Network.注册消息(FistNet.MsgType.S2C_激活头像, OnActivateHead);
        Network.注册消息(FistNet.MsgType.S2C_头像过期, OnBeOverdueHead);

        // UpdatePlayerImage picks index 0 for a new account and index 1 otherwise, so the order of
        // these two sprites matters.
        PlayerStateBuff = new Sprite[2];
        PlayerStateBuff[0] = CustomResources.GetSpriteByName("UI/new_word");
        PlayerStateBuff[1] = CustomResources.GetSpriteByName("UI/old_word");
        Network.Instance.isLogin = true;

        // The forum button is optional. When it is not found under MainGroup, no click handler or
        // availability callback is wired.
        Transform trans = GameMainCanvasObj.transform.Find("MainGroup/KTPlayBtn");
        if (trans != null)
        {
            KTPlayBtn = trans.GetComponent<Button>();
        }

        if (KTPlayBtn != null)
        {
            KTPlayBtn.onClick.AddListener(
                () =>
                {
                    KTPlayManager.Show();
                });

            // Visibility follows the forum service: each availability change shows or hides the
            // button.
            KTPlayManager.SetAvailabilityChangedDelegate(
                (bool isEnable) =>
                {
                    KTPlayBtn.gameObject.SetActive(isEnable);
                }
            );
            KTPlayBtn.transform.Find("text").GetComponent<Text>().text = LanguageTool.GetTextByKey("论坛");
        }
    }

    public GameObject guoqiArrow;
    public List<guoqitem> 可选国旗 = new List<guoqitem>();

    private bool isFocus = true;
    private bool isPause;
    private bool statuChange;

    public Text Status;    //错误信息
    public Canvas canvasBonus;     //奖励显示Canvas
    public GameObject GameMainCanvasObj;           //MainCanvas的物体
    public GameObject mCameraObj;                  //摄像机的物体
    public Canvas GameMainCanvas;                 //主界面Canvas
    public TweenScale taskTipScale;
    public TweenScale AchievementTipScale;
    public TweenScale pveTipScale;
    public TweenScale ShopTipScale;
    public TweenScale DeckTipScale;
    public TweenScale BoonTipScale;
    /// <summary>
    /// Tutorial progress shared with the guide code. Value 1 makes 加载场景 start the first PVE stage,
    /// and value 2 makes ExitBattle hand control to the guide. Start also checks it against 17.
    /// </summary>
    public static int iNewPlayerStep = 0;     //新手引导进度

    public GameObject goBonus;      //奖励Canvas
    public Text textBonusTitle;     //奖励的标题
    public Text textBonusDesc;      //奖励的具体描述
    public Text textBonusCount;     //奖励的数值
    public Image imageBonusItem;    //奖励物品的图片

    public GameObject goLoading;    //Loading的Canvas
    奖励回调 BonusCallback;   //奖励回调
    /// <summary>
    /// Records the page a battle was started from. ExitBattle switches on it to reopen that page
    /// and then resets it to None, and ShowSignAward waits until it is None.
    /// </summary>
    public static 战斗前页面类型 战斗前页面;
    private int 积分变化 = 0;
    public static bool 新手引导中 = false;

    public static string sceneName;
    public Dropdown LanguageDropDown;
    public GameObject 前往客服中心界面;

    public Button BuffBtn;
    public Image NPImage;           //主界面显示精英状态的图片
    private Sprite[] PlayerStateBuff;
    public Text StateName;
    public static bool IsBattleOver = false;

    private 消息_签到信息 _signInfo;
    private GameObject prefabSignForm;
    private GameObject m_UIPVPForm;
    public static AsyncOperation BattleLoad;
    /// <summary>
    /// Set by the network handler and consumed in Update, so entering the battle runs from Update
    /// and never while the lobby is still loading.
    /// </summary>
    bool 需进入战场 = false;
    private GameObject m_UICardDetail;            //查看卡牌详细信息
    private GameObject m_UICardManager;           //卡组管理界面
    private GameObject m_UICardPiece;             //卡牌碎片界面
    public UIPlayerNameForm playerNameForm;
    public UIPlayerHeadIconForm playerHeadIconForm;
    public GameObject nationalFlagObj;  //国家界面
    GameObject m_MessagePieceResult;    //碎片消息界面

    public Transform 国旗区域;
    public GameObject 国旗item;
    public Sprite[] 国旗资源表;
    public Image PLAYER国旗;
    int 当前切换国家;
    private Button KTPlayBtn;
    public GameObject prefabDeckSelect;
    public Transform DeckSelectCache;
    UIBoonForm _UIBoonForm;
    System.Text.StringBuilder sb;
    int CheckIndex;

    /// <summary>
    /// Loads the lobby's feature scenes one after another on top of the current scene, waiting
    /// after the first four. It then builds the card manager and card piece forms and tells the
    /// server the client is ready. Only after that does it hide the loading screen, which also
    /// releases Update.
    /// </summary>
    IEnumerator 加载场景()
    {

        yield return SceneManager.LoadSceneAsync("Tournament", LoadSceneMode.Additive);

        yield return new WaitForSeconds(0.3F);

        yield return SceneManager.LoadSceneAsync("PVE", LoadSceneMode.Additive);

        yield return new WaitForSeconds(0.3F);

        yield return SceneManager.LoadSceneAsync("Shop", LoadSceneMode.Additive);

        yield return new WaitForSeconds(0.1F);

        yield return SceneManager.LoadSceneAsync("Achievement", LoadSceneMode.Additive);

        yield return new WaitForSeconds(0.1F);

        yield return SceneManager.LoadSceneAsync("RankList", LoadSceneMode.Additive);

        yield return SceneManager.LoadSceneAsync("Task", LoadSceneMode.Additive);

        yield return SceneManager.LoadSceneAsync("Replay", LoadSceneMode.Additive);


        LoadCardManagerUI();
        yield return 0;

        LoadCardPieceUI();
        yield return 0;

        // This is sent only after every feature scene and both card forms exist, so server replies
        // can rely on them.
        Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_客户端加载完毕进入大厅, 0);

        // On a first-time account at step 1, it advances to step 2 and stores that step per
        // account. It then requests campaign 1, stage 1 with deck 0, which leads straight into the
        // tutorial battle.
        if (iNewPlayerStep == 1)
        {
            yield return new WaitForSeconds(0.3F);

            iNewPlayerStep = 2;
            PlayerPrefs.SetInt(ClientSetting.Account + "NewPlayerStep", iNewPlayerStep);
            PlayerPrefs.Save();

            Player.当前战役 = PveDB.获取战役(1);
            Player.当前准备挑战关卡 = Player.当前战役.获取关卡(1);
            Player.当前套牌编号 = 0;
            消息_请求挑战关卡 msg = new 消息_请求挑战关卡(Player.当前战役.编号, Player.当前准备挑战关卡.编号, Player.当前套牌编号);
            Network.Instance.GSLink.SendMsg<消息_请求挑战关卡>(FistNet.MsgType.C2S_请求挑战关卡, msg);

            MessageTipControl.Instance.BeginLoading();
        }
        // Hiding the loading screen is what lets Update start pumping the network and acting on
        // pending battle notices.
        goLoading.SetActive(false);
    }

    void Start()
    {
        prefabSignForm = CustomResources.GetPrefabByName("UI/SignCanvas");
        Singleton<EventManager>.Instance.RegisterEventHandle(UIEventDefine.UINationalFlagOpen, OnNationalFlagOpen);


        AudioTool.PlayBGM("主界面背景音乐");


        // The loading screen is shown before the coroutine starts, so Update returns early until
        // 加载场景 finishes.
        goLoading.SetActive(true);
        StartCoroutine(加载场景());

        // The guide prefab is spawned only for an early account: fewer than 2 packs opened,
        // tutorial step below 17 and fewer than 3 challenges.
        if (Player.玩家数据.开包数量 < 2 && iNewPlayerStep < 17 && Player.玩家数据.总挑战次数 < 3)
        {
            if (guidePrefab != null)
                GameObject.Instantiate(guidePrefab);
        }

        初始化国旗表();
        初始化语言列表();
        UpdatePlayerImage();

        // If the stored time of the last stamina use cannot be parsed, the exception is only
        // logged and Player.扣除体力时间 keeps its previous value.
        string strStartTime = UnityEngine.PlayerPrefs.GetString("上次使用体力时间");
        try
        {
            if (!string.IsNullOrEmpty(strStartTime))
                Player.扣除体力时间 = DateTime.Parse(strStartTime);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }

        检测福利红点();

        // The welfare check runs once now and again on each tick of a repeating timer, so the tip
        // can appear later without any user action.
        Timer t = Singleton<TimerManager>.Instance.NewTimer(180, 0, true);
        t.mTickHandler = 检测福利红点;

        StatisticsSelriFen.GoGameMain();
    }


    void OnDestroy()
    {
        // Start registered OnNationalFlagOpen with this shared EventManager. This clears its
        // registrations through UnRegisterAll when the lobby is destroyed.
        Singleton<EventManager>.Instance.UnRegisterAll();
    }

    public void UpdatePlayerImage()
    {
        if (Player.玩家数据.新手账号 == true)
        {
            NPImage.sprite = PlayerStateBuff[0];
            StateName.text = LanguageTool.GetTextByKey("启程");
        }
        else
        {
            NPImage.sprite = PlayerStateBuff[1];
            StateName.text = LanguageTool.GetTextByKey("真理");
        }
        NPImage.SetNativeSize();
    }

    void Update()
    {
        // While the loading screen is up, nothing below runs: no network pump, no heartbeat and no
        // battle entry.
        if (goLoading.activeSelf)
        {
            return;
        }

        if (Network.Instance != null)
            Network.Instance.Update();




        // The heartbeat is sent only when a game-server link exists. The timestamp is refreshed
        // only after a send, so a missing link retries every frame.
        if ((DateTime.Now - 心跳时间).TotalSeconds > 30)
        {
            if (Network.Instance != null)
                if (Network.Instance.GSLink != null)
                {
                    Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_心跳检测消息响应, 1);
                    心跳时间 = DateTime.Now;
                }
        }


        // A battle notice takes priority: the remaining checks are skipped for this frame once the
        // battle is entered.
        if (需进入战场)
        {
            进入战场();
            return;
        }

        // A return to the tutorial happens only when all of these hold: the flag is set, it is an
        // ordinary reconnect, the guide exists and the player has more than one challenge. The
        // flag is cleared in 进入战场, not here.
        if (UITool.重返教程)
            if (UITool.isReset == 重连情况枚举.普通重连)
                if (Guide.Instance != null)
                    if (Player.玩家数据.总挑战次数 > 1)
                    {
                        Debug.Log("Guide.Instance.重返新手教程()");
                        Guide.Instance.重返新手教程();
                    }

    }


    private void 消息处理_更新活力值(MemoryStream ms)
    {
        int iHP = ProtoBuf.Serializer.Deserialize<int>(ms);
        // Resets the recovery countdown to the configured interval times 60; an interval of 5
        // gives 300.
        Player.体力恢复剩余时间 = GameDatas.clientGameData.玩家活力恢复时间间隔 * 60;
        Player.玩家数据.活力 = iHP;
        WarMap.Instance.刷新金币();
    }

    #region 进入模块   

    /// <summary>
    /// Hides the PVE tip before opening the PVE scene. If that scene has not been loaded, nothing
    /// happens.
    /// </summary>
    public void EnterPVE()
    {
        if (ScenePVE.Instance != null)
        {
            pveTipScale.gameObject.SetActive(false);
            ScenePVE.Instance.Show();
        }
    }

    public void EnterDeckManager(GameObject parentNode = null)
    {
        ShowCardManagerUI(parentNode);
    }

    public void EnterShop()
    {
        if (ShopControl.Instance != null)
        {
            ShopControl.Instance.Show();
        }
    }

    public void EnterRankList()
    {
        if(RankListControl.Instance != null)
        {
            RankListControl.Instance.Show();
        }
    }

    public void EnterTask()
    {
        if (TaskControl.Instance != null)
        {
            TaskControl.Instance.Show();
        }
    }

    public void EnterAchievement()
    {
        if (AchievementControl.Instance != null)
        {
            AchievementControl.Instance.Show();
        }
    }

    public void EnterReplay()
    {
        if (ReplayControl.Instance != null)
        {
            ReplayControl.Instance.Show();
        }
    }

    public void EnterPvp()
    {
        ShowPVP(true);
    }

    public void EnterCardPiece()
    {
        ShowCardPieceUI();
    }

    #endregion

    /// <summary>
    /// The tween component and its object are switched together so a hidden tip does not keep
    /// animating.
    /// </summary>
    public void ShowAndHideTaskTip(bool b)
    {
        taskTipScale.enabled = b;
        taskTipScale.gameObject.SetActive(b);
    }

    public void ShowAndHideAchievementTip(bool b)
    {
        AchievementTipScale.enabled = b;
        AchievementTipScale.gameObject.SetActive(b);
    }

    public void EnterTourments()
    {
        if (SceneTournament.Instance != null)
        {
            SceneTournament.Instance.ShowTournamentList();
        }
    }

    /// <summary>
    /// Hides the lobby canvases and switches to the battle loader. It also sets the reconnect mode
    /// to in-battle and passes along the replay record. A null record means a live battle.
    /// </summary>
    public void EnterBattle(战斗录像存档 record = null)
    {

        if (GameMainCanvas != null)
        {
            GameMainCanvas.gameObject.SetActive(false);
        }
        if (canvasBonus != null)
            canvasBonus.gameObject.SetActive(false);
        MessageTipControl.Instance.showLoadingBattle();
        // While in battle, each network handshake resends C2S_断线重回战斗 through the registered
        // handler, so a dropped connection rejoins the fight. ExitBattle removes this handler.
        UITool.isReset = 重连情况枚举.战斗掉线重连;
        BattleStateClient.战斗录像 = record;
        AudioTool.StopBGM();
        FOTEventDispatch.RegisterEvent(EventType.握手完毕, 通知处理_战斗中断线重练握手完毕);
        Network.ClearBattleMsg();
        Loading.AsLoadBattle();
        MessageTipControl.Instance.EndLoading();

        // A battle started from the vault page also closes the tournament list behind it.
        switch (战斗前页面)
        {
            case 战斗前页面类型.金库:

                SceneTournament.Instance.HideTournamentList();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Restores the lobby after a battle and, unless the tutorial takes over, reopens the page
    /// recorded in 战斗前页面. It then clears that page and shows any sign-in reward that arrived during
    /// the battle.
    /// </summary>
    public void ExitBattle()
    {

        AudioTool.PlayBGM("主界面背景音乐");


        FOTEventDispatch.UnregisterEvent(EventType.握手完毕, 通知处理_战斗中断线重练握手完毕);
        GameMainCanvas.gameObject.SetActive(true);
        canvasBonus.gameObject.SetActive(true);

        // At tutorial step 2 the PVE scene is left hidden, because the guide handles what comes
        // next.
        if (ScenePVE.Instance != null && iNewPlayerStep != 2)
        {
            ScenePVE.Instance.gameObject.SetActive(true);
            // The world tip plays when any campaign record has not been entered yet and the war
            // map is visible.
            bool bSendEnter = Player.玩家数据.战役记录列表.Exists(x => x.已进入 == false);
            if (bSendEnter && WarMap.Instance != null && WarMap.Instance.gameObject.activeInHierarchy)
                UITool.PlayTween(WarMap.Instance.EnterWorldTipScale);
        }

        Player.RefreshCardsBattleRecord();

        Loading.ExitBattle();
        mCameraObj.SetActive(true);

        // At tutorial steps 2 and 5 control passes to the guide with steps 1 and 4, and the method
        // returns. The page switch, the reset of 战斗前页面, the weekly reward and the sign-in reward
        // are all skipped.
        if (新手引导中 && Guide.Instance != null)
        {
            if (iNewPlayerStep == 2)
            {
                Guide.Instance.新手引导(1);
                return;
            }
            else if (iNewPlayerStep == 5)
            {
                Guide.Instance.新手引导(4);
                return;
            }
        }
        新手引导中 = true;
        switch (战斗前页面)
        {
            case 战斗前页面类型.None:
                break;
            case 战斗前页面类型.PVE:
                ScenePVE.Instance.Show();

                // Counts consecutive PVE losses per account. Example: a stored count of 2 becomes
                // 3. With at least 200 gold the hint is shown and the count resets to 0; with less
                // gold the 3 is stored and the hint can show on a later loss.
                if (ScenePVE.PVE战斗结果 == false)
                {
                    int iLoseCount = PlayerPrefs.GetInt(ClientSetting.Account + "当前负场");
                    iLoseCount += 1;
                    if (Player.玩家数据.金钱 >= 200 && iLoseCount >= 3)
                    {
                        MessageBox.ShowMessage("提示", "pve失败引导", MessageBoxButtonChoice.Ok);
                        PlayerPrefs.SetInt(ClientSetting.Account + "当前负场", 0);
                    }
                    else
                        PlayerPrefs.SetInt(ClientSetting.Account + "当前负场", iLoseCount);
                }

                break;
            case 战斗前页面类型.娱乐赛:
                ShowPVP(true);
                break;
            case 战斗前页面类型.积分赛:
                ShowPVP(true);
                break;
            case 战斗前页面类型.金库:

                SceneTournament.Instance.金库结算();
                break;
            case 战斗前页面类型.星海:
                SceneTournament.Instance.ShowTournament(赛事类型.远征星海);
                break;
            case 战斗前页面类型.周赛:
                weekTour.返回活动界面();
                weekTour.me.周赛战斗结算();
                break;
            case 战斗前页面类型.流星拳赛:
                SceneTournament.Instance.canvas.gameObject.SetActive(true);
                BoxTour.me.Open();
                break;
            default:
                break;
        }
        战斗前页面 = 战斗前页面类型.None;


        // Weekly tournament rewards are handed out here if they have not been claimed yet.
        if (!weekTour.是否领取周赛奖励)
        {
            weekTour.me.周赛发奖();
        }

        // This runs after 战斗前页面 was reset to None, so a sign-in message held back during battle is
        // shown now.
        ShowSignAward();
    }

    #region 切换服务器&&中断线重连
    /// <summary>
    /// A one-shot handler: it requests player data after a server-switch handshake and then
    /// unregisters itself.
    /// </summary>
    public void 通知处理_切换服务器握手完毕(object data)
    {
        消息_查询玩家数据 msg = new 消息_查询玩家数据(1);
        Network.Instance.GSLink.SendMsg<消息_查询玩家数据>(FistNet.MsgType.C2S_查询玩家数据, msg);
        FOTEventDispatch.UnregisterEvent(EventType.握手完毕, 通知处理_切换服务器握手完毕);
    }



    public void 通知处理_战斗中断线重练握手完毕(object data)
    {
        Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_断线重回战斗, 1);
    }

    #endregion

    #region 战斗关联模块
    /// <summary>
    /// 消息通知准备回到战斗
    /// </summary>
    /// <param name="data">Data.</param>
    private void 消息处理_通知进入战场(MemoryStream data)
    {
        // Only sets a flag. Update calls 进入战场 once loading is done, and the flag is cleared there.
        需进入战场 = true;
    }

    private void 进入战场()
    {
        需进入战场 = false;
        if (UITool.重返教程)
            UITool.重返教程 = false;

        // Enters the battle first, then lets the PVP page run its own steps for a battle that has
        // started.
        EnterBattle();

        if (PvpControl.Instance != null)
            PvpControl.Instance.进入战斗前();
    }

    /// <summary>
    /// 消息 收到战斗录像
    /// </summary>
    /// <param name="data">Data.</param>
    public void 消息处理_请求录像数据结果(MemoryStream ms)
    {
        // Closes the loading tip and the replay scene before checking the record. An ID below zero
        // means the replay has expired, so the player only sees the message and no battle starts.
        MessageTipControl.Instance.EndLoading();
        ReplayControl.Instance.SceneCanvas.SetActive(false);
        战斗录像存档 天梯战斗录像 = ProtoBuf.Serializer.Deserialize<战斗录像存档>(ms);
        if (天梯战斗录像.ID < 0)
        {
            MessageBox.ShowMessage("错误", "录像已过期，无法观看", MessageBoxButtonChoice.Ok);
            return;
        }
        EnterBattle(天梯战斗录像);
    }
    #endregion


    #region 国旗

    /// <summary>
    /// Fills the name form, then loads one flag sprite per entry of the flag table in table order.
    /// It then builds one selectable item per sprite and highlights the player's current country.
    /// </summary>
    private void 初始化国旗表()
    {
        playerNameForm.SetPlayerName(Player.名称);
        playerNameForm.SetPlayerHead(Player.玩家数据.头像);
        playerHeadIconForm.InitHeadIcon();

        List<T_flagBean> Container = SrcFactory.t_flagContainer.GetList;
        国旗资源表 = new Sprite[Container.Count];
        for (int i = 0; i < Container.Count; i++)
        {
            国旗资源表[i] = CustomResources.GetSpriteByName("guoqi/" + Container[i].Pic);
        }

        playerNameForm.SetPlayerLv(Player.玩家数据.等级);
        // A stored country index beyond the flag table is reset to 0, so it can be used to index
        // 国旗资源表.
        if (Player.玩家数据.国家 >= 国旗资源表.Length)
            Player.玩家数据.国家 = 0;
        当前切换国家 = Player.玩家数据.国家;

        PLAYER国旗.sprite = 国旗资源表[Player.玩家数据.国家];



        int k = 0;
        foreach (Sprite s in 国旗资源表)
        {
            GameObject g = GameObject.Instantiate(国旗item, 国旗区域);
            guoqitem qi = g.GetComponent<guoqitem>();
            可选国旗.Add(qi);
            qi.初始化(s, k);
            // Each click handler captures that iteration's item, so clicking selects exactly that
            // flag.
            qi.bu.onClick.AddListener(() =>
            {
                切换国旗(qi);

            });
            qi.hiLight.SetActive(k == Player.玩家数据.国家);
            k++;
        }

    }
    /// <summary>
    /// Only moves the highlight and the pending choice; nothing is sent until 确定切换国家.
    /// </summary>
    void 切换国旗(guoqitem qi)
    {
        当前切换国家 = qi.index;
        foreach (guoqitem gg in 可选国旗)
        {
            gg.hiLight.SetActive(gg == qi);
        }
    }


    private void OnNationalFlagOpen()
    {
        if (nationalFlagObj != null && nationalFlagObj.activeSelf == false)
        {
            nationalFlagObj.SetActive(true);
        }
    }
    /// <summary>
    /// Sends the pending country to the server, then updates the local data and the shown flag
    /// without waiting for a reply.
    /// </summary>
    public void 确定切换国家()
    {
        Network.Instance.GSLink.SendMsg<int>(FistNet.MsgType.C2S_选择国旗, 当前切换国家);
        Player.玩家数据.国家 = 当前切换国家;

        PLAYER国旗.sprite = 国旗资源表[Player.玩家数据.国家];
    }
    #endregion
    /// <summary>
    /// Options are added in Enum.GetValues order, which sorts by underlying value. Dropdown index n
    /// therefore stands for enum value n + 1, provided the values are consecutive from 1.
    /// </summary>
    void 初始化语言列表()
    {
        LanguageDropDown.ClearOptions();
        foreach (object o in Enum.GetValues(typeof(FistNet.LanguageEnum)))
        {
            LanguageDropDown.options.Add(new Dropdown.OptionData(LanguageTool.GetTextByKey(o.ToString())));
        }

        // Example: a language whose enum value is 2 selects option index 1.
        LanguageDropDown.value = (int)ClientSetting.Language - 1;
        LanguageDropDown.RefreshShownValue();
    }

    /// <summary>
    /// The score change is kept until the form is closed and is then passed to the callback.
    /// </summary>
    public void 打开奖励界面(int 金币, 奖励回调 callback = null, int 分数 = 0)
    {
        textBonusCount.text = Player.显示金币加成文本((int)金币);
        BonusCallback = callback;
        goBonus.SetActive(true);
        积分变化 = 分数;

    }

    /// <summary>
    /// The callback, if any, receives the score change saved by 打开奖励界面.
    /// </summary>
    public void 关闭奖励界面()
    {
        goBonus.SetActive(false);
        if (BonusCallback != null)
            BonusCallback(积分变化);
    }

    public void 切换语言()
    {
        // Returns when the dropdown is inactive or disabled, so changes made while the control is
        // hidden are ignored.
        if (LanguageDropDown.isActiveAndEnabled == false)
            return;
        // The new language is saved before the prompt, so it is kept whether the player confirms
        // or cancels. Confirming logs out and reloads the Title scene.
        ClientSetting.Language = (FistNet.LanguageEnum)(LanguageDropDown.value + 1);
        PlayerPrefs.SetInt("systemLanguage", (int)ClientSetting.Language);
        MessageBox.ShowMessage("提示", "修改语言需重启后生效", MessageBoxButtonChoice.OkAndCancel, () =>
        {
            Network.Instance.isLogin = false;
            FOTEventDispatch.BroardcastEvent(EventType.LoginOut);
            SceneManager.LoadScene("Title");
        });
    }

    /// <summary>
    /// On the first call it creates the deck selector under the given content and centres it. Later
    /// calls reuse the existing instance's ShowDeckList.
    /// </summary>
    public void ShowDeckList(Transform content)
    {
        GameObject g = null;
        if (DeckSelect.Instance == null)
        {
            g = Instantiate(prefabDeckSelect);
            if (g != null)
            {
                //  居中UI的父节点单独处理，
                g.transform.SetParent(content);
                g.transform.localScale = Vector2.one;
                g.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            DeckSelect.Instance.ShowDeckList(content);
        }
    }

    public void 消息处理_显示签到信息(MemoryStream data)
    {
        // Keeps the sign-in data until it can be shown; ShowSignAward may leave it pending.
        _signInfo = ProtoBuf.Serializer.Deserialize<消息_签到信息>(data);
        ShowSignAward();
    }

    /// <summary>
    /// Shows the sign-in form only when no battle page is recorded. The data is cleared once shown,
    /// so each message opens the form at most once. If the prefab is missing, the data stays
    /// pending.
    /// </summary>
    public void ShowSignAward()
    {
        if (_signInfo == null)
            return;

        if (战斗前页面 == 战斗前页面类型.None)
        {
            if (this.prefabSignForm != null)
            {
                GameObject ob = GameObject.Instantiate(this.prefabSignForm) as GameObject;
                UISignControlForm uicsf = ob.GetComponent<UISignControlForm>();
                uicsf.RefreshAward(_signInfo.当前签到轮数, _signInfo.该轮签到天数, _signInfo.领取结果列表);
                _signInfo = null;
            }
        }
    }

    /// <summary>
    /// The PVP form is built on first use, parented to the main canvas and reset to the origin at
    /// unit scale. Later calls only toggle it.
    /// </summary>
    public void ShowPVP(bool isShow)
    {
        if (this.m_UIPVPForm == null)
        {
            GameObject GoodsBase = CustomResources.GetPrefabByName("UI/UIPVPForm");
            this.m_UIPVPForm = GameObject.Instantiate(GoodsBase) as GameObject;
            this.m_UIPVPForm.transform.parent = GameMainCanvasObj.transform;
            this.m_UIPVPForm.transform.localPosition = Vector3.zero;
            this.m_UIPVPForm.transform.localScale = Vector3.one;
        }
        this.m_UIPVPForm.SetActive(isShow);
    }

    public void ShowCardManagerUI(GameObject parentNode = null)
    {
        m_UICardManager.SetActive(true);
        if (DeckTipScale.gameObject.activeInHierarchy)
            DeckTipScale.gameObject.SetActive(false);

        // The calling page is hidden unless it is the main canvas itself. It is stored in
        // m_lastCavas for CardControl.
        if (parentNode!=null&&parentNode.gameObject!=Instance.GameMainCanvasObj)
        {
            parentNode.gameObject.SetActive(false);
        }
        CardControl cardControl= m_UICardManager.GetComponent<CardControl>();

        cardControl.m_lastCavas = parentNode;
        cardControl.Show();
    }

    /// <summary>
    /// The detail form is created once and reused. Its content is filled before it is activated.
    /// </summary>
    public void ShowCardDetail(int Card, Vector3 cardPos, CardOfPlayer.CardType cardType)
    {
        if (this.m_UICardDetail == null)
        {
            GameObject goodsBase = CustomResources.GetPrefabByName("UI/UIShowCardDetailForm");
            this.m_UICardDetail = GameObject.Instantiate(goodsBase) as GameObject;
            this.m_UICardDetail.transform.parent = GameMainCanvasObj.transform;
            this.m_UICardDetail.transform.localPosition = Vector3.zero;
            this.m_UICardDetail.transform.localScale = Vector3.one;
        }
        m_UICardDetail.GetComponent<ShowCardDetail>().ShowCardInfo(Card, cardPos, cardType);
        m_UICardDetail.SetActive(true);
    }

    /// <summary>
    /// BUFF处理
    /// </summary>
    /// <param name="ms"></param>
    public void RemovePlayerBuff(MemoryStream ms)
    {
        // IDs that are not present in BUFFS are skipped. The buff display is refreshed once after
        // all removals.
        List<int> lists1 = ProtoBuf.Serializer.Deserialize<List<int>>(ms);
        
        for (int i = 0; i < lists1.Count; i++)
        {
            if (Player.玩家数据.BUFFS.ContainsKey(lists1[i]))
            {
                Player.玩家数据.BUFFS.Remove(lists1[i]);
            }
        }
        Player.刷新BUFF();
    }
    public void AddPlayerBuff(MemoryStream ms)
    {
        // Refreshes the shop item being bought, if any, before adding the buff. It then broadcasts
        // GetMonthCardRefresh for listeners.
        if (PayShop.Instance.当前购买商品 != null)
        {
            PayShop.Instance.当前购买商品.OnEnable();
        }

        Buff buff = ProtoBuf.Serializer.Deserialize<Buff>(ms);

        Player.增加BUFF(buff.ID, 1);
        Singleton<EventManager>.Instance.Broadcast(UIEventDefine.GetMonthCardRefresh);
    }
    public void GetGift(MemoryStream ms)
    {
        MessageTipControl.Instance.EndLoading();
        消息_领取礼包结果 消息 = ProtoBuf.Serializer.Deserialize<消息_领取礼包结果>(ms);
        // Negative results stop here with a message. Codes -1, -2 and -4 have texts, and any other
        // negative code shows an empty text.
        if (消息.结果 < 0)
        {
            string s = string.Empty;
            switch (消息.结果)
            {
                case -1:
                    s = "礼包不存在";
                    break;
                case -2:
                    s = "礼包未解锁";
                    break;
                case -4:
                    s = "礼包已满";
                    break;
                default:
                    break;
            }
            MessageBox.ShowMessage("提示", s, MessageBoxButtonChoice.Ok);
            return;
        }
        // Rewards are granted before the per-gift handling below.
        Player.获取奖励(消息.领取结果列表, true);

        switch (消息.礼包ID)
        {
            case 1:
                Singleton<EventManager>.Instance.Broadcast<消息_领取礼包结果>(UIEventDefine.SendGift, 消息);
                break;
            case 2:
            case 3:
                // Gifts 2 and 3 lower the remaining count stored under their own ID.
                Player.玩家数据.奖励礼包次数[消息.礼包ID]--;
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            default:
                break;
        }
    }

    #region 碎片
    /// <summary>
    /// Built hidden during lobby loading, so ShowCardPieceUI only has to activate and refresh it.
    /// </summary>
    private void LoadCardPieceUI()
    {
        if (this.m_UICardPiece == null)
        {
            GameObject GoodsBase = CustomResources.GetPrefabByName("UI/UICardPieceForm");
            this.m_UICardPiece = GameObject.Instantiate(GoodsBase) as GameObject;
            this.m_UICardPiece.transform.parent = GameMainCanvasObj.transform;
            this.m_UICardPiece.transform.localPosition = Vector3.zero;
            this.m_UICardPiece.transform.localScale = Vector3.one;
            this.m_UICardPiece.SetActive(false);
        }
    }

    private void LoadCardManagerUI()
    {
        if (this.m_UICardManager == null)
        {
            GameObject GoodsBase = CustomResources.GetPrefabByName("UI/UICardManagerForm");
            // The card manager form is created here through UITool during 加载场景, and
            // ShowCardManagerUI then activates it.
            m_UICardManager = UITool.生成Rect对象(GoodsBase, GameMainCanvasObj.transform);
        }
    }


    public void ShowCardPieceUI()
    {
        // An empty piece collection means the merge feature is not open, so the form is not shown.
        if (Player.玩家数据.碎片.Count <= 0)
        {
            MessageBox.ShowMessage("提示", "你还未开启合成功能", MessageBoxButtonChoice.Ok);
            return;
        }

        if (this.m_UICardPiece == null)
            this.LoadCardPieceUI();

        this.m_UICardPiece.SetActive(true);
        this.m_UICardPiece.GetComponent<UICardPieceForm>().RefreshCardAll(false);
    }
    /// <summary>
    /// Refreshes the piece form only when it exists and is visible in the hierarchy.
    /// </summary>
    public void UpdateCardPieceUI()
    {
        if (this.m_UICardPiece != null && this.m_UICardPiece.activeInHierarchy == true)
        {
            UICardPieceForm cpf = this.m_UICardPiece.GetComponent<UICardPieceForm>();
            cpf.RefreshPlayerList();
            cpf.RefreshCardAll(false);
        }
    }

    /// <summary>
    /// The result pop-up is created once under the main canvas and reused. Each call reactivates it
    /// and shows the new piece and message.
    /// </summary>
    public void ShowMessagePieceResult(int pieceID, string message = "")
    {
        if (this.m_MessagePieceResult == null)
        {
            GameObject ob = CustomResources.GetPrefabByName("UI/MessagePieceResult");
            this.m_MessagePieceResult = GameObject.Instantiate(ob) as GameObject;
            this.m_MessagePieceResult.transform.SetParent(this.GameMainCanvasObj.transform);
            this.m_MessagePieceResult.transform.localPosition = Vector3.zero;
            this.m_MessagePieceResult.transform.localScale = Vector3.one;
        }
        this.m_MessagePieceResult.SetActive(true);
        this.m_MessagePieceResult.GetComponent<MessagePieceResult>().ShowMessage(pieceID, message);
    }
    #endregion

    // 激活头像框
    private void OnActivateHead(MemoryStream ms)
    {
        消息_激活头像 消息 = ProtoBuf.Serializer.Deserialize<消息_激活头像>(ms);
        playerHeadIconForm.OnActivateHead(消息);
    }

    // 头像框过期
    private void OnBeOverdueHead(MemoryStream ms)
    {
        int 头像ID = ProtoBuf.Serializer.Deserialize<int>(ms);
        playerHeadIconForm.OnBeOverdueHead(头像ID);
    }

    /// <summary>
    /// Showing the tip restarts its tween from the beginning; hiding it only deactivates the
    /// object.
    /// </summary>
    public void ShowBoonTip(bool isShow = true)
    {
        BoonTipScale.gameObject.SetActive(isShow);
        if (isShow)
        {
            BoonTipScale.ResetToBeginning();
            BoonTipScale.PlayForward();
        }
    }


    /// <summary>
    /// The form is instantiated once, and the UIBoonForm singleton is cached. Opening the form also
    /// hides the welfare tip.
    /// </summary>
    public void OpenUIBoonForm()
    {

        if (_UIBoonForm == null)
        {
            UITool.生成对象(CustomResources.GetPrefabByName("UI/UIBoonForm"), GameMainCanvasObj.transform);
            _UIBoonForm = UnitySingleton<UIBoonForm>.Instance;

        }
        UnitySingleton<UIBoonForm>.Instance.Show();        
        ShowBoonTip(false);
    }

    /// <summary>
    /// Shows the welfare tip when buff 4 is active and gift 1 has not been claimed today, or when
    /// Player reports a claimable reward. Expiry is compared with UTC time and the claim date with
    /// the local date. This method only ever shows the tip; it never hides it.
    /// </summary>
    public void 检测福利红点()
    {
        bool 有福利可领 = false;
        if (Player.玩家数据.BUFFS.ContainsKey(4) && Player.玩家数据.BUFFS[4].到期时间 > System.DateTime.UtcNow)
        {
            if (Player.玩家数据.奖励礼包领取时间记录.ContainsKey(1))
            {
                if (Player.玩家数据.奖励礼包领取时间记录[1].Date != System.DateTime.Now.Date)
                {
                    有福利可领 = true;
                }
            }
            else
            {
                有福利可领 = true;
            }
        }

        if (Player.是否有奖励领取())
        {
            有福利可领 = true;
        }
        if (有福利可领)
            ShowBoonTip(true);

    }
    // 社交分享
    public void ShareFB()
    {
        // CheckIndex doubles as a busy flag and a poll counter: any value above 0 means a share is
        // already in progress.
        if (CheckIndex > 0) return;
        CheckIndex = 1;
        sb = new System.Text.StringBuilder();
        // The screenshot name comes from the current UTC file time, so each share writes a new
        // file under persistentDataPath.
        string fileName = DateTime.UtcNow.ToFileTime() + ".png";
        Application.CaptureScreenshot(fileName);
        sb.Append(Application.persistentDataPath).Append("/").Append(fileName);
        StartCoroutine(CheckPicExist(sb.ToString()));
        Debug.Log(sb);
    }
    /// <summary>
    /// Polls for the screenshot about every 0.8 seconds. CheckIndex starts at 1 and grows by one
    /// per wait, so the share gives up once it passes 10, after ten waits. On success or failure it
    /// resets CheckIndex to 0 so the next share can start.
    /// </summary>
    IEnumerator CheckPicExist(string path)
    {
        while (!File.Exists(path))
        {
            yield return new WaitForSeconds(.8f);
            CheckIndex += 1;
            if (CheckIndex > 10)
            {
                Debug.Log("分享失败 " + CheckIndex);
                CheckIndex = 0;
                yield break;
            }
            yield return null;
        }
        StatisticsSelriFen.分享至FB(path);
        CheckIndex = 0;
    }
}
