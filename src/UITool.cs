/*
 * Shared UI helpers. They hold enums, resource paths and colors, turn card data into CardInfo, map
 * reward kinds to types and sprites, instantiate prefabs, sum task progress and check the weekly
 * event window. The file also has comparers for sorting cards, heads, tasks and notices. Balloon
 * sends one reward request when clicked, then plays the gain animations and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FistNet;
using UnityEngine;
using SimpleJSON;
using System.Text;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public enum 新手流程执行进度
{
	创建角色,
	第一关,
	抽卡,
	跟脸熟的对手玩一把,
	卡组构筑,
	战役开启,
}
/// <summary>
/// ok through 登录数据已不存在 are 0 to 4; None, 普通重连 and 战斗掉线重连 continue as 5, 6 and 7.
/// </summary>
public enum 重连情况枚举
{
	ok = 0,
	ver = 1,
	无客户端断线重回 = 2,
	玩家数据不存在 = 3,
	登录数据已不存在 = 4,
	None, 普通重连, 战斗掉线重连,
}
public enum 当前页面类型
{
	登录页面,
	主页面,
	战斗页面,
	进入战斗,
	周赛,
}
public enum 音效开启状态
{
	关,
	开,
	语音,
}
public enum 好评状态
{
	关闭,
	打开,
	已好评
}
/// <summary>
/// Values start at 1 and differ from 奖励类型 (here 钻石 is 6, there it is 7), so convert with 获得奖励类型
/// rather than a cast.
/// </summary>
public enum 领取类型
{
    金钱 = 1,
    粉尘,
    体力,
    卡牌,
	碎片,
	钻石,
    解锁战役,
	活跃度, 礼包
}
public enum 奖励类型
{
	金币 = 1,
	粉尘,
	体力,
	随机传说卡牌,
	随机史诗卡牌,
	随机稀有卡牌,
	钻石,
	活跃度,
    随机相同史诗碎片,
    随机相同传说碎片,
    固定万能史诗碎片,
    固定万能传说碎片,
	卡牌,
	固定卡牌碎片,
	解锁战役,
	无,

}
public class UITool {
	public static bool isUnlockPack = false;//是否解锁大礼包
	public static bool isAchievementTip = false;
	public static 重连情况枚举 isReset;
	public static 当前页面类型 当前页面;
	#region 页面 种族路径

	public const string 种族图标前缀 = "RaceIcons/btn_race_img";
	public const string 种族缩略图 = "RaceIcons/mission_img_race";
	//夜战设计  首页退出界面图片 
	public const string 种族背景长条 = "Env/dm_btn_race";
	public const string 种族底纹 = "RaceIcons/dm_race_img";
	public const string 种族背景 = "Env/card_bg_0";
	//白昼设计
	public const string 岛屿图标 = "Islands/";

	public const string new种族图标前缀 = "UI/Common/btn_race_img";
    public const string 种族选择底板 = "UI/Common/Trumps_pagebutton";
	#endregion
	#region Color
	public static readonly Color32 橙色 = Color.yellow;
	public static readonly Color32 紫色 = Color.grey;

	//卡牌描边
	public static readonly Color32 灰色描边 = new Color32( 57,57,57,255);
	public static readonly Color32 灰色字体 = new Color32(229,229,229,255);
	public static readonly Color32 绿色描边 = new Color32( 60,117,25,255);
	public static readonly Color32 灰白字体 = new Color32(229,229,229,255);
	//按钮
	public static readonly Color32 金币不足描边 = new Color32(71,44,23,255);
	public static readonly Color32 新手包描边 = new Color32( 146,50,51,255);
	public static readonly Color32 启程包描边 = new Color32( 105,92,5,255);
	public static readonly Color32 专家包描边 = new Color32( 58,46,133,255);
	//公告
	public static readonly Color32 公告未读 = new Color32( 172,107,45,255);
	public static readonly Color32 公告已读 = new Color32( 56,32,8,255);

	//邮件
	public static readonly Color32 未读 = new Color32( 103,154,47,255);
	//签到背景
	public static readonly Vector2 SignInSize = new Vector2(217,219);
	public static readonly Color32 SignInColor = new Color32(0,255,76,255);
	#endregion
	#region 材质
	private static Material _disColor;
	/// <summary>
	/// Loads the material on first use and caches it; a null result is not cached, so the next call
	/// loads again.
	/// </summary>
	public static Material DisColor { get {
			return _disColor?? (_disColor = CustomResources.GetMatByName("DisColor"));
		} }
	#endregion
	#region 卡牌相关
	
	/// <summary>
	/// Returns null for a null card. For type 初始 it copies attack and health from the unit, then
	/// sets the card's own type to 单位. That change affects the caller's card, so a later call no
	/// longer copies these stats.
	/// </summary>
	public static CardInfo GetCardInfo(dCard card)
	{
		if (card == null)
			return null;
		CardInfo ci = new CardInfo();
		ci.dCardInfo = card;
		if (ci.dCardInfo.类型 == 卡牌类型.初始)
		{
			ci.攻击 = (card as dCard_Unit).攻击;
			ci.生命 = (card as dCard_Unit).生命;
			ci.dCardInfo.类型 = 卡牌类型.单位;
		}
		return ci;
	}

	#endregion

	#region 动效
	public static bool 重返教程 = false;
	/// <summary>
	/// Used by Guide as the masked reveal delay, in seconds.
	/// </summary>
	public static float deltaTime = 0.5f;
	public static void PlayTween(UITweener scale) {

			// Rewinding before activating makes the tween restart from its first frame each time.
			scale.ResetToBeginning ();
            scale.gameObject.SetActive(true);
			scale.enabled = true;
			scale.PlayForward();
	}
	#endregion

	#region 方法


	/// <summary>
	/// Only the time of day is formatted, so whole days wrap. For example, 90061 seconds gives
	/// "01:01:01".
	/// </summary>
	public static string dateTime(int second)
	{
		DateTime dt_1970 = new DateTime(1970, 1, 1, 0, 0, 0);
		DateTime dt = dt_1970.AddSeconds(second);
		return dt.ToString("HH:mm:ss");
	}
	public static string 添加换行符(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		// Regex.Unescape turns escape sequences written in the text, such as \n, into real
		// characters.
		return Regex.Unescape(text);
	}
	public static string 拼接字符串(params string[] strs)
	{
		StringBuilder sb = new StringBuilder();
		foreach(var str in strs)
		{
			sb.Append(str);
		}
		return sb.ToString();
	}
    /// <summary>
    /// Returns null when no arena rank row exists for grade.
    /// </summary>
    public static Sprite 获取段位框(int grade)
    {
        Sprite sp = null;
        var rank = SrcFactory.t_arenaRankContainer.GetBean(grade);
        if (rank != null) {
            sp = CustomResources.GetSpriteByName("UI/" + rank.Icon);
        }
        return sp;
    }

	/// <summary>
	/// colorStr is hex without '#'. For example, ("FF0000FF","x") gives
	/// "&lt;Color=#FF0000FF&gt;x&lt;/Color&gt;".
	/// </summary>
	public static string 添加颜色(string colorStr,string str)
	{
		return string.Format("<Color=#{0}>{1}</Color>",colorStr,str);
	}

	/// <summary>
	/// 卡牌, 碎片, 解锁战役 and 礼包 have no icon of their own and fall back to the gold sprite.
	/// </summary>
	public static Sprite 获得奖励图标(领取类型 类型)
	{
		Sprite sp = null;
		switch(类型)
		{
		case 领取类型.金钱:
			sp = CustomResources.GetSpriteByName ("UI/img_gold");
			break;
		case 领取类型.粉尘:
			sp = CustomResources.GetSpriteByName ("UI/shop_img_fenchen");
			break;
		case 领取类型.体力:
			sp = CustomResources.GetSpriteByName ("UI/warmap_img_power");
			break;
		case 领取类型.钻石:
			sp = CustomResources.GetSpriteByName ("UI/shop_img_diamond");
			break;
		case 领取类型.活跃度:
			sp = CustomResources.GetSpriteByName ("UI/img_active");
			break;
		default:
			sp = CustomResources.GetSpriteByName ("UI/img_gold");
			break;
		}
		return sp;
	}

	/// <summary>
	/// 礼包 has no case and returns 无.
	/// </summary>
	public static 奖励类型 获得奖励类型(领取类型 类型)
	{
		奖励类型 rt = 奖励类型.无;
		switch(类型)
		{
		case 领取类型.卡牌:
			rt = 奖励类型.卡牌;
			break;
		case 领取类型.碎片:
			rt = 奖励类型.固定卡牌碎片;
			break;
		case 领取类型.金钱:
			rt = 奖励类型.金币;
			break;
		case 领取类型.粉尘:
			rt = 奖励类型.粉尘;
			break;
		case 领取类型.体力:
			rt = 奖励类型.体力;
			break;
		case 领取类型.钻石:
			rt = 奖励类型.钻石;
			break;
		case 领取类型.解锁战役:
			rt = 奖励类型.解锁战役;
			break;
		case 领取类型.活跃度:
			rt = 奖励类型.活跃度;
			break;
		}
		return rt;
	}
	/// <summary>
	/// The four fragment types reuse the zk and ck sprites of the random card types. 卡牌, 固定卡牌碎片,
	/// 解锁战役 and 无 fall back to gold.
	/// </summary>
	public static Sprite 获得奖励图标(奖励类型 类型)
	{
		Sprite sp = null;
		switch(类型)
		{
		case 奖励类型.金币:
			sp = CustomResources.GetSpriteByName ("UI/img_gold");
			break;
		case 奖励类型.粉尘:
			sp = CustomResources.GetSpriteByName ("UI/shop_img_fenchen");
			break;
		case 奖励类型.体力:
			sp = CustomResources.GetSpriteByName ("UI/warmap_img_power");
			break;
		case 奖励类型.随机传说卡牌:
			sp = CustomResources.GetSpriteByName ("UI/ck");
			break;
		case 奖励类型.随机史诗卡牌:
			sp = CustomResources.GetSpriteByName ("UI/zk");
			break;
		case 奖励类型.随机稀有卡牌:
			sp = CustomResources.GetSpriteByName ("UI/lk");
			break;
		case 奖励类型.钻石:
			sp = CustomResources.GetSpriteByName ("UI/shop_img_diamond");
			break;
		case 奖励类型.活跃度:
			sp = CustomResources.GetSpriteByName ("UI/img_active");
			break;
        case 奖励类型.随机相同史诗碎片:
            sp = CustomResources.GetSpriteByName("UI/zk");
            break;
        case 奖励类型.随机相同传说碎片:
            sp = CustomResources.GetSpriteByName("UI/ck");
            break;
        case 奖励类型.固定万能史诗碎片:
            sp = CustomResources.GetSpriteByName("UI/zk");
            break;
        case 奖励类型.固定万能传说碎片:
            sp = CustomResources.GetSpriteByName("UI/ck");
            break;
		default:
			sp = CustomResources.GetSpriteByName ("UI/img_gold");
			break;
		}
		return sp;
	}

	public static string getCardNameWithColor(int cardID)
	{
        string result = string.Empty;
        var mod = DBtools.GetCardMod(cardID);
		var cardInfo = GetCardInfo(mod);

		// 普通 gives the plain localized name and the other three rarities wrap it in a color tag;
		// any other rarity returns an empty string.
		switch(cardInfo.dCardInfo.稀有度)
		{
		case 卡牌稀有度.普通:
			result = LanguageTool.GetTextByKey("Name" + cardID);
			break;
		case 卡牌稀有度.稀有:
			result = 添加颜色("12B5E8FF",LanguageTool.GetTextByKey("Name" + cardID));
			break;
		case 卡牌稀有度.史诗:
			result = 添加颜色("A64BDFFF",LanguageTool.GetTextByKey("Name" + cardID));
			break;
		case 卡牌稀有度.传说:
			result = 添加颜色("F98B00FF",LanguageTool.GetTextByKey("Name" + cardID));
			break;
		}
		return result;
	}


	/// <summary>
	/// Local position and scale are reset after parenting, so the copy sits at the parent's origin
	/// at scale one whatever its world transform was.
	/// </summary>
	public static GameObject 生成对象(GameObject go,Transform parent)
	{
		GameObject temp = UnityEngine.Object.Instantiate (go);
		if (parent != null) {
			temp.transform.SetParent (parent);
		}
		temp.transform.localPosition = Vector3.zero;
		temp.transform.localScale = Vector3.one;
		return temp;
	}
	/// <summary>
	/// A sizeDelta of zero makes the rect exactly match its anchor rectangle, so with stretched
	/// anchors it fills the parent.
	/// </summary>
	public static GameObject 生成Rect对象(GameObject go,Transform parent)
	{
		GameObject temp = UnityEngine.Object.Instantiate (go);
		temp.transform.SetParent (parent);
		temp.transform.localScale = Vector3.one;
		RectTransform rect = temp.GetComponent<RectTransform> ();
		rect.anchoredPosition = Vector2.zero;
		rect.sizeDelta = Vector2.zero;
		return temp;
	}
	/// <summary>
	/// Sums the first 已领取奖品阶段 entries of the TaskTimes JSON array. For example, ["5","10","20"]
	/// with 2 claimed stages gives 15. Each entry must parse as an int.
	/// </summary>
	public static int 计算当前进度(T_taskBean Config,TaskSave taskSave)
	{
		int value = 0;
		for (int i = 0; i < taskSave.已领取奖品阶段; i++)
		{
			JSONNode node = JSON.Parse (Config.TaskTimes);
			JSONArray TaskNodes = node.AsArray;

			value+= int.Parse((string)TaskNodes [i]);
		}
		return value;
	}
	/// <summary>
	/// Returns false only on the first entry's UTC day, from the first entry's hour through the
	/// last entry's hour + 1. With hours 12 and 14 the board is hidden from 12:00 to 15:59 UTC.
	/// </summary>
	public static bool 计算是否可显示周赛排行榜()
	{
		DateTime now = DateTime.UtcNow;
		if(now.DayOfWeek != GameDatas.clientGameData.周赛开放时间设定.开放时间[0].开放日)
		{
			return true;
		}
		if(now.Hour < GameDatas.clientGameData.周赛开放时间设定.开放时间[0].开放UTC小时 || now.Hour > GameDatas.clientGameData.周赛开放时间设定.开放时间[GameDatas.clientGameData.周赛开放时间设定.开放时间.Length - 1].开放UTC小时 + 1)
		{
			return true;
		}
		return false;
	}
	public static Sprite 获取种族图标(种族枚举 种族)//白昼
	{
		// none and 无 share a generic icon; other races append their int value, so value 3 loads
		// "UI/Common/btn_race_img3_L".
		if (种族 == 种族枚举.none || 种族 == 种族枚举.无) {
			return CustomResources.GetSpriteByName ("UI/Common/btn_race_img_L");
		}
		return CustomResources.GetSpriteByName (new种族图标前缀 + (int)种族 + "_L");
	}

	/// <summary>
	/// Removes ASCII letters only, so "US$4.99" becomes "$4.99".
	/// </summary>
	public static string 计算GP货币(string price)
	{
		//正则
		return Regex.Replace(price, "[a-zA-Z]", string.Empty);
	}

	#endregion

}
/// <summary>
/// Orders by cost ascending, then rarity, race and ID descending. A null card sorts before a
/// non-null one.
/// </summary>
public class CardSortFunc : IComparer<CardInfo>
{
	public int Compare(CardInfo x,CardInfo y)
	{
		if (x == null && y == null)
		{
			return 1;
		}
		if (x == null)
		{
			return -1;
		}
		if (y == null)
		{
			return 1;
		}

		if (x.dCardInfo.Cost > y.dCardInfo.Cost)//比较费用 低费在前
		{
			return 1;
		}
		else if (x.dCardInfo.Cost < y.dCardInfo.Cost)
		{
			return -1;
		}
		if (x.dCardInfo.稀有度 > y.dCardInfo.稀有度)
		{
			return -1;
		}
		else if (x.dCardInfo.稀有度 < y.dCardInfo.稀有度)
		{
			return 1;
		}
		if (x.dCardInfo.种族 > y.dCardInfo.种族)
		{
			return -1;
		}
		else if (x.dCardInfo.种族 < y.dCardInfo.种族)
		{
			return 1;
		}
		if (x.dCardInfo.ID > y.dCardInfo.ID)
		{
			return -1;
		}
		else if (x.dCardInfo.ID < y.dCardInfo.ID)
		{
			return 1;
		}
		return 0;
	}
}

/// <summary>
/// Orders by race ascending, rarity descending, cost ascending, then CardId descending.
/// </summary>
public class HeadSortFunc : IComparer<HeadData>
{
	public int Compare(HeadData x,HeadData y)
	{
		if (x == null && y == null)
		{
			return 1;
		}
		if (x == null)
		{
			return -1;
		}
		if (y == null)
		{
			return 1;
		}
		if (x.race > y.race)
		{
			return 1;
		}
		else if (x.race < y.race)
		{
			return -1;
		}
		if(x.rarity>y.rarity)
		{
			return -1;
		}
		else if(x.rarity < y.rarity)
		{
			return 1;
		}
		if(x.cost>y.cost)//比较费用 低费在前
		{
			return 1;
		}
		else if(x.cost < y.cost)
		{
			return -1;
		}
		if(x.headCfg.CardId > y.headCfg.CardId)
		{
			return -1;
		}
		else if(x.headCfg.CardId < y.headCfg.CardId)
		{
			return 1;
		}
		return 0;
	}
}
/// <summary>
/// Orders tasks by Index ascending.
/// </summary>
public class AchievementFunc : IComparer<T_taskBean>
{
	public int Compare(T_taskBean x,T_taskBean y)
	{
		if (x == null && y == null)
		{
			return 1;
		}
		if (x == null)
		{
			return -1;
		}
		if (y == null)
		{
			return 1;
		}
		if(x.Index > y.Index)
		{
			return 1;
		}
		else if(x.Index < y.Index)
		{
			return -1;
		}
		return 0;
	}
}
/// <summary>
/// Newest 发布时间 first.
/// </summary>
public class NoticeFunc : IComparer<Notice>
{
	public int Compare(Notice x,Notice y)
	{
		if (x == null && y == null)
		{
			return 1;
		}
		if (x == null)
		{
			return -1;
		}
		if (y == null)
		{
			return 1;
		}
		if(x.发布时间 > y.发布时间)
		{
			return -1;
		}
		else if(x.发布时间 < y.发布时间)
		{
			return 1;
		}
		return 0;
	}
}
public class Balloon:MonoBehaviour
{
    public Animation BoomAnim;
    private Animation _ballBoomAnim;
    //自动销毁
    private bool isLink = false;//已请求 气球
    public TweenPosition tweenPos1;
    public TweenPosition tweenPos2;
    public Text powerText1;
    public Text powerText2;
    public Image pic;
    private int value;

    public UGUISpriteAnimation anim;
    /// <summary>
    /// The click animation object is destroyed one second after it starts playing.
    /// </summary>
    public void OnClick()
    {
        if (isLink == true) {
            return;
        }
        isLink = true;
        //点击 领取体力
        Network.Instance.GSLink.SendMsg(MsgType.C2S_领取活力气球,1);
        anim.Play();
        Destroy(anim.gameObject,1.0f);
    }
    public void 播放获得体力(int firstPower,int secondPower = 0)
    {
        WarMap.Instance.刷新金币();
        // The second amount is kept in a field and shown by the coroutine after its second wait.
        value = secondPower;
        StartCoroutine(播放加成体力(firstPower, secondPower));
    }

    /// <summary>
    /// After 0.5 s the first gain rises. With no second gain, the balloon destroys itself when that
    /// tween ends; otherwise the second gain rises 1 s later, and its tween end triggers the
    /// destroy.
    /// </summary>
    IEnumerator 播放加成体力(int firstPower,int secondPower)
    {
        yield return new WaitForSeconds(0.5f);
        tweenPos1.gameObject.SetActive(true);
        tweenPos1.enabled = true;
        tweenPos1.PlayForward();
        powerText1.text = "+"+firstPower;
        if (secondPower <= 0)
        {
            EventDelegate.Add(tweenPos1.onFinished, Destroy);
            yield return new WaitForSeconds(1.0f);
            yield break;
        }
        yield return new WaitForSeconds(1.0f);
        powerText2.text = "+"+value;
        tweenPos2.gameObject.SetActive(true);
        tweenPos2.enabled = true;
        tweenPos2.PlayForward();
        EventDelegate.Add(tweenPos2.onFinished, Destroy);
    }

    /// <summary>
    /// Refreshes the gold display again before removing the balloon, so the shown totals include
    /// the reward.
    /// </summary>
    public void Destroy()
    {
        WarMap.Instance.刷新金币();
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
