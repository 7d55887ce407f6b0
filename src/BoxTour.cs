/*
 * Drives the magic box duel screen: signing up for a run, tracking its wins and losses, opening
 * reward boxes, and sending players into matchmaking. Server messages registered in Awake update
 * the shared player data, and 刷新 then redraws counters, buttons and animations from that data. The
 * static 比赛开启 and 比赛结束时刻 are set by the open and close messages, and Update reads them each frame
 * to choose between the closing countdown and the next opening time. The flag 动画中 is held while an
 * animation or delay runs, and the buttons ignore clicks while it is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FistNet;
using System.IO;
using ProtoBuf;
using System;
using System.Text;
#pragma warning disable 0612

/// <summary>
/// The static me lets the static open and close message handlers reach the live screen.
/// </summary>
public class BoxTour : MonoBehaviour {

	/// <summary>
	/// Set by Open so that the next 刷新 jumps both animators straight to the state that matches the
	/// saved run.
	/// </summary>
	private bool 未初始化动画 = true;

    public GameObject 活动界面;
    public GameObject 魔盒界面整体;
	public BoxDeckbd 组牌界面;
	public Text 胜场;
	public Text 负场;
    public Text 消耗活力;
	public Animator 星盘动画;
	public Animator 魔盒动画;
	public Text 倒计时;
    public Button 开始匹配按钮;
    public GameObject 匹配中信息窗口;
    public Text 匹配中信息;
    public Text 匹配倒计时;
    public Button 报名按钮;
    public Button 查看魔盒按钮;
	public Text BoxTourOpenTime;
    public static BoxTour me;

	void Awake(){
		me = this;
		// Registration happens once per instance, so all five server messages land on this
		// component's handlers.
		Network.注册消息(MsgType.S2C_匹配限制赛结果,消息处理_限制匹配结果);
		Network.注册消息(MsgType.S2C_限制赛战斗结果,消息处理_战斗结果);
		Network.注册消息 (MsgType.S2C_限制赛宝箱,消息处理_限制赛宝箱);
		Network.注册消息 (MsgType.S2C_流星拳赛开启,拳赛开启消息);
		Network.注册消息 (MsgType.S2C_流星拳赛结束,拳赛结束);
		报名按钮.onClick.AddListener(报名限制赛);
		查看魔盒按钮.onClick.AddListener(delegate {
			if(动画中){
				return;
			}
			组牌界面.Open();
		});
		开始匹配按钮.onClick.AddListener(匹配按钮click);

		// The sign-up cost label is filled once from client data and is not refreshed later.
		消耗活力.text = GameDatas.clientGameData.流星拳赛相关.参赛所需活力.ToString();

		InitBoxOpenTime ();
    }

    void OnEnable() {
		InitBoxOpenTime ();
    }

    public void 报名限制赛(){
		if (动画中) {
			return;
		}
		if(Player.玩家数据.限制赛参赛中){
			return;
		}
		// Only shows the explanation; sign-up itself runs in 确定报名 once the player confirms.
		MessageBox.ShowMessage("提示","报名魔盒对决说明",MessageBoxButtonChoice.OkAndCancel,确定报名);
	}
    private void 确定报名()
    {
        if (Player.玩家数据.限制赛参赛中)
        {
            MessageBox.ShowMessage("提示", "你已经参加魔盒对决中", MessageBoxButtonChoice.Ok);
            return;
        }
        // The client checks the stamina cost here before asking the server, so a short balance
        // never reaches the RPC.
        if (Player.玩家数据.活力 < GameDatas.clientGameData.流星拳赛相关.参赛所需活力)
        {
            MessageBox.ShowMessage("提示", "活力不足无法报名魔盒对决", MessageBoxButtonChoice.Ok);
            return;
        }
        RPC_Ret<限制赛_参赛结果> ret = 
            Network.Instance.GSLink.Rpc<int, 限制赛_参赛结果>(
                Network.Instance.GSLink.RPC事件列表.限制赛参赛, RPCTYPE.限制赛参赛, 0);

        StartCoroutine(等待报名反馈(ret));
    }
	
	/// <summary>
	/// Waits on the RPC result under a loading overlay. On success it mirrors the new run locally:
	/// stamina is deducted, counters reset, pack count filled, deck and new-card lists emptied. The
	/// 3.3 second lock covers the sign-up animations before the deck screen opens.
	/// </summary>
	System.Collections.IEnumerator 等待报名反馈(RPC_Ret<限制赛_参赛结果> ret){
		MessageTipControl.Instance.BeginLoading();
		yield return ret;
		MessageTipControl.Instance.EndLoading();
		限制赛_参赛结果 r = ret.msg;
		if (r == 限制赛_参赛结果.成功) {
			Player.玩家数据.活力 -= GameDatas.clientGameData.流星拳赛相关.参赛所需活力;
			Player.玩家数据.限制赛失败次数 = 0;
			Player.玩家数据.限制赛参赛中 = true;
			Player.玩家数据.本次限制赛获胜次数 = 0;
			Player.玩家数据.限制赛可开包数 = GameDatas.clientGameData.流星拳赛相关.可开包数;
			Player.玩家数据.限制赛新卡牌 = new System.Collections.Generic.List<int>();
			Player.玩家数据.限制赛套牌 = new System.Collections.Generic.List<int>();
			Player.玩家数据.限制赛下包种族 = -1;
			刷新 ();
			魔盒动画.SetTrigger("报名");
			星盘动画.Play("win_00", 0);
			动画中 = true;
			yield return new WaitForSeconds(3.3f);
			MessageBox.ShowMessage("提示", "限制赛_报名成功后说明", MessageBoxButtonChoice.Ok, 组牌界面.Open);
			动画中 = false;
		} else {
			// Failure codes are shown through a text key built from the enum value, e.g.
			// "限制赛_参赛结果_" followed by the code name.
			MessageBox.ShowMessage("错误","限制赛_参赛结果_"+ret.msg,MessageBoxButtonChoice.Ok);
		}
	}

	private static bool 比赛开启 = false;
	private static DateTime 比赛结束时刻;

	/// <summary>
	/// Static so it can run with no screen present. The redraw happens only while the box screen is
	/// visible.
	/// </summary>
	public static void 拳赛结束(MemoryStream ms){
		比赛开启 = false;
		if(me!=null&&me.魔盒界面整体.activeSelf){
			me.刷新();
		}
	}
	
	/// <summary>
	/// X of the payload selects the reward type and Y is the amount, or the card id for any type
	/// not matched below. All four prize objects are hidden first, so only the matching one shows.
	/// The reward panel itself opens later, when 刷新 sees 有宝箱打开.
	/// </summary>
	private void 消息处理_限制赛宝箱(MemoryStream ms){
		Vect 奖励 = Serializer.Deserialize<Vect>(ms);
		奖励类型 类型 = (奖励类型)奖励.X;
		卡牌奖品.SetActive(false);
		粉尘奖品.SetActive(false);
		活力奖品.SetActive(false);
		金币奖品.SetActive(false);
		switch (类型) {
		case 奖励类型.金币:
			Player.增加金币(奖励.Y);
			奖励文本.text = string.Format(LanguageTool.GetTextByKey("宝箱中奖励金币{0}"),Player.显示金币加成文本(奖励.Y));
			奖品数量.text = "x"+奖励.Y;
			金币奖品.SetActive(true);
			break;
		case 奖励类型.粉尘:
			Player.增加粉尘(奖励.Y);
			奖励文本.text = string.Format(LanguageTool.GetTextByKey("宝箱中奖励粉尘{0}"),Player.显示粉尘文本(奖励.Y));
			奖品数量.text = "x"+奖励.Y;
			粉尘奖品.SetActive(true);
			break;
		case 奖励类型.体力:
			Player.玩家数据.活力 += 奖励.Y;
			奖励文本.text = string.Format(LanguageTool.GetTextByKey("宝箱中奖励体力{0}"),奖励.Y);
			奖品数量.text = "x"+奖励.Y;
			活力奖品.SetActive(true);
			break;
		default:
			奖励文本.text = string.Format(LanguageTool.GetTextByKey("宝箱中奖励卡牌"));
			int 卡牌编号 = 奖励.Y;
			Player.获得卡牌(卡牌编号,1);
			奖励卡牌.Refresh(卡牌编号, -1);
			卡牌奖品.SetActive(true);
			奖品数量.text = string.Empty;
			break;
		}
		有宝箱打开 = true;
	}
	
	public CardCommon 奖励卡牌;
	private bool 有宝箱打开 = false;
	private bool 动画中 = false;
	
	/// <summary>
	/// Clears 有宝箱打开 first, so a later 刷新 does not start this coroutine again. After the 2.5 second
	/// lock it shows the summary, and a run that has reached the maximum wins is counted as a full
	/// win and closed.
	/// </summary>
	IEnumerator 打开宝箱奖励界面(){
		有宝箱打开 = false;
		动画中 = true;
		yield return new WaitForSeconds(2.5f);
		总奖励界面.SetActive(true);
		动画中 = false;
		if(Player.玩家数据.本次限制赛获胜次数>=GameDatas.clientGameData.流星拳赛相关.最大胜利次数){
			Player.玩家数据.限制赛全胜次数++;
			限制赛结束数据处理();
			刷新();
		}
	}
	
	/// <summary>
	/// A win pays the fixed per-win gold and raises the run's win count. A loss only raises the
	/// failure count here; ending the run on too many losses happens in 刷新.
	/// </summary>
	private void 消息处理_战斗结果(MemoryStream ms){
		GameMain.IsBattleOver = true;
		Debug.Log("魔盒消息处理_战斗结果  "+GameMain.IsBattleOver);
		bool isWin = Serializer.Deserialize<bool>(ms);
		if(isWin){
			Player.RefreshCardsWinRecord();
			int 金币 = GameDatas.clientGameData.流星拳赛相关.每次胜利奖励金币;
			Player.增加金币(金币);
			Player.玩家数据.本次限制赛获胜次数++;
			每场奖品数量.text = Player.显示金币加成文本(金币);
			每场奖励界面.SetActive(true);
		}else{
			Player.玩家数据.限制赛失败次数++;
			失败提示.SetActive(true);
			失败提示内容.text = string.Format(LanguageTool.GetTextByKey("魔盒赛前2败提示{0}"),Player.玩家数据.限制赛失败次数);
		}
	}
	public Text 失败提示内容;
	public GameObject 失败提示;
	
	/// <summary>
	/// Static so it can run without a screen. It clears the run flag, counters and lists, but
	/// leaves 限制赛下包种族 as it is.
	/// </summary>
	static void 限制赛结束数据处理(){
		Player.玩家数据.限制赛参赛中 = false;
		Player.玩家数据.限制赛失败次数 = 0;
		Player.玩家数据.本次限制赛获胜次数 = 0;
		Player.玩家数据.限制赛可开包数 = 0;
		Player.玩家数据.限制赛新卡牌 = new System.Collections.Generic.List<int>();
		Player.玩家数据.限制赛套牌 = new System.Collections.Generic.List<int>();
	}

	/// <summary>
	/// The payload is the number of seconds left, turned into a local end time; e.g. 600 at
	/// 12:00:00 gives 12:10:00.
	/// </summary>
	public static void 拳赛开启消息(MemoryStream ms) {
		比赛开启 = true;
		比赛结束时刻 =  DateTime.Now.AddSeconds(Serializer.Deserialize<double>(ms));
		if (me != null && me.魔盒界面整体.activeSelf) {
			me.刷新();
		}
	}

    private void 消息处理_限制匹配结果(MemoryStream ms)
    {
        // Ends the loading overlay begun by 匹配按钮click, whatever the result.
        MessageTipControl.Instance.EndLoading();
        匹配限制赛结果 ret = Serializer.Deserialize<匹配限制赛结果>(ms);
        switch (ret)
        {
            case 匹配限制赛结果.成功:
                GameMain.战斗前页面 = 战斗前页面类型.流星拳赛;
                活动界面.SetActive(false);
                魔盒界面整体.SetActive(false);
                匹配中信息窗口.SetActive(false);
                break;
            case 匹配限制赛结果.成功进入匹配:
                匹配中信息.text = LanguageTool.GetTextByKey("搜索对手");
                匹配中信息窗口.SetActive(true);
                StartCoroutine(UpdateMatchTime());
                break;
            default:
                匹配中信息窗口.SetActive(false);
                MessageBox.ShowMessage("提示", "匹配限制赛结果_" + ret, MessageBoxButtonChoice.Ok);
                break;
        }
    }

    /// <summary>
    /// Counts down from now plus the match time limit, once per second. It stops when the waiting
    /// window is hidden or, on timeout, after writing the timeout text.
    /// </summary>
    IEnumerator UpdateMatchTime()
    {
        System.DateTime dtMatchTime = System.DateTime.Now.AddSeconds(GameDatas.clientGameData.周赛匹配时间上限);

        while (匹配中信息窗口.activeSelf)
        {
            int nSec = (int)(dtMatchTime - System.DateTime.Now).TotalSeconds;
            if (nSec > 0)
            {
                匹配倒计时.text = string.Format(LanguageTool.GetTextByKey("匹配预计时间"), 
                    "<color=#fff45c>"+nSec+"</color>");
            }
            else
            {
                匹配倒计时.text = LanguageTool.GetTextByKey("匹配对手超时");
                break;
            }
            yield return new WaitForSeconds(1.0f);
        }
    }


    void Update()
    {
		if (比赛开启) {
			// Once the end time passes, the flag is cleared here, so later frames show the time
			// until the next opening.
			if (比赛结束时刻 < DateTime.Now) {
				比赛开启 = false;
				显示开启时段();
			} else {
                TimeSpan ts = 比赛结束时刻 - DateTime.Now;
                // Only the minutes and seconds parts of the remaining time are shown.
                倒计时.text = string.Format(LanguageTool.GetTextByKey("活动倒计时2参数"),
                    ts.Minutes, ts.Seconds);
            }

		} else {
			显示开启时段();
		}
    }
    public void Open()
    {
        // Function entry 9 gates the screen: type 4 compares the number of owned cards with Value,
        // type 5 compares player level. Any other type, or a missing entry, lets the screen open.
        T_functionBean t_function = SrcFactory.t_functionContainer.GetBean(9);
        if (t_function != null)
        {
            if (t_function.Type == 4)
            {
                if (Player.玩家数据.拥有卡牌.Count < t_function.Value)
                {
                    MessageBox.ShowMessage("提示", string.Format(LanguageTool.GetTextByKey("魔盒解锁卡牌数量达到{0}"), t_function.Value), MessageBoxButtonChoice.Ok, null, null);
                    return;
                }
            }
            else if(t_function.Type == 5)
            {
                if (Player.玩家数据.等级 < t_function.Value)
                {
                    MessageBox.ShowMessage("提示", string.Format(LanguageTool.GetTextByKey("魔盒解锁等级达到{0}"), t_function.Value), MessageBoxButtonChoice.Ok, null, null);
                    return;
                }
            }
        }

        魔盒界面整体.SetActive(true);
        未初始化动画 = true;

        刷新();
    }

    public void 刷新()
    {
		胜场.text = 
			Player.玩家数据.本次限制赛获胜次数 + "/" +GameDatas.clientGameData.流星拳赛相关.最大胜利次数;
		// Outside a run, remaining lives are forced to 0 for both the label and the animator.
		int 剩余失败次数 = GameDatas.clientGameData.流星拳赛相关.允许失败次数 - Player.玩家数据.限制赛失败次数;
		if(!Player.玩家数据.限制赛参赛中){
			剩余失败次数 = 0;
		}
		负场.text = 剩余失败次数 + "/" +GameDatas.clientGameData.流星拳赛相关.允许失败次数;
		魔盒动画.SetInteger("生命",剩余失败次数);
		星盘动画.SetInteger("胜场",Player.玩家数据.本次限制赛获胜次数);
		if(未初始化动画){
			魔盒动画.ResetTrigger("报名");
			星盘动画.ResetTrigger("重开");
			// Plays the states at 80 percent of their length; e.g. 2 lives left plays "lost_01"
			// and 3 wins plays "win_03".
			魔盒动画.Play("lost_0"+(3-剩余失败次数).ToString(),0,0.8f);
			星盘动画.Play("win_"+Player.玩家数据.本次限制赛获胜次数.ToString().PadLeft(2,'0'),0,0.8f);
			未初始化动画 = false;
		}
		

        // Matching needs all of these: a 20-card deck, an open match window, no pending new cards
        // and no unopened packs. A disabled button also gets the grey material.
        bool 可开始 = Player.玩家数据.限制赛套牌.Count == 20;
		可开始 &= 比赛开启;
		可开始 &= Player.玩家数据.限制赛新卡牌.Count == 0;
		可开始 &= Player.玩家数据.限制赛可开包数 ==0;
        开始匹配按钮.enabled = 可开始;
        开始匹配按钮.image.material = 可开始 ? null : UITool.DisColor;

		InitBoxOpenTime (比赛开启);

		if(!比赛开启){
			InitBoxOpenTime (false);
			显示开启时段();
		}

        if (Player.玩家数据.限制赛参赛中)
        {
            报名按钮.gameObject.SetActive(false);
            查看魔盒按钮.gameObject.SetActive(true);
        }
        else
        {
            报名按钮.gameObject.SetActive(true);
            查看魔盒按钮.gameObject.SetActive(false);
        }
		if(有宝箱打开){
			StartCoroutine(打开宝箱奖励界面());
		}else if(Player.玩家数据.限制赛失败次数 >= GameDatas.clientGameData.流星拳赛相关.允许失败次数){
			限制赛结束数据处理();
			失败提示内容.text = LanguageTool.GetTextByKey("魔盒赛第三败提示");
			刷新();
		}
    }
	
	DateTime _dateTime;

	public int NextOpenHour;
	public int OpenHours;

	/// <summary>
	/// Counts down to NextOpenHour local time today, or tomorrow if that hour has passed; e.g. at
	/// 21:30 with hour 20 it counts to 20:00 next day, 81000 seconds.
	/// </summary>
	void 显示开启时段(){
		_dateTime = DateTime.Today.AddHours(NextOpenHour);
		if(_dateTime<DateTime.Now){
			_dateTime = _dateTime.AddHours(24);
		}
		int sec = (int)(_dateTime-DateTime.Now).TotalSeconds;
		倒计时.text = 
			LanguageTool.GetTextByKey("活动开启倒计时{0}", new object[]{UITool.dateTime(sec)});
	}

    /// <summary>
    /// 上一个界面返回按钮
    /// </summary>
    public void Back()
    {
		if(动画中){
			return;
		}
        魔盒界面整体.SetActive(false);
    }
	
	public GameObject 每场奖励界面;
	public Text 每场奖品数量;
	
	public GameObject 总奖励界面;
	public Text 奖励文本;
	public Text 奖品数量;
	public GameObject 金币奖品;
	public GameObject 粉尘奖品;
	public GameObject 活力奖品;
	public GameObject 卡牌奖品;
	
    /// <summary>
    /// Sends the match request only while the match window is open; the reply comes back through
    /// 消息处理_限制匹配结果.
    /// </summary>
    public void 匹配按钮click() {
		if(动画中){
			return;
		}
		if(!比赛开启){
			return;
		}
        Network.Instance.GSLink.SendMsg(MsgType.C2S_限制赛匹配对手,0);
        MessageTipControl.Instance.BeginLoading();
    }

    public void 放弃匹配click()
    {
        Network.Instance.GSLink.SendMsg(MsgType.C2S_放弃限制赛匹配,0);
    }

	public void 打开组牌界面(){
		组牌界面.Open();
	}

	/// <summary>
	/// Finds the first configured UTC hour after the current one and turns it into a local hour.
	/// For example, at UTC 5 with hours [3, 8, 20], it adds 3 hours and uses the local hour of that
	/// time. Past the last hour it wraps to the first one the next day; e.g. at UTC 22 it adds 3 +
	/// 24 - 22 = 5 hours. Being in a listed hour shows the in-progress text instead.
	/// </summary>
	public void InitBoxOpenTime(bool isOpen = false)
	{
		if(isOpen) {
			BoxTourOpenTime.text = LanguageTool.GetTextByKey("活动进行中");
			return;
		}

		int utcHour = System.DateTime.UtcNow.Hour;
		bool 已找到时段 = false;
		for(int i = 0; i < GameDatas.clientGameData.流星拳赛相关.开启UTC时段.Count; ++i) {
			if(utcHour == GameDatas.clientGameData.流星拳赛相关.开启UTC时段[i]) {
				BoxTourOpenTime.text = LanguageTool.GetTextByKey("活动进行中");
				return;
			} else if(utcHour < GameDatas.clientGameData.流星拳赛相关.开启UTC时段[i]) {
                NextOpenHour = (GameDatas.clientGameData.流星拳赛相关.开启UTC时段[i] - utcHour > 0 ? 
						GameDatas.clientGameData.流星拳赛相关.开启UTC时段[i] - utcHour : GameDatas.clientGameData.流星拳赛相关.开启UTC时段[i]) ;
                NextOpenHour = System.DateTime.UtcNow.AddHours(NextOpenHour).ToLocalTime().Hour;
				OpenHours = GameDatas.clientGameData.流星拳赛相关.开启UTC时段[i];
				已找到时段 = true;
				break;
			}
		}
		// With an empty list, NextOpenHour keeps its previous value.
		if(!已找到时段 && GameDatas.clientGameData.流星拳赛相关.开启UTC时段.Count > 0) {
			int 首个时段 = GameDatas.clientGameData.流星拳赛相关.开启UTC时段[0];
			NextOpenHour = System.DateTime.UtcNow.AddHours(首个时段 + 24 - utcHour).ToLocalTime().Hour;
			OpenHours = 首个时段;
		}
		StringBuilder str = new StringBuilder();

		// The window shown is one hour long, e.g. "20:00-21:00".
		string msg = string.Format("{0}:00-{1}:00", NextOpenHour, NextOpenHour+1);
		str.Append(LanguageTool.GetTextByKey("开放时间")).Append("\n").Append(msg);
		BoxTourOpenTime.text = UITool.添加换行符(str.ToString());
	}
}
