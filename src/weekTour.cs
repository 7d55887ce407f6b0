/*
 * Drives the weekly tournament panel through four network handlers registered in Awake. The
 * open/closed message sets the shared 周赛开放 flag and a local end or next-open time, which Update
 * turns into a countdown each frame. The match result moves the player into battle or a waiting
 * window. The battle result is cached until 周赛战斗结算 applies it to wins, gold and the banned-race
 * list. The ranking reward updates records and pays out through 周赛发奖. Reward and race prompts are
 * coroutines that share one popup, and the later prompts wait until it is hidden before reusing
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using FistNet;

public class weekTour : MonoBehaviour {
    public GameObject 周赛界面;
    public Text 倒计时;
    public Text 开放时间;
    public Text 胜利次数;
    public Button 挑战按钮;
    /// <summary>
    /// Indexed by the integer value of 种族枚举. Entries for none and 无 are never shown, and alpha 0
    /// marks a race that cannot be used this week.
    /// </summary>
    public Image[] 种族标记;
    public Animator 周赛开启动画;
    public Text 描述内容;
    public Image Icon;
    public GameObject 周赛奖励Canvas;

    /// <summary>
    /// Set in Awake. The open-state handler and the static 返回活动界面 reach the panel through it.
    /// </summary>
    public static weekTour me;



    public 消息_周赛排名奖励 周赛奖励缓存;


    public Text 周赛排行榜提示;

    /// <summary>
    /// Static, so it is shared by every instance. It is written by the open-state message and read
    /// by Update and 刷新界面.
    /// </summary>
    public static bool 周赛开放;
    public static bool 排行榜显示;
    private DateTime 结束时间;
    private DateTime 下轮开启时间;

    public GameObject 奖励窗口;
       public Text 奖励说明;
    public Image 粉尘奖励ICON;
    public Image 金币奖励ICON;
    public Text 奖品数量;
    public CardCommon 卡牌奖励;
    public Image 种族复活;
    public Image 淘汰种族1;
    public Image 淘汰种族2;
    public 消息_周赛战斗结果 周赛战斗结果缓存;
    public TweenScale 胜利次数增加动画;
    public GameObject 胜利显示;
    public Text 胜利增加金币;
    public static bool 是否领取周赛奖励 = true;
    public Text 当前勋章数量;

    public GameObject 匹配中信息窗口;
    public Text 匹配中信息;
    public Text 匹配倒计时;
    public GameObject 活动界面;

    public GameObject PrefabRankItem;
    public Transform RankContent;
    public Transform DeckSelectContent;

    public Transform AwardContent;


    public GameObject PrefabAwardItem;


    /// <summary>
    /// Pool of ranking rows that grows on demand and is never shrunk; rows past the record count
    /// are hidden.
    /// </summary>
    private List<RankTourItem> RankList = new List<RankTourItem>();

    void Awake()
    {
        me = this;
        Network.注册消息(MsgType.S2C_匹配周赛结果, 消息处理_匹配周赛结果);
        Network.注册消息(MsgType.S2C_周赛战斗结果, 消息处理_周赛战斗结果);
        Network.注册消息(MsgType.S2C_周赛排名奖励, 消息处理_周赛排名奖励);
        Network.注册消息(MsgType.S2C_周赛开放状态, 消息处理_周赛开放状态);
        挑战按钮.onClick.AddListener(挑战);





    }

    void Start()
    {
        初始化排名奖励();
    }

    private void 消息处理_周赛开放状态(System.IO.MemoryStream data)
    {
        // m1 is the open flag and m2 a number of minutes from now. It marks the end of the current
        // round when open, or the start of the next one when closed.
        var msg = ProtoBuf.Serializer.Deserialize<ProtoMsg<bool, double>>(data);
        周赛开放 = msg.m1;
        if (周赛开放)
        {
            结束时间 = DateTime.Now.AddMinutes(msg.m2);
            Debug.Log("本轮结束时间" + 结束时间);
        }
        else
        {
            下轮开启时间 = DateTime.Now.AddMinutes(msg.m2);
            Debug.Log("下轮开启时间" + 下轮开启时间);
        }

        if (me != null)
        {
            me.刷新界面();
        }
    }

    public void Open()
    {
        周赛界面.SetActive(true);
        UITool.当前页面 = 当前页面类型.周赛;
        刷新界面();
    }

    private void 刷新界面()
    {
        // The animator bool is written only when it differs from the flag.
        if (周赛开启动画.GetBool("open") != 周赛开放)
        {
            周赛开启动画.SetBool("open", 周赛开放);
        }

        刷新可用种族标志();
        // When closed, the button is greyed with UITool.DisColor and disabled, so 挑战 cannot be
        // triggered from it.
        挑战按钮.image.material = (周赛开放 ? null : UITool.DisColor);
        挑战按钮.enabled = 周赛开放;
        胜利次数.text = Player.玩家数据.周赛获胜次数.ToString();
        if (周赛开放)
        {
            开放时间.text = string.Empty;
            Icon.material = null;
            描述内容.text = LanguageTool.GetTextByKey("活动进行中");
        }
        else
        {
            Icon.material = UITool.DisColor;
            倒计时.text = string.Empty;
            描述内容.text = LanguageTool.GetTextByKey("活动未开放");
            刷新开放时间提示();
        }

    }

    private void 刷新可用种族标志()
    {
        foreach (var flags in 种族标记)
        {
            flags.gameObject.SetActive(false);
        }
        // Each enum value is used directly as an index into 种族标记, so the array needs a slot for
        // the largest value. A banned race keeps its flag active but at alpha 0.
        foreach (种族枚举 item in Enum.GetValues(typeof(种族枚举)))
        {
            if (item == 种族枚举.none || item == 种族枚举.无)
            {
                continue;
            }
            种族标记[(int)item].sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)item + "_n") ;
            种族标记[(int)item].gameObject.SetActive(true);
            var 可用 = !Player.玩家数据.周赛无法使用的种族.Contains((int)item);
            var color = 种族标记[(int)item].color;
            color.a = (可用 ? 1 : 0.0f);
            种族标记[(int)item].color = color;
        }
    }

    private void 刷新开放时间提示()
    {
        // Config entries are grouped by weekday. Each 开放UTC小时 stands for the hour starting at that
        // value and is printed as stored, without conversion to local time.
        Dictionary<DayOfWeek, List<int>> 开放时间段 = new Dictionary<DayOfWeek, List<int>>();
        foreach (联赛开放时间设定item it in GameDatas.clientGameData.周赛开放时间设定.开放时间)
        {
            if (!开放时间段.ContainsKey(it.开放日))
            {
                开放时间段.Add(it.开放日, new List<int>());
            }
            开放时间段[it.开放日].Add(it.开放UTC小时);
        }

        开放时间.text = LanguageTool.GetTextByKey("周赛开放时间为") + Environment.NewLine;

        foreach (var d in 开放时间段)
        {
            d.Value.Sort();
            开放时间.text += LanguageTool.GetTextByKey(d.Key.ToString()) + ":";
            List<int> tempList = new List<int>();
            // Consecutive hours are merged into ranges. Hours 12, 13, 14, 18 give "12:00~15:00
            // ,18:00~19:00": 18 is not 14 + 1, so the run closes at 15 and a new one opens.
            for (int i = 0; i < d.Value.Count; i++)
            {
                int checkTime = d.Value[i];
                if (tempList.Count == 0)
                {
                    开放时间.text += checkTime + ":" + "00" + "~";
                }
                else
                {
                    int replaceTime = tempList[tempList.Count - 1] + 1;
                    if (replaceTime != checkTime)
                    {
                        tempList.Clear();
                        开放时间.text += replaceTime + ":" + "00" + " ,";
                        开放时间.text += checkTime + ":" + "00" + "~";
                    }
                }
                tempList.Add(checkTime);
            }
            int endTime = tempList[tempList.Count - 1] + 1;
            开放时间.text += endTime + ":" + "00";
        }
    }

    private void 初始化奖励窗口()
    {
        // Puts the shared popup back to a blank state with every reward element hidden, so each
        // prompt shows only what it enables.
        周赛奖励Canvas.SetActive(true);
        奖励窗口.SetActive(true);
        胜利显示.SetActive(false);
        粉尘奖励ICON.transform.parent.gameObject.SetActive(false);
        金币奖励ICON.transform.parent.gameObject.SetActive(false);
        奖品数量.text = string.Empty;
        卡牌奖励.transform.parent.gameObject.SetActive(false);
        种族复活.gameObject.SetActive(false);
        淘汰种族1.gameObject.SetActive(false);
        淘汰种族2.gameObject.SetActive(false);
    }

    private void 消息处理_周赛战斗结果(System.IO.MemoryStream data)
    {
        // Only caches the result; nothing is applied until 周赛战斗结算 runs.
        GameMain.IsBattleOver = true;
        Debug.Log("消息处理_周赛战斗结果  " + GameMain.IsBattleOver);
        var msg = ProtoBuf.Serializer.Deserialize<消息_周赛战斗结果>(data);
        周赛战斗结果缓存 = msg;
    }

    public void 周赛战斗结算()
    {
        // If the result has not arrived yet, the settlement retries every 0.5 seconds until it
        // has.
        if (周赛战斗结果缓存 == null)
        {
            StartCoroutine(重新打开战斗结算界面());
            return;
        }
        if (周赛战斗结果缓存.获胜)
        {
            Player.RefreshCardsWinRecord();

            Player.增加金币(GameDatas.clientGameData.周赛每次胜利奖励金钱);
            Player.玩家数据.周赛获胜次数++;
            StartCoroutine(获胜奖励提示());
        }
        else
        {
            // The eliminated and revived flags take their RGB from flag 0 and only change alpha.
            var color = 种族标记[0].color;
            foreach (var item in 周赛战斗结果缓存.淘汰种族)
            {
                Player.玩家数据.周赛无法使用的种族.Add(item);
                color.a = 0.0f;
                种族标记[item].color = color;
            }
            StartCoroutine(淘汰种族提示(周赛战斗结果缓存.淘汰种族));

            // A negative 复活种族 means no race is revived.
            if (周赛战斗结果缓存.复活种族 >= 0)
            {
                Player.玩家数据.周赛无法使用的种族.Remove(周赛战斗结果缓存.复活种族);
                color.a = 1.0f;
                种族标记[周赛战斗结果缓存.复活种族].color = color;
                StartCoroutine(复活种族提示(周赛战斗结果缓存.复活种族));
            }


        }


        // Clearing the cache makes the next settlement wait for a new result message.
        周赛战斗结果缓存 = null;

    }

    private IEnumerator 重新打开战斗结算界面()
    {
        yield return new WaitForSeconds(0.5f);
        周赛战斗结算();
    }

    private void 消息处理_周赛排名奖励(System.IO.MemoryStream data)
    {
        var msg = ProtoBuf.Serializer.Deserialize<消息_周赛排名奖励>(data);
        周赛奖励缓存 = msg;

        // A best rank of 0 means none is recorded; otherwise a lower number is better, so best 5
        // and new 3 gives 3.
        if (Player.玩家数据.周赛最佳名次 == 0 || Player.玩家数据.周赛最佳名次 > msg.名次)
        {
            Player.玩家数据.周赛最佳名次 = msg.名次;
        }

        switch (msg.名次)
        {
            case 1:
                Player.玩家数据.周赛冠军次数++;
                break;
            case 2:
                Player.玩家数据.周赛亚军次数++;
                break;
            case 3:
                Player.玩家数据.周赛季军次数++;
                break;
            default:
                break;
        }

        // While the player is in the pre-battle flow, the payout is deferred. The message stays in
        // 周赛奖励缓存 and the flag stays false until 周赛发奖 is called.
        if (GameMain.战斗前页面 != 战斗前页面类型.无)
        {
            是否领取周赛奖励 = false;
            return;
        }
        else
        {
            是否领取周赛奖励 = true;
        }

        周赛发奖();
    }

    public void 周赛发奖()
    {
        // Starts a new week: bans are lifted, this week's wins move to 上周赛获胜次数, and the counter
        // resets to 0.
        Player.玩家数据.周赛无法使用的种族.Clear();

        Player.玩家数据.上周赛获胜次数 = Player.玩家数据.周赛获胜次数;



        Player.玩家数据.周赛获胜次数 = 0;

        if (周赛界面.activeSelf)
        {
            刷新界面();
        }

        StartCoroutine(排名奖励提示(周赛奖励缓存));


    }

    private IEnumerator 排名奖励提示(消息_周赛排名奖励 msg)
    {
        初始化奖励窗口();
        奖励说明.text = string.Format(LanguageTool.GetTextByKey("周赛获得排名{0}奖励"), msg.名次);

        // Gold is shown in the first window at once. Dust, and then each card, get a window of
        // their own only after the previous one is hidden. Each amount is credited when its window
        // is shown.
        if (msg.金币 > 0)
        {
            金币奖励ICON.transform.parent.gameObject.SetActive(true);
            奖品数量.text = Player.显示金币加成文本(msg.金币);
            Player.增加金币(msg.金币);
        }
        if (msg.粉尘 > 0)
        {
            while (周赛奖励Canvas.activeSelf)
            {
                yield return 0;
            }
            初始化奖励窗口();
            粉尘奖励ICON.transform.parent.gameObject.SetActive(true);
            奖品数量.text = Player.显示粉尘文本(msg.粉尘);

            Player.增加粉尘(msg.粉尘);
        }
        if (msg.卡 != null)
        {
            foreach (var card in msg.卡)
            {
                while (周赛奖励Canvas.activeSelf)
                {
                    yield return 0;
                }
                初始化奖励窗口();
                卡牌奖励.transform.parent.gameObject.SetActive(true);
                卡牌奖励.Refresh(card,-1);
                Player.获得卡牌(card, 1);
            }
        }





    }

    private IEnumerator 获胜奖励提示()
    {
        初始化奖励窗口();
        胜利显示.SetActive(true);
        奖励说明.text = LanguageTool.GetTextByKey("周赛获胜");


        胜利增加金币.text = Player.显示金币加成文本(GameDatas.clientGameData.周赛每次胜利奖励金钱);
        当前勋章数量.text = string.Format(LanguageTool.GetTextByKey("当前勋章数"), Player.玩家数据.周赛获胜次数);
        // The win counter text and its tween are updated only after the victory popup is hidden.
        while (周赛奖励Canvas.activeSelf)
        {
            yield return 0;
        }

        胜利次数增加动画.Play(true);
        胜利次数.text = Player.玩家数据.周赛获胜次数.ToString();

    }

    private IEnumerator 复活种族提示(int 复活种族)
    {
        while (周赛奖励Canvas.activeSelf)
        {
            yield return 0;
        }
        初始化奖励窗口();
        奖励说明.text = LanguageTool.GetTextByKey("周赛种族复活");

        种族复活.sprite = CustomResources.GetSpriteByName("RaceIcons/mission_img_race" + 复活种族);
        种族复活.gameObject.SetActive(true);




    }

    private IEnumerator 淘汰种族提示(List<int> 淘汰种族)
    {
        // Waits on 奖励窗口 rather than the canvas. 淘汰种族 needs at least two entries, since indices 0
        // and 1 are read.
        while (奖励窗口.activeInHierarchy)
        {
            yield return 0;
        }
        初始化奖励窗口();

        奖励说明.text = LanguageTool.GetTextByKey("周赛种族被淘汰");

        淘汰种族1.sprite = CustomResources.GetSpriteByName("RaceIcons/mission_img_race" + 淘汰种族[0]);
        淘汰种族1.gameObject.SetActive(true);


        淘汰种族2.sprite = CustomResources.GetSpriteByName("RaceIcons/mission_img_race" + 淘汰种族[1]);
        淘汰种族2.gameObject.SetActive(true);

    }

    private void 挑战()
    {


        Network.Instance.GSLink.SendMsg(MsgType.C2S_周赛匹配对手, Player.当前套牌编号);
        // The loading indicator is ended at the start of 消息处理_匹配周赛结果.
        MessageTipControl.Instance.BeginLoading();



    }

    private void 消息处理_匹配周赛结果(System.IO.MemoryStream data)
    {

        MessageTipControl.Instance.EndLoading();

        var result = ProtoBuf.Serializer.Deserialize<匹配周赛结果>(data);

        switch (result)
        {
            case 匹配周赛结果.成功:
                // The 战斗前页面 value set here is what 消息处理_周赛排名奖励 checks to defer a ranking payout.
                GameMain.战斗前页面 = 战斗前页面类型.周赛;
                活动界面.SetActive(false);
                周赛界面.SetActive(false);
                匹配中信息窗口.SetActive(false);
                break;
            case 匹配周赛结果.成功进入匹配:

                匹配中信息.text = LanguageTool.GetTextByKey("搜索对手...");
                匹配中信息窗口.SetActive(true);
                StartCoroutine(UpdateMatchTime());
                break;
            default:
                匹配中信息窗口.SetActive(false);
                MessageBox.ShowMessage("提示", "匹配周赛结果_" + result);
                break;
        }

    }

    private IEnumerator UpdateMatchTime()
    {
        // Counts down from 周赛匹配时间上限 seconds, once per second, while the waiting window is open.
        // The value is truncated, so 29.6 seconds shows 29. At 0 the timeout text is shown and the
        // loop ends without closing the window.
        var dtMatchTime = DateTime.Now.AddSeconds(GameDatas.clientGameData.周赛匹配时间上限);
        while (匹配中信息窗口.activeSelf)
        {
            var nTime = (int)(dtMatchTime - DateTime.Now).TotalSeconds;
            if (nTime > 0)
            {
                匹配倒计时.text = string.Format(LanguageTool.GetTextByKey("匹配预计时间"), "<color=#fff45c>" + nTime + "</color>");
            }
            else
            {
                匹配倒计时.text = LanguageTool.GetTextByKey("匹配对手超时");
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    internal static void 返回活动界面()
    {
        // Static and relies on me, so it needs Awake to have run on a live instance.
        weekTour.me.活动界面.SetActive(true);
        weekTour.me.周赛界面.SetActive(true);
        weekTour.me.刷新界面();
    }

    public void 放弃匹配_OnClick()
    {
        Network.Instance.GSLink.SendMsg(MsgType.C2S_放弃周赛匹配, 0);
        MessageTipControl.Instance.BeginLoading();
    }

    public void 显示周赛排行榜(List<排行榜单位> record)
    {

        // When the ranking may not be shown, every pooled row is hidden and a tip takes its place.
        if (!UITool.计算是否可显示周赛排行榜())
        {
            for (int i = 0; i < RankList.Count; i++)
            {
                RankList[i].gameObject.SetActive(false);
            }
            周赛排行榜提示.enabled = true;
            周赛排行榜提示.text = LanguageTool.GetTextByKey("周赛榜单提示");
            return;
        }

        周赛排行榜提示.enabled = false;
        for (int i = 0; i < record.Count; i++)
        {
            // Adds at most one row per pass, so the pool grows by one each time until it matches
            // the record count and RankList[i] always exists here. Ranks are 1-based positions in
            // the received list.
            if (RankList.Count < record.Count)
            {
                var obj = GameObject.Instantiate(PrefabRankItem);
                obj.transform.SetParent(RankContent);
                obj.transform.localScale = Vector2.one;
                var rankItem = obj.GetComponent<RankTourItem>();
                RankList.Add(rankItem);
            }
            RankList[i].Refresh(record[i].名称, record[i].分数, i + 1);
            RankList[i].gameObject.SetActive(true);
        }

        for (int i = record.Count; i < RankList.Count; i++)
        {
            RankList[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (周赛开放)
        {
            TimeSpan sp = 结束时间 - DateTime.Now;


            // TimeSpan.Hours is only the hours component, so 1 h 30 m 5 s fails the > 1 test and
            // is shown as total minutes, 90:5.
            if (sp.Hours > 1)
            {
                倒计时.text = string.Format(LanguageTool.GetTextByKey("本轮倒计时") + "{3}{0}:{1}:{2}", sp.Hours, sp.Minutes, sp.Seconds, Environment.NewLine);
            }
            else
            {
                倒计时.text = string.Format(LanguageTool.GetTextByKey("本轮倒计时") + "{2}{0}:{1}", (int)sp.TotalMinutes, sp.Seconds, Environment.NewLine);
            }
        }
        else
        {
            TimeSpan sp = 下轮开启时间 - DateTime.Now;
            // A next opening more than 24 hours away, or already past, shows the weekly schedule
            // instead of a countdown.
            if (sp.TotalHours > 24 || sp.TotalHours < 0)
            {
                开放时间.enabled = true;
                倒计时.text = LanguageTool.GetTextByKey("未到周赛开放日");
            }
            else
            {
                开放时间.enabled = false;
                倒计时.text = string.Format(LanguageTool.GetTextByKey("下轮倒计时") + "{3}{0}:{1}:{2}", sp.Hours, sp.Minutes, sp.Seconds, Environment.NewLine);
            }
        }
    }

    public void ShowDeckList()
    {
        GameMain.Instance.ShowDeckList(DeckSelectContent);
    }

    List<GameObject> tempObjs = new List<GameObject>();

    public void 初始化排名奖励()
    {
        // Each tier's row gets the previous tier's 最低名次 as its start, beginning at 0, so tiers
        // ending at 1, 3 and 10 get 0, 1 and 3.
        int fromPlace = 0;
        int len = Player.玩家数据.新手账号? GameDatas.clientGameData.周赛新手排名奖励配置.Length : GameDatas.clientGameData.周赛排名奖励配置.Length;
        // Rows from an earlier call are destroyed first, so calling this again rebuilds the list
        // rather than adding to it.
        for (int i = 0; i < tempObjs.Count; i++)
        {
            GameObject.Destroy(tempObjs[i]);
        }
        tempObjs.Clear();
        for (int i = 0; i < len; i++)
        {
            var obj = GameObject.Instantiate(PrefabAwardItem);
            obj.transform.SetParent(AwardContent);
            obj.transform.localScale = Vector2.one;
            var data = Player.玩家数据.新手账号? GameDatas.clientGameData.周赛新手排名奖励配置[i] : GameDatas.clientGameData.周赛排名奖励配置[i];
            obj.GetComponent<weekAwardItem>().Refresh(data, fromPlace);
            fromPlace = data.最低名次;
            tempObjs.Add(obj);
        }
    }

    public void OpenLadder()
    {
        Network.Instance.GSLink.SendMsg(MsgType.C2S_查询周赛排行榜, 0);
    }
}
