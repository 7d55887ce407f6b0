/*
 * Drives the star-sea expedition screen as a singleton that handles three server messages and
 * keeps the PveTourItem map in step with the player's difficulty and level list. 请求进入战斗 sends a
 * challenge, and 消息处理_挑战远征星海 hides the screen on success. After the battle, 消息处理_远征星海结果 updates
 * the player's counters and banned races. GetAward and 显示通关提示 then redraw the map and play unlock
 * effects that nodes flagged through isPlayUnlockEffect.
 */
using System.Collections.Generic;
using FistNet;
using ProtoBuf;
using System.IO;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PveTournament : MonoBehaviour
{
    public GameObject PrefabPveTourMap;
    public GameObject PrefabPve;

    public GameObject PveTourCanvas;

    public GameObject RuleObj;

     public Text 星海规则;

    public Transform Content;
    public RectTransform RaceContent;
    public RectTransform TipRaceContent;

    public Image titleBg;
    public GameObject prefabTourBossIcon;
    public BattleDeck battleDeck;

    public Text battleNameText;
    public GameObject goBattleDesc;
    public Image battleAwardIcon;
    public Text battleAwardText;

    public Image bonusIcon;
    public GameObject TipObj;

    /// <summary>
    /// Set by nodes that changed from locked to unlocked during a redraw; UnlockItem consumes it.
    /// </summary>
    public bool isPlayUnlockEffect;
    public float iUnlockMoveX;
    List<int> RaceList;

    public static PveTournament Instance
    {
        get { return _Instance; }
    }
    static PveTournament _Instance = null;
    /// <summary>
    /// Map nodes in display order. Node i shows entry i of 本次星海关卡表, so this list needs at least as
    /// many entries.
    /// </summary>
    public List<PveTourItem> mapList = new List<PveTourItem>();

    public GameObject goBonus;
    public Text AwardNumText;

    public CardCommon CardIcon;
    public GameObject CardInfoObj;

    /// <summary>
    /// Parallel lists: each race icon in RaceContent has a copy in TipRaceContent at the same
    /// index, and both are destroyed together on a rebuild.
    /// </summary>
    private List<Image> raceIconList = new List<Image>();
    private List<GameObject> tipRaceIconLis = new List<GameObject>();
    bool isRefresh = false;

    public Text 星海难度名称;
    public Image BgImage;
    public GameObject 普通星海背景;
    public GameObject 噩梦星海背景;
    public GameObject 地狱星海背景;
    public Text 刷新时间说明;

    void Awake()
    {
        _Instance = this;
        Network.注册消息(MsgType.S2C_星海刷新, 消息处理_星海刷新);
        Network.注册消息(MsgType.S2C_请求挑战远征星海结果, 消息处理_挑战远征星海);
        Network.注册消息(MsgType.S2C_远征星海结果, 消息处理_远征星海结果);
        刷新时间说明.text = LanguageTool.GetTextByKey("星海刷新时间");
    }

    /// <summary>
    /// The new difficulty and level list are stored on the player before redrawing, because 刷新星海
    /// reads both from there.
    /// </summary>
    void 消息处理_星海刷新(System.IO.MemoryStream data)
    {
        远征星海刷新 表 = Serializer.Deserialize<远征星海刷新>(data);
        Player.玩家数据.本次星海难度 = 表.本次难度;
        Player.玩家数据.本次星海关卡表 = 表.关卡表;
        刷新星海();
        if(PveTourCanvas.activeSelf)
        {
            MessageBox.ShowMessage("提示", "星海已刷新", MessageBoxButtonChoice.Ok, null, null);
        }
    }

    void Start()
    {
        // Redraws on player data updates, but only while the screen is visible.
        FOTEventDispatch.RegisterEvent(EventType.玩家数据更新, 重连刷新星海);
         星海规则.text = LanguageTool.GetTextByKey("远征星海规则");
    }

    bool 是否胜利;
    bool 是否全部通关;
    public Transform DeckContent;
    /// <summary>
    /// The daily clear count advances only when the result's batch matches the last refresh day, so
    /// a result from an earlier map does not count toward the current one.
    /// </summary>
    public void 消息处理_远征星海结果(MemoryStream ms)
    {
        GameMain.IsBattleOver = true;
        Debug.Log("消息处理_远征星海结果  " + GameMain.IsBattleOver);
        Player.玩家数据.总挑战次数++;
        消息_远征星海结果 data = Serializer.Deserialize<消息_远征星海结果>(ms);
        if (data.是否获胜)
        {
            Player.RefreshCardsWinRecord();
            是否胜利 = true;
            Player.玩家数据.远征星海胜场数++;
            Player.玩家数据.总获胜次数++;
            Player.增加粉尘(data.奖励数量);

            string s = UITool.拼接字符串("+", data.奖励数量.ToString(), Player.显示粉尘文本(data.奖励数量));
            AwardNumText.text = s;
            if(data.星海批次 == Player.玩家数据.远征星海上次刷新日)
            {
                Player.玩家数据.星海今日通关数 ++;
                // Example: with 5 levels, the clear that moves the count from 4 to 5 marks the map
                // fully cleared and adds one to that difficulty's clear total.
                if(Player.玩家数据.星海今日通关数 == Player.玩家数据.本次星海关卡表.Count)
                {
                    是否全部通关 = true;
                    switch(Player.玩家数据.本次星海难度)
                    {
                        case 星海难度.普通 : Player.玩家数据.普通星海通关次数 ++; break;
                        case 星海难度.噩梦 : Player.玩家数据.噩梦星海通关次数 ++; break;
                        case 星海难度.地狱 : Player.玩家数据.地狱星海通关次数 ++; break;
                    }
                }
            }
            else
            {
                是否全部通关 = false;
            }
        }
        else
        {
             是否全部通关 = false;
             是否胜利 = false;
            // On a loss in the current batch, each reported race other than −1 is shown on the
            // failure panel and added to the banned races. A value of −1 hides that race slot.
            if(data.星海批次 == Player.玩家数据.远征星海上次刷新日)
            {
                if(data.失败种族1 != -1 )
                {
                    种族图标1.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + data.失败种族1 + "_n");
                    Player.玩家数据.远征星海无法使用的种族.Add(data.失败种族1);
                }
                种族物体1.SetActive(data.失败种族1 != -1);
                if(data.失败种族2 != -1)
                {
                    种族图标2.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + data.失败种族2 + "_n");
                     Player.玩家数据.远征星海无法使用的种族.Add(data.失败种族2);
                }
                种族物体2.SetActive(data.失败种族2 != -1);
                失败后界面.SetActive(true);
                刷新星海();
            }
        }

    }

    /// <summary>
    /// After a win, only the bonus panel appears and the win flag is reset; 显示通关提示, which hides
    /// that panel, does the redraw. After a loss, the map is redrawn and unlock effects play here.
    /// </summary>
    public void GetAward()
    {
        SceneTournament.Instance.隐藏赛事界面();
        PveTourCanvas.SetActive(true);
        if (是否胜利 == true)
        {
            goBonus.SetActive(true);
            是否胜利 = false;
        }
        else
        {
            goBonus.SetActive(false);
            刷新星海();
            if (isPlayUnlockEffect)
            {
                UnlockItem();
            }
        }
    }

    /// <summary>
    /// Shows one background and title for the current difficulty and picks that difficulty's level
    /// data. li is set only for these three values, and the loop below reads it.
    /// </summary>
    void 刷新星海()
    {
        远征星海 li = null;
        普通星海背景.SetActive(false);
        噩梦星海背景.SetActive(false);
        地狱星海背景.SetActive(false);
        switch(Player.玩家数据.本次星海难度)
        {
            case 星海难度.普通 : 星海难度名称.text = LanguageTool.GetTextByKey("蔚 蓝 星 海");
                普通星海背景.SetActive(true);
                li = GameDatas.普通远征星海信息;
                break;
            case 星海难度.地狱 : 
                        地狱星海背景.SetActive(true);
                 星海难度名称.text = LanguageTool.GetTextByKey("地 狱 星 海");
                li = GameDatas.地狱远征星海信息;
                break;
            case 星海难度.噩梦 : 噩梦星海背景.SetActive(true);
             星海难度名称.text = LanguageTool.GetTextByKey("噩 梦 星 海");
                li = GameDatas.噩梦远征星海信息;
                break;
        }
        for(int i=0; i< Player.玩家数据.本次星海关卡表.Count; i++)
        {
            int 关卡ID = Player.玩家数据.本次星海关卡表[i];
            if(!li.关卡ID字典.ContainsKey(关卡ID))
            {
                continue;
            }
            mapList[i].Refresh(i, li.关卡ID字典[关卡ID]);
        }
    }

    public void 重连刷新星海(object ob)
    {
        if (PveTourCanvas.activeInHierarchy)
        {
            刷新星海();
        }
    }

    int 当前关卡ID;

    /// <summary>
    /// Fills the level detail panel. It remembers the level, replaces the enemy card icons from the
    /// last call, rebuilds the race icons when needed and shows the reward.
    /// </summary>
    public void 显示关卡信息(活动特殊关卡 battle, int 编号)
    {
        当前关卡ID = battle.编号;
        battleNameText.text = LanguageTool.GetTextByKey(battle.名称);
		
		battleIndex = 编号;

        foreach (GameObject g in listOldBossImages)
        {
            Destroy(g);
        }

        listOldBossImages.Clear();
        int index = 0;
        if (battle.关卡显示敌方卡牌编号 != null)
        {
            for (int i = 0; i < battle.关卡显示敌方卡牌编号.Count; i++)
            {
                if (battle.关卡显示敌方卡牌编号[i] > 0)
                {
                    // Only positive card IDs get icons, and index counts only those, so icons sit
                    // at x = −200, 0, 200 and so on.
                    GameObject go = AddBossIcon(titleBg.transform, battle.关卡显示敌方卡牌编号[i], index * 200 - 200, 0);
                    go.transform.SetAsLastSibling();
                    listOldBossImages.Add(go);
                    index++;
                }
            }
        }
		
		RaceList = CardControl.Instance.RefreshPlayerList();
        if(RaceList.Count > 8)
        {
            RaceContent.anchoredPosition = new Vector2(RaceContent.anchoredPosition.x, -60);
        }
        else
        {
            RaceContent.anchoredPosition = new Vector2(RaceContent.anchoredPosition.x, -100);
        }
        // Icons are rebuilt when there are fewer than RaceList.Count − 1 of them, when any race is
        // banned, or when isRefresh is set. Otherwise the existing icons are kept.
        if (raceIconList.Count < RaceList.Count - 1 || Player.玩家数据.远征星海无法使用的种族.Count > 0 || isRefresh)
        {
            for (int i = 0; i < raceIconList.Count; i++)
            {
                Destroy(raceIconList[i].gameObject);
                Destroy(tipRaceIconLis[i]);
            }
            raceIconList.Clear();
            tipRaceIconLis.Clear();
            // Usable races are added first with their "_L" sprite. Banned races follow in a second
            // pass with their "_n" sprite, so they always come after the usable ones in both rows.
            for (int j = 0; j < RaceList.Count; j++)
            {
                if(RaceList[j] < 0)
                {
                    continue;
                }
                if(!Player.玩家数据.远征星海无法使用的种族.Contains(RaceList[j]))
                {
                    GameObject go = new GameObject();
                    go.transform.SetParent(RaceContent);
                    Image image = go.AddComponent<Image>();
                    raceIconList.Add(image);
                    image.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + RaceList[j] + "_L");
                    GameObject go2 = GameObject.Instantiate<GameObject>(image.gameObject);
                        go2.transform.SetParent(TipRaceContent);
                    go2.transform.localScale = Vector2.one;
                    image.SetNativeSize();
                    go.transform.localScale = Vector2.one;
                    tipRaceIconLis.Add(go2);
                }
            }
            for (int j = 0; j < RaceList.Count; j++)
            {
                if(RaceList[j] < 0)
                {
                    continue;
                }
                if(Player.玩家数据.远征星海无法使用的种族.Contains(RaceList[j]))
                {
                    GameObject go = new GameObject();
                    go.transform.SetParent(RaceContent);
                    Image image = go.AddComponent<Image>();
                    raceIconList.Add(image);
                    image.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + RaceList[j] + "_n");
                    GameObject go2 = GameObject.Instantiate<GameObject>(image.gameObject);
                    go2.transform.SetParent(TipRaceContent);
                    image.SetNativeSize();
                    go2.transform.localScale = Vector2.one;
                    go.transform.localScale = Vector2.one;
                    tipRaceIconLis.Add(go2);
                }
            }
        }
        isRefresh = false;
        battleAwardText.text = "X" + battle.奖励数量;
        goBattleDesc.SetActive(true);
    }

    /// <summary>
    /// Ends the loading indicator that 请求进入战斗 started. On success it hides the screen and records
    /// 星海 as the pre-battle page. Failures show the enum name.
    /// </summary>
    public void 消息处理_挑战远征星海(MemoryStream ms)
    {
        MessageTipControl.Instance.EndLoading();
        请求挑战星海结果枚举 data = Serializer.Deserialize<请求挑战星海结果枚举>(ms);
        if (data == 请求挑战星海结果枚举.成功)
        {
            PveTourCanvas.SetActive(false);
            GameMain.战斗前页面 = 战斗前页面类型.星海;
            goBattleDesc.SetActive(false);
        }
        else
        {
            MessageBox.ShowMessage("提示", "请求挑战星海结果_" + data.ToString(), MessageBoxButtonChoice.Ok, null, null);
        }
    }

    /// <summary>
    /// A full clear of normal or nightmare announces the next difficulty's gate; a full hell clear
    /// shows no message. The map is then redrawn and pending unlock effects play.
    /// </summary>
    public void 显示通关提示()
    {
        goBonus.SetActive(false);
        if (是否全部通关)
        {
            switch(Player.玩家数据.本次星海难度)
            {
                case 星海难度.普通 :
                 MessageBox.ShowMessage("提示", LanguageTool.GetTextByKey("前往噩梦星海的大门将于明日开启"), MessageBoxButtonChoice.Ok, null, null);
                break;
                case 星海难度.噩梦 :
                 MessageBox.ShowMessage("提示", LanguageTool.GetTextByKey("前往地狱星海的大门将于明日开启"), MessageBoxButtonChoice.Ok, null, null);
                break;
            }
        }
        刷新星海();
        if (isPlayUnlockEffect)
        {
            UnlockItem();
        }
    }

    public GameObject 失败后界面;
    public GameObject 种族物体1;
    public GameObject 种族物体2;
    public Image 种族图标1;
    public Image 种族图标2;

    /// <summary>
    /// Plays each node's pending effect with a 0.2 second delay. Nodes without a pending effect
    /// return at once.
    /// </summary>
    public void UnlockItem()
    {
        if (isPlayUnlockEffect)
        {
            isPlayUnlockEffect = false;
            foreach (PveTourItem item in mapList)
            {
                item.PlayUnlockEffect(0.2f);
            }
        }
    }

    /// <summary>
    /// The deck must hold exactly 30 cards, have a second race (种族2 not negative) and use no banned
    /// race. Otherwise a notice or the tip panel appears and nothing is sent.
    /// </summary>
    public void 请求进入战斗()
    {
        if (battleDeck.deck.Deck.Count != 30)
        {
            MessageBox.ShowMessage("提示", "参战卡组数量不足", MessageBoxButtonChoice.Ok, null, null);
            return;
        }
      
        if(battleDeck.deck.种族2 < 0 || Player.玩家数据.远征星海无法使用的种族.Contains(battleDeck.deck.种族1) || Player.玩家数据.远征星海无法使用的种族.Contains(battleDeck.deck.种族2))
        {
            TipObj.SetActive(true);
            return;
        }
        Network.Instance.GSLink.SendMsg(MsgType.C2S_请求挑战远征星海, Player.当前套牌编号);
        MessageTipControl.Instance.BeginLoading();
    }

    public void BackBtnOnClick()
    {
        PveTourCanvas.SetActive(false);
        SceneTournament.Instance.ShowTournamentList();
    }

    public void ShowRule()
    {
        RuleObj.SetActive(true);
    }

    public void CloseRule()
    {
        RuleObj.SetActive(false);
    }

    public void ShowDeck()
    {
        GameMain.Instance.ShowCardManagerUI(SceneTournament.Instance.canvas.transform.parent.gameObject);
    }

    public void ShowDeckList()
    {
        GameMain.Instance.ShowDeckList(DeckContent);
    }

    public void ShowCardInfo(int ID)
    {
        CardIcon.Refresh(ID, -1);
        CardInfoObj.SetActive(true);
    }

    public GameObject AddBossIcon(Transform parent, int card_id, float x, float y)
    {
        GameObject go = GameObject.Instantiate<GameObject>(prefabTourBossIcon);
        TourIcon icon = go.GetComponent<TourIcon>();
        icon.RefreshCard(card_id);
        go.transform.SetParent(parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector2(x, y);
        return go;
    }

    /// <summary>
    /// The card detail panel stays open only while a touch is active. On the first frame with no
    /// touches it closes.
    /// </summary>
    private void Update()
    {
        if (CardInfoObj.gameObject.activeInHierarchy == true && Input.touchCount == 0)
        {
            CardInfoObj.SetActive(false);
        }
    }

    /// <summary>
    /// Boss icons created by the last 显示关卡信息 call, destroyed at the start of the next one.
    /// </summary>
    List<GameObject> listOldBossImages = new List<GameObject>();
	/// <summary>
	/// Index of the level shown in the detail panel; −1 until a level is shown.
	/// </summary>
	int battleIndex = -1;
}
