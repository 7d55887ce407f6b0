/*
 * Runs the campaign map screen. Create builds one WarMapItem per map in `war`. ShowBattleDesc
 * fills the level panel with enemy icons and reward rows, and records the chosen level in
 * Player.当前准备挑战关卡. ChallengeBattle then checks that level against energy and deck rules and sends
 * the request, and the replies come back through the handlers that Init registers. Update counts
 * down energy regeneration and drives the press-and-hold energy tip. `war` must be set, and Init
 * must have run, before Create, Refresh, ShowBattleDesc or ChallengeBattle is used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Events;
using ProtoBuf;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// Awake overwrites _Instance every time it runs, so Instance returns the most recently awakened
/// WarMap.
/// </summary>
public class WarMap : MonoBehaviour
{
    /// <summary>
    /// Restored from PlayerPrefs in Start. Create and Refresh reset it to 0 whenever it falls
    /// outside 0..Count-1: with 5 maps, a stored 7 becomes 0.
    /// </summary>
    [HideInInspector]
    public int mapIndex;

    /// <summary>
    /// Loaded in Init. Create instantiates it once per map, so Init has to run before Create.
    /// </summary>
    GameObject PrefabWarMapItem;
    /// <summary>
    /// Campaign currently shown. Refresh, ShowBattleDesc, ChallengeBattle and SavePosition read it
    /// without a null check; only Create and ShowWarDesc return early when it is null.
    /// </summary>
    public 战役 war;
    public bool isShowDesc;

    static WarMap _Instance = null;

    [SerializeField]
    GameObject goMap;   //地图
    [SerializeField]
    GameObject goDesc;  //战役描述附带参战条件
    [SerializeField]
    Text textName;
    [SerializeField]
    Text textDesc;
    [SerializeField]
    Text textCardNumLimit;
    [SerializeField]
    Text textWarName;   //战役名称
    [SerializeField]
    Text textWarCount;  //战役有效挑战数
    [SerializeField]
    Text textPlayerMP;  //体力值
    [SerializeField]
    Text textPlayerGold;    //金币
    [SerializeField]
    Button buttonPrev;  //上一个地图的按钮
    [SerializeField]
    Button buttonNext;  //下一个地图的按钮
    [SerializeField]
    TweenPosition tpWarMap;
    [SerializeField]
    GameObject goBattleMessageBox;  //战斗上方的提示
    [SerializeField]
    Text textBattleMessageBox;  //战斗上方提示文本
    [SerializeField]
    GameObject goBattleDesc;    //关卡选择界面
    public GameObject bossIcon;
    [SerializeField]
    Text textBattleName;
    [SerializeField]
    Text textBonus1;    //胜利后的奖励1
    [SerializeField]
    Text textBonus2;    //胜利后的奖励2
    [SerializeField]
    Text textBonus3;    //胜利后的奖励3
    [SerializeField]
    Image imageCheck1;  //胜利了1次的打钩
    [SerializeField]
    Image imageCheck2;  //胜利了2次的打钩
    [SerializeField]
    Image imageCheck3;  //胜利了3次的打钩
    public GameObject goBonus;   //战斗后界面
    public Text testNoBonus;
    public Text textChallenge;  //开始挑战文本
    public Image imageChallenge;    //开始挑战背景

    /// <summary>
    /// Filled by Create. Each entry's GameObject is destroyed and the list cleared at the start of
    /// the next Create.
    /// </summary>
    List<WarMapItem> listWarMapItems = new List<WarMapItem>(); //关卡地图数组
    /// <summary>
    /// Receives both the enemy icons and the reward card icons built by ShowBattleDesc. All of them
    /// are destroyed at the start of the next ShowBattleDesc.
    /// </summary>
    List<GameObject> listOldBossImages = new List<GameObject>(); //用来保存图片链接，再关闭战斗前清除
    /// <summary>
    /// Holds the CardCommon nodes made by 发放奖励. They are destroyed in 消息处理_胜利奖励 before new ones are
    /// made, and again in ShowBattleDesc.
    /// </summary>
    List<GameObject> listOldBonusImages = new List<GameObject>();

    float fDeckScrollBarHideTime;
    [SerializeField]
    GameObject goBattleBonus;   //胜利后界面
    [SerializeField]
    Text textFinalBonus;    //最终获得金币
    [SerializeField]
    Image imageBonusWindow;
    [SerializeField]
    Image imageBonusFrame;
    [SerializeField]
    Button buttonCloseBonus;
    [SerializeField]
    RectTransform textBonusTran;


    [SerializeField]
    GameObject goCardInfo;  //查看卡牌信息
    [SerializeField]
    CardCommon cardCommon;  //卡牌通用设置

    BattleDeck[] battleDecks;   //获取到的卡组或者卡组可牌

    [HideInInspector]
    public TweenScale EnterWorldTipScale;
    TweenScale AchivementTipScale;
    TweenScale ShopTipScale;
    TweenScale DeckTipScale;

    /// <summary>
    /// Starts at DateTime.MinValue, so the first click always passes. ChallengeBattle moves it
    /// three seconds ahead of the click.
    /// </summary>
    DateTime dtLastClickChallengeButton;    //点击挑战间隔时间，用于判断重复点击挑战造成重复发送

    /// <summary>
    /// CloseBattleBonus reads and clears this flag, together with iUnlockMoveX, to play a single
    /// map scroll and the item unlock effects.
    /// </summary>
    public bool isPlayUnlockEffect;
    public float iUnlockMoveX;

    /// <summary>
    /// 活力点击
    /// </summary>
    private float mpPressTime;
    public Text mpTipText;
    public GameObject mpTipObj;
    private bool isPressMp;

    /// <summary>
    /// Reused by Update; it is emptied with Remove before each rebuild of the tip text.
    /// </summary>
    StringBuilder sb = new StringBuilder();

    public bool isWin = false;

    public Transform taskbtnTran;
    public Transform deckBtnTran;
    /// <summary>
    /// Set on every OnEnable from taskbtnTran's local y.
    /// </summary>
    public static float yValue;
    public Transform DeckContentTran;

    public static WarMap Instance
    {
        get
        {
            return _Instance;
        }
    }

    /// <summary>
    /// Both null checks let this run safely when the text fields are not assigned. Init registers
    /// it for UICurrency_Refresh, and 消息处理_请求挑战关卡结果 calls it after deducting energy.
    /// </summary>
    public void 刷新金币()
    {
        if (textPlayerMP != null)
        {
            textPlayerMP.text = Player.玩家数据.活力 + "/" + GameDatas.clientGameData.玩家活力值上限;
        }

        if (textPlayerGold != null)
        {
            textPlayerGold.text = Player.玩家数据.金钱.ToString();
        }
    }

    //启动阶段初始化状态
    public void Init()
    {
        // Init is not called from Awake or Start, so the owner of this object must call it before
        // Create, or the prefab stays null.
        PrefabWarMapItem = CustomResources.GetPrefabByName("PrefabWarMapItem");
        // These handlers are what receive the challenge result, the victory reward and the balloon
        // messages for the rest of this class.
        Network.注册消息(FistNet.MsgType.S2C_请求挑战关卡结果, 消息处理_请求挑战关卡结果);
        Network.注册消息(FistNet.MsgType.S2C_胜利奖励, 消息处理_胜利奖励);
        Network.注册消息(FistNet.MsgType.S2C_活力气球刷新, 消息处理_刷新气球);
        Network.注册消息(FistNet.MsgType.S2C_领取活力气球结果, 消息处理_领取气球结果);
        Singleton<EventManager>.Instance.RegisterEventHandle(UIEventDefine.UICurrency_Refresh, 刷新金币);
    }

    private void OnDestroy()
    {
        // Removes the handler so the EventManager singleton stops invoking 刷新金币 on a destroyed
        // object.
        Singleton<EventManager>.Instance.UnRegisterEventHandle(UIEventDefine.UICurrency_Refresh, 刷新金币);
    }

    private void Awake()
    {
        _Instance = this;
        // Each path must exist under this object; otherwise Find returns null and GetComponent
        // throws.
        EnterWorldTipScale = transform.Find("goUI/ButtonEnterWorldMap/tip").GetComponent<TweenScale>();
        AchivementTipScale = transform.Find("goUI/ButtonAchivement/tip").GetComponent<TweenScale>();
        ShopTipScale = transform.Find("goUI/ButtonShop/tip").GetComponent<TweenScale>();
        DeckTipScale = transform.Find("goUI/ButtonDeck/tip").GetComponent<TweenScale>();
        // The screen starts hidden. Start and OnEnable only run once something activates it.
        gameObject.SetActive(false);
    }

    void Start()
    {
        // The key is the account plus "MapIndex", with a default of 0, so each account keeps its
        // own index.
        mapIndex = PlayerPrefs.GetInt(ClientSetting.Account + "MapIndex", 0);
        // A player-data update leads to Refresh, which needs `war` to be assigned by then.
        FOTEventDispatch.RegisterEvent(EventType.玩家数据更新, RefreshPlayerData);
        if (Player.玩家数据.活力气球数 > 0)
        {
            // Creates the balloon only if the player data already holds at least one. 生成气球 ignores
            // the call when a balloon already exists.
            生成气球();
        }
    }

    void OnEnable()
    {
        yValue = taskbtnTran.transform.localPosition.y;
        textPlayerMP.text = Player.玩家数据.活力 + "/" + GameDatas.clientGameData.玩家活力值上限;
    }

    /// <summary>
    /// 玩家数据中心通知数据更新
    /// </summary>
    /// <param name="ob"></param>
    
    public void RefreshPlayerData(object ob)
    {
        // Refresh reads war.名称 directly, so `war` must be set before this event arrives.
        Refresh();
    }

    /// <summary>
    /// 重新进入战役地图时刷新
    /// </summary>
    public void Create()
    {
        // With no campaign the old items are left in place and nothing is rebuilt.
        if (war == null)
        {
            Debug.Log("错误：地图数据文件为空");
            return;
        }
        //清理旧战役
        foreach (WarMapItem _oldItem in listWarMapItems)
        {
            // Destroy takes effect at the end of the frame, but the list is cleared at once, so no
            // stale item is refreshed later.
            Destroy(_oldItem.gameObject);
        }
        listWarMapItems.Clear();
        //加载新战役
        float position = PlayerPrefs.GetFloat(ClientSetting.Account + "War_" + war.编号 + "_MapPosition");
        goMap.transform.localPosition = new Vector2(position, 0);

        // One item per entry of 地图列表, in list order. Refresh(map) binds each item to its map.
        for (int i = 0; i < war.地图列表.Count; i++)
        {
            GameObject _goMapItem = UITool.生成对象(PrefabWarMapItem, goMap.transform);
            WarMapItem _mapItem = _goMapItem.GetComponent<WarMapItem>();
            _mapItem.Refresh(war.地图列表[i]);
            listWarMapItems.Add(_mapItem);
        }
        textWarName.text = LanguageTool.GetTextByKey(war.名称);
        // Shows the player's effective wins over the campaign's total challenge count, for example
        // "4/12".
        textWarCount.text = string.Format("{0}/{1}", Player.获取玩家战役有效胜利次数(war.编号), war.总挑战数);
        textPlayerMP.text = Player.玩家数据.活力 + "/" + GameDatas.clientGameData.玩家活力值上限;
        textPlayerGold.text = Player.玩家数据.金钱.ToString();
        // With an empty map list, Count - 1 is -1, so any index is reset to 0.
        if (mapIndex < 0 || mapIndex > war.地图列表.Count - 1)
        {
            mapIndex = 0;
        }

        Refresh();
    }
    public void Refresh()
    {
        // This parameterless Refresh updates each existing item and does not rebuild the list;
        // only Create does that.
        foreach (WarMapItem _old in listWarMapItems)
        {
            _old.Refresh();
        }
        textWarName.text = LanguageTool.GetTextByKey(war.名称);
        textWarCount.text = string.Format("{0}/{1}", Player.获取玩家战役有效胜利次数(war.编号), war.总挑战数);
        textPlayerMP.text = Player.玩家数据.活力 + "/" + GameDatas.clientGameData.玩家活力值上限;
        textPlayerGold.text = Player.玩家数据.金钱.ToString();
        if (mapIndex < 0 || mapIndex > war.地图列表.Count - 1)
        {
            mapIndex = 0;
        }
    }

    /// <summary>
    /// 关闭挑战描述
    /// </summary>
    public void CloseDesc()
    {
        goDesc.SetActive(false);
    }

    /// <summary>
    /// 显示参战条件
    /// </summary>
    public void ShowWarDesc()
    {
        if (war == null)
        {
            return;
        }

        textWarName.text = LanguageTool.GetTextByKey(war.名称);
        textWarCount.text = string.Format("{0}/{1}", Player.获取玩家战役有效胜利次数(war.编号), war.总挑战数);
        textName.text = LanguageTool.GetTextByKey(war.名称);
        // The description key is the campaign name with "描述" appended.
        textDesc.text = LanguageTool.GetTextByKey(war.名称 + "描述");
        // When a minimum count is set, the text shows the main race (the int cast to 种族枚举) and the
        // required count. Otherwise the no-condition text is shown.
        if (war.主要种族最少卡牌数量 > 0)
        {
            textCardNumLimit.text = string.Format(LanguageTool.GetTextByKey("参战条件_有"), LanguageTool.GetTextByKey(((种族枚举)war.主要种族限制).ToString()), war.主要种族最少卡牌数量);
        }
        else
        {
            textCardNumLimit.text = LanguageTool.GetTextByKey("参战条件_无");
        }
        goDesc.SetActive(true);
    }

    /// <summary>
    /// 显示挑战前警告
    /// </summary>
    /// <param name="text"></param>
    public void ShowBattleMessageBox(string text)
    {
        textBattleMessageBox.text = text;
        goBattleMessageBox.SetActive(true);
    }
    /// <summary>
    /// 关闭挑战前警告
    /// </summary>
    public void CloseBattleLock()
    {
        goBattleMessageBox.SetActive(false);
    }

    /// <summary>
    /// 进入战斗关卡选择页面
    /// </summary>
    /// <param name="battle"></param>
    public void ShowBattleDesc(关卡 battle)
    {
        // Tutorial hooks: step 4 triggers guide 3, and step 18 triggers guide 17.
        if (GameMain.iNewPlayerStep == 4 && Guide.Instance != null)
        {
            Guide.Instance.新手引导(3);
        }
        if (GameMain.iNewPlayerStep == 18 && Guide.Instance != null)
        {
            Guide.Instance.新手引导(17);
        }
        // For type 2, the first visit per account (flag 0) shows a message box and returns. The
        // flag is set to 1 before returning, so the box's OK callback re-enters this method, skips
        // the box and builds the panel.
        if (battle.关卡类型 == 2)
        {
            bossIcon.SetActive(true);
            if (PlayerPrefs.GetInt(ClientSetting.Account + "是否完成大岛引导") == 0)
            {
                MessageBox.ShowMessage("挑战关", UITool.添加换行符(LanguageTool.GetTextByKey("挑战关提示")), MessageBoxButtonChoice.Ok, () => { ShowBattleDesc(battle); });

                PlayerPrefs.SetInt(ClientSetting.Account + "是否完成大岛引导", 1);
                return;
            }
        }
        else
        {
            bossIcon.SetActive(false);
        }

        // Saves the current map scroll so Create can restore it after the battle.
        SavePosition();

        textBattleName.text = LanguageTool.GetTextByKey(battle.名称);

        foreach (GameObject _old in listOldBossImages)
        {
            Destroy(_old);
        }
        listOldBossImages.Clear();

        if (battle.关卡显示敌方卡牌编号 != null)
        {
            // At most three enemy icons, for indices 0 to 2. x = 200*i - 200 gives -200, 0 and 200
            // at y 280. A non-positive id leaves its slot empty rather than moving later icons
            // left.
            for (int i = 0; i < battle.关卡显示敌方卡牌编号.Count; i++)
            {
                if (i > 2) break;

                if (battle.关卡显示敌方卡牌编号[i] > 0)
                {
                    GameObject _obj = AddBossIcon(goBattleDesc.transform, battle.关卡显示敌方卡牌编号[i], 200 * i - 200, 280);
                    listOldBossImages.Add(_obj);
                }
            }
        }


        foreach (GameObject _old in listOldBonusImages)
        {
            Destroy(_old);
        }
        listOldBonusImages.Clear();

        // A level with no record is handled as a newly constructed record.
        玩家关卡记录 pbattle = Player.获取玩家关卡记录(war.编号, battle.编号);
        if(pbattle == null)
        {
            pbattle = new 玩家关卡记录();
        }
        // Three or more wins removes the reward block, shows the no-bonus text, centres the
        // challenge text and hides its background.
        if (pbattle.胜利次数 >= 3)
        {
            goBonus.gameObject.SetActive(false);
            testNoBonus.gameObject.SetActive(true);
            textChallenge.transform.localPosition = Vector2.zero;
            imageChallenge.gameObject.SetActive(false);
        }
        else
        {
            //非0则显示
            if (battle.首胜奖励金钱数 > 0)
            {
                textBonus1.text = battle.首胜奖励金钱数.ToString();
                textBonus1.gameObject.SetActive(true);
            }
            else
            {

                textBonus1.gameObject.SetActive(false);
            }

            int _index = 0;
            if (battle.首胜奖励卡牌编号 != null)
            {
                for (int i = 0; i < battle.首胜奖励卡牌编号.Count; i++)
                {
                    if (battle.首胜奖励卡牌编号[i] > 0)
                    {
                        listOldBossImages.Add(AddCardIcon(textBonus1.transform.parent, battle.首胜奖励卡牌编号[i], 86 * _index + 216, 0));
                        _index++;
                    }
                }
            }
            // Tier n is ticked once the win count is at least n.
            imageCheck1.gameObject.SetActive(pbattle.胜利次数 > 0);
           
            //2
            if (battle.两胜奖励金钱数 > 0)
            {
                textBonus2.text = battle.两胜奖励金钱数.ToString();
                textBonus2.gameObject.SetActive(true);
            }
            else
            {
                textBonus2.gameObject.SetActive(false);
            }
            // _index restarts so each row lays out its cards from x 216.
            _index = 0;
            if (battle.两胜奖励卡牌编号 != null)
            {
                for (int i = 0; i < battle.两胜奖励卡牌编号.Count; i++)
                {
                    if (battle.两胜奖励卡牌编号[i] > 0)
                    {
                        listOldBossImages.Add(AddCardIcon(textBonus2.transform.parent, battle.两胜奖励卡牌编号[i], 86 * _index + 216, 0));
                        _index++;
                    }
                }
            }
            imageCheck2.gameObject.SetActive(pbattle.胜利次数 > 1);

            //3
            if (battle.三胜奖励金钱数 > 0)
            {
                textBonus3.text = battle.三胜奖励金钱数.ToString();
                textBonus3.gameObject.SetActive(true);
            }
            else
            {
                textBonus3.gameObject.SetActive(false);
            }
            _index = 0;
            if (battle.三胜奖励卡牌编号 != null)
            {
                for (int i = 0; i < battle.三胜奖励卡牌编号.Count; i++)
                {
                    if (battle.三胜奖励卡牌编号[i] > 0)
                    {
                        listOldBossImages.Add(AddCardIcon(textBonus3.transform.parent, battle.三胜奖励卡牌编号[i], 86 * _index + 216, 0));
                        _index++;
                    }
                }
            }
            imageCheck3.gameObject.SetActive(pbattle.胜利次数 > 2);

            goBonus.gameObject.SetActive(true);
            testNoBonus.gameObject.SetActive(false);
            textChallenge.transform.localPosition = new Vector2(-40, 0);
            imageChallenge.gameObject.SetActive(true);
        }

        // ChallengeBattle and 消息处理_请求挑战关卡结果 read this selected level.
        Player.当前准备挑战关卡 = battle;

        goBattleDesc.SetActive(true);
    }
    /// <summary>
    /// 关闭挑战关卡界面
    /// </summary>
    public void CloseBattleDesc()
    {
        if (goBattleDesc != null)
        {
            goBattleDesc.SetActive(false);
        }
    }

    public void ShowCardInfo(int card_id)
    {
        cardCommon.Refresh(card_id);
        goCardInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Turns the 30-card deck minimum in ChallengeBattle on or off.
    /// </summary>
    public bool 是否开启30张验证 = true;
    /// <summary>
    /// 点击开始挑战按钮 Button
    /// </summary>
    public void ChallengeBattle()
    {
        // Clicks are ignored until three seconds after the last accepted one.
        if (System.DateTime.Now < dtLastClickChallengeButton)
        {
            return;
        }

        // The timestamp is set before any check, so a click that fails validation also blocks
        // clicks for the next three seconds.
        dtLastClickChallengeButton = System.DateTime.Now.AddSeconds(3);
        //没满3次，且体力不足时，无法挑战
        if (Player.玩家数据.活力 < Player.当前准备挑战关卡.挑战所需活力值 &&
            (Player.获取玩家关卡记录(war.编号, Player.当前准备挑战关卡.编号) == null || (Player.获取玩家关卡记录(war.编号, Player.当前准备挑战关卡.编号) != null && Player.获取玩家关卡记录(war.编号, Player.当前准备挑战关卡.编号).胜利次数 < 3)))
        {
            // Reached when energy is below the level's cost and the level has no record or fewer
            // than three wins. At three wins the cost is waived, so even 0 energy can challenge.
            MessageBox.ShowMessage("错误", "活力值不够", MessageBoxButtonChoice.Ok, null);
            return;
        }
        // 当前套牌编号 indexes 套牌列表; an index at or beyond Count stops the challenge here.
        if (Player.当前套牌编号 >= Player.玩家数据.套牌列表.Count)
        {
            MessageBox.ShowMessage("错误", "卡组异常,暂时无法挑战", MessageBoxButtonChoice.Ok, null);
            return;
        }
        if (是否开启30张验证 && Player.玩家数据.套牌列表[Player.当前套牌编号].Deck.Count < 30)
        {
            MessageBox.ShowMessage("错误", "卡牌不足30张无法挑战", MessageBoxButtonChoice.Ok, null);
            return;
        }

        // Counts deck cards whose race equals Player.当前战役's main race, skipping ids that
        // getCardMod cannot resolve. With a minimum of 10 and 8 matching cards, the challenge is
        // refused.
        int _cardnum = 0;
        foreach (int _cardid in Player.玩家数据.套牌列表[Player.当前套牌编号].Deck)
        {
            dCard _card = DBtools.getCardMod(_cardid);
            if (_card == null)
            {
                continue;
            }

            if ((int)_card.种族 == Player.当前战役.主要种族限制)
            {
                _cardnum++;
            }
        }

        if (_cardnum < Player.当前战役.主要种族最少卡牌数量)
        {
            MessageBox.ShowMessage("错误", string.Format(LanguageTool.GetTextByKey("无法挑战：卡组中{0}卡牌需要≥{1}张"), ((种族枚举)Player.当前战役.主要种族限制).ToString(), Player.当前战役.主要种族最少卡牌数量), MessageBoxButtonChoice.Ok, null);
            return;
        }

        if (Guide.Instance != null)
        {
            Guide.Instance.Main.SetActive(false);
        }

        // Only the failure branch of 消息处理_请求挑战关卡结果 calls EndLoading.
        MessageTipControl.Instance.BeginLoading();
        Player.当前准备挑战关卡名称 = Player.当前准备挑战关卡.名称;
        // The name is also stored under the account plus "CurrentBattleName".
        PlayerPrefs.SetString(ClientSetting.Account + "CurrentBattleName", Player.当前准备挑战关卡名称);
        // The request carries the campaign id, the level id and the deck index.
        消息_请求挑战关卡 msg = new 消息_请求挑战关卡(Player.当前战役.编号, Player.当前准备挑战关卡.编号, Player.当前套牌编号);
        Network.Instance.GSLink.SendMsg<消息_请求挑战关卡>(FistNet.MsgType.C2S_请求挑战关卡, msg);
    }

    /// <summary>
    /// 等待网络响应
    /// </summary>
    /// <param name="ms"></param>
    public void 消息处理_请求挑战关卡结果(MemoryStream ms)
    {
        // The whole payload is a single enum, read with protobuf-net.
        请求挑战关卡结果枚举 result = Serializer.Deserialize<请求挑战关卡结果枚举>(ms);
        // The tutorial flag is cleared whatever the result.
        GameMain.新手引导中 = false;
        if (result == 请求挑战关卡结果枚举.成功)
        {
            ScenePVE.Instance.CanvasPVE.gameObject.SetActive(false);
            GameMain.战斗前页面 = 战斗前页面类型.PVE;
            if (Player.当前准备挑战关卡 != null && Player.当前战役记录 != null)
            {
                // Energy is deducted locally only for levels with fewer than three wins, and only
                // when energy covers the cost; for example 5 energy with a cost of 1 leaves 4.
                玩家关卡记录 _levelChanllenge = Player.当前战役记录.取得关卡记录(Player.当前准备挑战关卡.编号);
                //没满3次才会消耗活力
                if (_levelChanllenge == null || _levelChanllenge.胜利次数 < 3)
                {
                    if (Player.玩家数据.活力 >= (int)Player.当前准备挑战关卡.挑战所需活力值)
                    {
                        //满值扣除则记录扣除时间
                        if (Player.玩家数据.活力 >= GameDatas.clientGameData.玩家活力值上限)
                        {
                            Player.扣除体力时间 = System.DateTime.UtcNow;
                            PlayerPrefs.SetString("上次使用体力时间", Player.扣除体力时间.ToString());
                        }
                        Player.玩家数据.活力 -= (int)Player.当前准备挑战关卡.挑战所需活力值;
                        刷新金币();
                    }
                }
            }
        }
        else
        {
            MessageTipControl.Instance.EndLoading();
            MessageBox.ShowMessage("提示", "请求挑战关卡失败", MessageBoxButtonChoice.Ok, null);
        }
        // The level panel closes on both success and failure.
        CloseBattleDesc();
    }

    //增加大图标
    public GameObject AddBossIcon(Transform parent, int card_id, float x, float y)
    {
        // The BossIcon prefab is looked up by name on every call, placed at local (x, y), and
        // bound to card_id.
        GameObject _obj = GameObject.Instantiate(CustomResources.GetPrefabByName("BossIcon"));
        _obj.transform.SetParent(parent);
        _obj.transform.localScale = Vector3.one;
        _obj.transform.localPosition = new Vector2(x, y);

        BossIcon _icon = _obj.GetComponent<BossIcon>();
        _icon.Refresh(card_id);

        return _obj;
    }

    //增加奖励(已失去意义)
    public GameObject AddBonusCardIcon(Transform parent, int card_id, float x, float y)
    {
        // Builds a bare 64x64 Image from the sprite named by the card id. raycastTarget is false,
        // so the image does not catch clicks.
        GameObject _obj = new GameObject("card" + card_id);
        _obj.transform.SetParent(parent);
        _obj.transform.localScale = Vector3.one;
        _obj.transform.localPosition = new Vector2(x, y);
        Image _image = _obj.AddComponent<Image>();
        _image.sprite = CustomResources.GetSpriteByName(card_id.ToString());
        _image.raycastTarget = false;
        _image.rectTransform.sizeDelta = new Vector2(64, 64);
        return _obj;
    }

    /// <summary>
    /// 增加卡牌图标
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="card_id"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public GameObject AddCardIcon(Transform parent, int card_id, float x, float y)
    {
        // Returns null when the CardIcon prefab cannot be loaded.
        GameObject _prefab = CustomResources.GetPrefabByName("CardIcon");
        if (_prefab == null)
        {
            return null;
        }
        GameObject _obj = GameObject.Instantiate(_prefab);

        CardIcon _icon = _obj.GetComponent<CardIcon>();

        // SetParent keeps the world transform by default, so the scale and position are set after
        // parenting to take effect in the parent's space.
        _obj.transform.SetParent(parent);
        _obj.transform.localScale = Vector3.one;
        _icon.Refresh(card_id);

        _obj.transform.localPosition = new Vector2(x, y);
        return _obj;
    }

    /// <summary>
    /// 等待胜利响应
    /// </summary>
    public void 消息处理_胜利奖励(MemoryStream ms)
    {
        消息_胜利奖励 msg = Serializer.Deserialize<消息_胜利奖励>(ms);
        // isWin is recorded for every message. Only 战斗类型 2 goes on to clear old rewards and show
        // new ones.
        isWin = msg.是否获胜;
       
        if (msg.战斗类型 != 2)
        {
            return;
        }
        foreach (GameObject _obj in listOldBonusImages)
        {
            Destroy(_obj);
        }
        listOldBonusImages.Clear();
        CloseBattleDesc();
        
        发放奖励(msg.金钱奖励, msg.卡牌奖励);
    }

    public void 发放奖励(int 金钱, List<int> cardList)
    {
        // When gold is positive, the window is 676x650 and shows only the formatted gold text. The
        // card list is neither displayed nor passed to Player.获得卡牌 in this branch.
        if (金钱 > 0)
        {
            imageBonusWindow.rectTransform.localPosition = Vector2.zero;
            imageBonusWindow.rectTransform.sizeDelta = new Vector2(676, 650);
            textBonusTran.anchoredPosition = new Vector2(0, -170);

            textFinalBonus.text = Player.显示金币加成文本(金钱);
            textFinalBonus.gameObject.SetActive(true);
        }

        else
        {
            textFinalBonus.gameObject.SetActive(false);
            // For card-only rewards the window grows to 800x770. The cards are centred 336 apart:
            // 3 cards sit at -336, 0 and 336, and 2 cards at -168 and 168.
            if (cardList != null && cardList.Count > 0)
            {
                imageBonusWindow.rectTransform.localPosition = Vector2.zero;
                imageBonusWindow.rectTransform.sizeDelta = new Vector2(800, 770);
                textBonusTran.anchoredPosition = new Vector2(0, -120);

                for (int i = 0; i < cardList.Count; ++i)
                {
                    GameObject _prefab = CustomResources.GetPrefabByName("CardCommon");
                    GameObject _node = UnityEngine.Object.Instantiate(_prefab);
                    _node.transform.SetParent(imageBonusWindow.transform);
                    _node.transform.localScale = new Vector2(1.2f, 1.2f);
                    _node.transform.localPosition = new Vector2(i * 336 - (cardList.Count - 1.0f) / 2 * 336, 30);

                    _node.GetComponent<CardCommon>().Refresh(cardList[i]);
                    listOldBonusImages.Add(_node);

                    // Each card is granted to the player as it is displayed.
                    Player.获得卡牌(cardList[i]);
                }
            }
        }

        goBattleBonus.SetActive(true); 

    }

    

    public void CloseBattleBonus()
    {
        // The flag is consumed here, so the unlock scroll plays at most once per setting.
        if (isPlayUnlockEffect)
        {
            isPlayUnlockEffect = false;
            TweenPosition _tp = goMap.GetComponent<TweenPosition>();
            if (_tp != null)
            {
                // A positive target snaps back to x 0 in 0.2 s; otherwise the map scrolls to
                // iUnlockMoveX over 1 s.
                if (iUnlockMoveX > 0)
                {
                    iUnlockMoveX = 0;
                    _tp.duration = 0.2f;
                }
                else
                {
                    _tp.duration = 1f;
                }
                _tp.from = goMap.transform.localPosition;
                _tp.to = new Vector2(iUnlockMoveX, 0);
                _tp.delay = 0;
                _tp.ResetToBeginning();
                _tp.PlayForward();
            }

            foreach (WarMapItem item in listWarMapItems)
            {
                // Each item receives the tween's duration so its unlock effect lasts as long as
                // the scroll.
                item.PlayUnlockEffect(_tp.duration);
            }
        }
        goBattleBonus.SetActive(false);
        // Tutorial step 5 advances to guide 4 when the bonus window closes.
        if (GameMain.iNewPlayerStep == 5 && Guide.Instance != null)
        {
            Guide.Instance.新手引导(4);
        }
    }

    //由战役地图进入角色页面
    public void EnterDeckManager(GameObject parentNode)
    {
        GameMain.Instance.EnterDeckManager(parentNode);
    }
    //由战役地图进入成就页面
    public void EnterAchievement()
    {
        GameMain.Instance.EnterAchievement();
    }
    //由战役地图进入商店页面
    public void EnterShop()
    {
        GameMain.Instance.EnterShop();
        // The shop tip is hidden once the shop has been opened from here.
        if (ShopTipScale != null && ShopTipScale.gameObject.activeInHierarchy == true)
        {
            ShopTipScale.gameObject.SetActive(false);
        }
    }

    public void ShowDeckList()
    {
        GameMain.Instance.ShowDeckList(DeckContentTran);
    }

    public void IconOnClick(int card_id)
    {
        cardCommon.Refresh(card_id);
        goCardInfo.gameObject.SetActive(true);
    }

    public void CardOnClick()
    {
        goCardInfo.gameObject.SetActive(false);
    }

    public void 恢复活力()
    {
        // At or above the cap, only the label is rewritten, so the Update loop does nothing
        // further while energy is full.
        if (Player.玩家数据.活力 >= GameDatas.clientGameData.玩家活力值上限)
        {
            textPlayerMP.text = Player.玩家数据.活力 + "/" + GameDatas.clientGameData.玩家活力值上限;
            return;
        }
        if (Player.体力恢复剩余时间 < 0)
        {
            // Adds one point, then 获取体力恢复时间 sets a fresh positive countdown, which stops Update
            // from calling this again every frame.
            Player.玩家数据.活力++;
            获取体力恢复时间();
            textPlayerMP.text = Player.玩家数据.活力 + "/" + GameDatas.clientGameData.玩家活力值上限;
        }
    }

    void Update()
    {
        // Counts the countdown down each frame. Once it goes negative, 恢复活力 runs on each frame
        // until the countdown is positive again.
        if (Player.体力恢复剩余时间 >= 0)
        {
            Player.体力恢复剩余时间 -= Time.deltaTime;
        }
        else
        {
            恢复活力();
        }

        //点击制作提示
        if (isPressMp)
        {
            mpPressTime += Time.deltaTime;
            剩余气球刷新时间 -= Time.deltaTime;
           
            // After 0.35 s of holding, the tip is rebuilt every frame. The energy countdown line
            // is left out at full energy; the balloon countdown is always shown.
            if (mpPressTime > 0.35f)
            {
                sb.Remove(0, sb.Length);
                sb.Append(LanguageTool.GetTextByKey("每场PVE战斗消耗1点活力值"));
                sb.Append(Player.玩家数据.活力 >= GameDatas.clientGameData.玩家活力值上限 ? string.Empty : "\n" + LanguageTool.GetTextByKey("活力值恢复倒计时") + 获取体力恢复时间());
                sb.Append("\n").Append(string.Format(LanguageTool.GetTextByKey("气球刷新倒计时"), 获取气球刷新倒计时()));

                // Regex.Unescape turns escape sequences such as \n in the localized text into real
                // characters.
                mpTipText.text = System.Text.RegularExpressions.Regex.Unescape(sb.ToString());
                if (!mpTipObj.activeInHierarchy)
                {
                    mpTipObj.SetActive(true);
                }
            }
        }

        // The card info panel stays open only while at least one touch is down.
        if (goCardInfo.gameObject.activeInHierarchy && Input.touchCount == 0)
        {
            goCardInfo.gameObject.SetActive(false);
        }
    }

    public void OnDeckScrollViewValueChange()
    {
        // Records a time 0.1 s after the latest scroll change.
        fDeckScrollBarHideTime = Time.time + 0.1f;
    }

    public void OnPressMp()
    {
        isPressMp = true;
    }

    public void OnUnPressMp()
    {
        isPressMp = false;
        mpPressTime = 0;
        mpTipObj.SetActive(false);
    }

    /// <summary>
    /// 战斗结束后进入战役地图记忆位置
    /// </summary>
    public void SavePosition()
    {
        // Written under the same key Create reads. Save writes PlayerPrefs to storage right away.
        PlayerPrefs.SetFloat(ClientSetting.Account + "War_" + war.编号 + "_MapPosition", (float)goMap.transform.localPosition.x);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The next balloon refresh time in UTC, recomputed by 获取气球刷新时间间隔 once it has passed.
    /// </summary>
    public DateTime 气球刷新时间;
    double 剩余气球刷新时间;
    /// <summary>
    /// Latch that lets 获取体力恢复时间 add only one point per regeneration period.
    /// </summary>
    bool 是否恢复体力 = false;

    public GameObject PrefabBalloon;
    /// <summary>
    /// The balloon currently on screen, or null when there is none. It is cleared after a
    /// successful claim so a new one can be created.
    /// </summary>
    Balloon _balloon;

    public Transform BalloonPos;

    public void 消息处理_刷新气球(MemoryStream ms)
    {
        if (_balloon != null)
        {
            return;
        }
        生成气球();
    }

    private void 生成气球()
    {
        if (_balloon != null)
        {
            return;
        }
        // The balloon is placed under BalloonPos at local zero with unit scale.
        var go = GameObject.Instantiate<GameObject>(PrefabBalloon);
        go.transform.SetParent(BalloonPos);
        go.transform.localScale = Vector2.one;
        go.transform.localPosition = Vector2.zero;
        _balloon = go.GetComponent<Balloon>();
    }

    public void 消息处理_领取气球结果(MemoryStream ms)
    {
        结果 result = Serializer.Deserialize<结果>(ms);
        // Failure, or success with no live balloon, changes nothing.
        if (result == 结果.成功)
        {
            if (_balloon == null)
            {
                return;
            }

            // Adds the base amount, plus 热气球运输体力 when BUFFS holds key 1. The balloon animation
            // receives both amounts, and no cap is applied here.
            Player.玩家数据.活力 += GameDatas.clientGameData.活力气球回复量;
            if (Player.玩家数据.BUFFS.ContainsKey(1))
            {
                Player.玩家数据.活力 += Player.热气球运输体力;
            }
            if (Player.玩家数据.BUFFS.ContainsKey(1))
            {
                _balloon.播放获得体力(GameDatas.clientGameData.活力气球回复量, Player.热气球运输体力);
            }
            else
            {
                _balloon.播放获得体力(GameDatas.clientGameData.活力气球回复量, 0);
            }
            _balloon = null;
        }
    }

    string 获取气球刷新倒计时()
    {
        // Once the stored time has passed, the next boundary is computed before the remaining
        // seconds are formatted.
        if (气球刷新时间 <= DateTime.UtcNow)
        {
            获取气球刷新时间间隔();
        }
        剩余气球刷新时间 = (气球刷新时间 - DateTime.UtcNow).TotalSeconds;
        return UITool.dateTime((int)剩余气球刷新时间);
    }

    void 获取气球刷新时间间隔()
    {
        // Takes midnight UTC today, then adds the next multiple of the interval hours, using
        // integer division. With an interval of 4 at 09:30 this gives (9/4+1)*4 = 12, so 12:00. At
        // 22:10 it gives 24, which AddHours rolls over to 00:00 the next day.
        var now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
        气球刷新时间 = now.AddHours((DateTime.UtcNow.Hour / GameDatas.clientGameData.活力气球刷间隔小时 + 1) * GameDatas.clientGameData.活力气球刷间隔小时);
        剩余气球刷新时间 = (气球刷新时间 - DateTime.UtcNow).TotalSeconds;
    }

    string 获取体力恢复时间()
    {
        // A deduction time more than two days old is reset to now, which restarts the cycle from
        // the current moment.
        if ((DateTime.UtcNow - Player.扣除体力时间).TotalDays > 2)
        {
            Player.扣除体力时间 = DateTime.UtcNow;
            PlayerPrefs.SetString("上次使用体力时间", Player.扣除体力时间.ToString());
        }
        // Remaining seconds are period minus elapsed mod period, where period is the interval
        // times 60. With an interval of 6 and 1000 s elapsed: 1000 % 360 = 280, so 80 s remain.
        var time = GameDatas.clientGameData.玩家活力恢复时间间隔 * 60 - (DateTime.UtcNow - Player.扣除体力时间).TotalSeconds % (GameDatas.clientGameData.玩家活力恢复时间间隔 * 60);
        // The latch re-arms once more than 10 s remain. Below 1 s it grants one point and locks,
        // so repeated calls in the same second add only one.
        if (time > 10)
        {
            是否恢复体力 = false;
        }
        if (time < 1 && !是否恢复体力)
        {
            Player.玩家数据.活力++;
            textPlayerMP.text = Player.玩家数据.活力 + "/" + GameDatas.clientGameData.玩家活力值上限;
            是否恢复体力 = true;
        }
        // Stores the countdown that Update decrements each frame.
        Player.体力恢复剩余时间 = time;
        return UITool.dateTime((int)Player.体力恢复剩余时间);
    }
}
