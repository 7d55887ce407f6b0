/*
 * Handles server pushes for the lobby: announcements, marquee lines, new-mail flags and the end of
 * the novice buff, each through a handler registered in Start. Marquee text waits in a queue whose
 * head is shown by a sliding tween and removed by a timed coroutine, which then starts the next
 * line. Announcements are merged into a cache, sorted and bound to at most ten pooled list items.
 * Claiming one stores the notice and its item and sends its ID, and the result handler credits the
 * reward. The unread badge is recomputed after each refresh and claim result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FistNet;
using ProtoBuf;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BroadcastSys : MonoBehaviour
{
    //单例
    private static BroadcastSys _Instance;

    /// <summary>
    /// Awake stores the scene component here, so reads made after Awake return that object.
    /// </summary>
    public static BroadcastSys Instance
    {
        [System.Diagnostics.DebuggerStepThrough]
        get
        {
            if (_Instance == null)
            {
                _Instance = new BroadcastSys();
            }
            return _Instance;
        }
    }

    //走马灯队列
    private List<string> 走马灯队列 = new List<string>();
    //走马灯播放次数（当前）
    private int 播放次数 = 1;
    /// <summary>
    /// Its from and to x are set for every marquee line in 播放走马灯.
    /// </summary>
    public TweenPosition BroadTweenPos;
    //走马灯内容文本
    [SerializeField]
    private Text 走马灯内容;
    //走马灯
    public GameObject broadObj;
    //允许播放
    private bool isPlay = false;
    //公告UI组件
    public GameObject PrefabNoticeItem;
    /// <summary>
    /// Parent under which pooled notice items are created.
    /// </summary>
    public Transform content;
    public GameObject 公告Obj;
    public GameObject 公告详细;
    public Text 公告标题栏;
    /// <summary>
    /// Resized to the message text height plus 200 by 变化公告Rect高度.
    /// </summary>
    public RectTransform 公告ContentRect;
    public RectTransform 公告信息Rect;
    public Text 公告标题;
    public Text 公告信息;
    public Text 公告按钮文本;
    public Image 公告奖励Icon;
    public Text 奖励数量;
    //储存公告item缓存
    private List<NoticeItem> 公告Item缓存 = new List<NoticeItem>();
    //存储公告数据
    private List<Notice> 公告缓存 = new List<Notice>();
    //当前公告数据
    private Notice 当前公告;
    //缓存当前公告选中item
    private NoticeItem 当前item;
    //已发送领取请求的公告及其item
    private Notice 领取中公告;
    /// <summary>
    /// Kept apart from 当前公告 and 当前item so the result handler credits and updates the notice that
    /// was sent, even if another notice is opened while waiting.
    /// </summary>
    private NoticeItem 领取中item;
    public TweenScale NoticeTipScale;
    public TweenScale EmailTipScale;
    public GameObject MessBoxObj;
    public Text MessBox文本;
    private UINewPlayerBuffForm _UINewPlayerBuffForm;

    void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// Each handler receives the message body as a stream and deserializes it with protobuf.
    /// </summary>
    void Start()
    {
        Network.注册消息(MsgType.S2C_公告更新, 消息处理_公告更新);
        Network.注册消息(MsgType.S2C_查看公告结果, 消息处理_公告查看结果);
        Network.注册消息(MsgType.S2C_推送走马灯信息, 消息处理_跑马灯更新);
        Network.注册消息(MsgType.G2C_新手玩家结束, 消息处理_新手BUFF结束);
        Network.注册消息(MsgType.S2C_新邮件提醒, 消息处理_新邮件提醒);
        公告标题栏.text = LanguageTool.GetTextByKey("公告信息");
    }

    /// <summary>
    /// Turns a pushed marquee message into localized text, appends it to the queue and asks to
    /// play. Types that need no parameters use the template key alone, while ranking and streak
    /// types pass 参数 to the template.
    /// </summary>
    public void 消息处理_跑马灯更新(MemoryStream ms)
    {
        LampMsg lampMsg = Serializer.Deserialize<LampMsg>(ms);

        switch (lampMsg.类型)
        {
            case 走马灯模板枚举.PVP已开启:
            case 走马灯模板枚举.金库已开启:
            case 走马灯模板枚举.联赛已开启:
            case 走马灯模板枚举.流星拳赛开启:
            case 走马灯模板枚举.娱乐赛已开启:
            case 走马灯模板枚举.跑马灯金库即将开启:
            case 走马灯模板枚举.跑马灯周赛即将开启:
            case 走马灯模板枚举.跑马灯娱乐赛即将开启:
            case 走马灯模板枚举.跑马灯积分赛即将开启:
                {
                    走马灯队列.Add(LanguageTool.GetTextByKey(lampMsg.类型.ToString()));
                }
                break;
            case 走马灯模板枚举.跑马灯星海连胜:
            case 走马灯模板枚举.跑马灯金库连胜:
            case 走马灯模板枚举.跑马灯周赛连胜:
            case 走马灯模板枚举.跑马灯娱乐赛连胜:
            case 走马灯模板枚举.跑马灯积分赛连胜:
            case 走马灯模板枚举.跑马灯段位积分:
            case 走马灯模板枚举.跑马灯积分排行榜:
            case 走马灯模板枚举.跑马灯周赛排行榜:
            case 走马灯模板枚举.跑马灯金库排行榜:
                {
                    走马灯队列.Add(LanguageTool.GetTextByKey(lampMsg.类型.ToString(), lampMsg.参数));
                }
                break;
            case 走马灯模板枚举.跑马灯抽卡:
                {
                    var cardShop = SrcFactory.t_cardshopContainer.GetBean(Convert.ToInt32(lampMsg.参数[1]));
                    var name = LanguageTool.GetTextByKey(cardShop.Name);

                    // 参数[2] is turned into a colored card name, which fills the template together
                    // with 参数[0].
                    var cardName = UITool.getCardNameWithColor(Convert.ToInt32(lampMsg.参数[2]));
                    走马灯队列.Add(LanguageTool.GetTextByKey(lampMsg.类型.ToString(), lampMsg.参数[0], cardName));
                    break;
                }
            case 走马灯模板枚举.临时公告:
                {
                    // 参数[0] goes through parseLanguage before being formatted into the 临时公告
                    // template.
                    var content = LanguageTool.parseLanguage(lampMsg.参数[0]);
                    走马灯队列.Add(string.Format(LanguageTool.GetTextByKey(走马灯模板枚举.临时公告.ToString()), content));
                    break;
                }
            default:
                // Unlisted types with no parameters add nothing; 播放走马灯 then returns at once if the
                // queue is empty.
                if (lampMsg.参数 != null)
                {
                    走马灯队列.Add(string.Format(LanguageTool.GetTextByKey(lampMsg.类型.ToString()), lampMsg.参数));
                }
                break;
        }
        // Uses the default first = true, so a line already on screen is not interrupted and the
        // new one waits its turn.
        播放走马灯();
    }

    /// <summary>
    /// Waits 播放次数 × 15 seconds (15 s while it is 1), then drops the shown head and either plays the
    /// next line or hides the marquee.
    /// </summary>
    private IEnumerator 关闭走马灯()
    {
        //每条走马灯的播放时间（每条15秒）
        yield return new WaitForSeconds(播放次数 * 15);
        if (走马灯队列 == null || 走马灯队列.Count < 1)
        {
            BroadTweenPos.enabled = false;
            broadObj.SetActive(false);
            yield break;
        }
        走马灯队列.RemoveAt(0);
        if (走马灯队列.Count > 0)
        {
            // first is false because broadObj is still active and the active check would otherwise
            // block the next line.
            播放走马灯(false);
        }
        else
        {
            BroadTweenPos.enabled = false;
            broadObj.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the mail badge before opening the mail view.
    /// </summary>
    public void 打开邮件()
    {
        显示邮件感叹号(false);
        UIEmail.Instance.ShowEmail();
    }

    private void 消息处理_新邮件提醒(MemoryStream ms)
    {
        // The body is a single bool saying whether unread mail exists.
        bool 有新邮件 = Serializer.Deserialize<bool>(ms);
        显示邮件感叹号(有新邮件);
    }

    private void 显示邮件感叹号(bool b)
    {
        // The badge's scale tween runs only while the badge is visible.
        EmailTipScale.enabled = b;
        EmailTipScale.gameObject.SetActive(b);
    }

    //播放公告
    public void 播放走马灯(bool first = true)
    {
        // Always shows the queue head; the head is removed only by 关闭走马灯 once its time is up.
        if (走马灯队列 == null || 走马灯队列.Count < 1)
        {
            return;
        }
        if (first)
        {
            // A line is already scrolling; its coroutine will move on to the queued one.
            if (broadObj.activeInHierarchy)
            {
                return;
            }
        }

        走马灯内容.text = 走马灯队列[0];
        BroadTweenPos.@from.x = 1000;
        // The text ends fully past the left edge: with a width of 600 it slides from x 1000 to x
        // −1600.
        BroadTweenPos.to.x = -1000 - 走马灯内容.rectTransform.sizeDelta.x;
        broadObj.SetActive(true);
        BroadTweenPos.enabled = true;
        // Restarts the tween from x 1000 for every line.
        BroadTweenPos.ResetToBeginning();
        isPlay = true;

        StartCoroutine(关闭走马灯());
    }

    //打开公告界面
    public void 打开公告()
    {
        公告Obj.SetActive(true);
    }

    //刷新所有公告
    public void 刷新所有公告()
    {
        //初始化或增加缓存UI
        if (公告Item缓存.Count < 公告缓存.Count)
        {
            // Grows the pool to the smaller of the notice count and 10. With 13 notices and 4
            // items, 6 items are created.
            int difCount = (公告缓存.Count <= 10 ? 公告缓存.Count : 10) - 公告Item缓存.Count;
            for (int i = 0; i < difCount; i++)
            {
                GameObject itemObj = GameObject.Instantiate(PrefabNoticeItem);
                公告Item缓存.Add(itemObj.GetComponent<NoticeItem>());
                itemObj.transform.SetParent(content);
                // Resets the scale that SetParent may have changed.
                itemObj.transform.localScale = Vector2.one;
            }
        }

        // Sorted before binding, so on-screen order follows NoticeFunc.
        公告缓存.Sort(new NoticeFunc());

        //刷新公告
        for (int i = 0; i < (公告Item缓存.Count < 10 ? 公告Item缓存.Count : 10); i++)
        {
            if (公告缓存.Count >= i)
            {
                公告Item缓存[i].Refresh(公告缓存[i]);
            }
            else
            {
                公告Item缓存[i].gameObject.SetActive(false);
            }
        }
        // The unread badge is recomputed after every refresh.
        计算红点();
    }

    //显示公告信息
    public void 显示公告信息(Notice notice, NoticeItem noticeItem)
    {
        // Remembered for 领取公告奖励.
        当前公告 = notice;
        当前item = noticeItem;

        // Picks the title and body for the client language; if either is null, it returns before
        // the reward info or the detail panel are touched. Other languages leave the previous text
        // in place.
        switch (ClientSetting.Language)
        {
            case LanguageEnum.Language_CN:
                {
                    if (notice.中文标题 == null || notice.中文内容 == null)
                        return;
                    公告标题.text = notice.中文标题;
                    公告信息.text = UITool.添加换行符(notice.中文内容);
                }
                break;
            case LanguageEnum.Language_EN:
                {
                    if (notice.英文标题 == null || notice.英文内容 == null)
                        return;
                    公告标题.text = notice.英文标题;
                    公告信息.text = UITool.添加换行符(notice.英文内容);
                }
                break;
            case LanguageEnum.Language_DE:
                {
                    if (notice.德文标题 == null || notice.德文内容 == null)
                        return;
                    公告标题.text = notice.德文标题;
                    公告信息.text = UITool.添加换行符(notice.德文内容);
                }
                break;
            case LanguageEnum.Language_FR:
                {
                    if (notice.法文内容 == null || notice.法文标题 == null)
                        return;
                    公告标题.text = notice.法文标题;
                    公告信息.text = UITool.添加换行符(notice.法文内容);
                }
                break;
            case LanguageEnum.Language_RU:
                {
                    if (notice.俄文标题 == null || notice.俄文内容 == null)
                        return;
                    公告标题.text = notice.俄文标题;
                    公告信息.text = UITool.添加换行符(notice.俄文内容);
                }
                break;
        }

        //显示奖励信息
        switch (notice.奖品类型)
        {
            // Prize types not listed keep the previous icon.
            case 公告奖品类型.金币:
                公告奖励Icon.sprite = CustomResources.GetSpriteByName("UI/img_gold");
                break;
            case 公告奖品类型.粉尘:
                公告奖励Icon.sprite = CustomResources.GetSpriteByName("UI/shop_img_fenchen");
                break;
            case 公告奖品类型.体力:
                公告奖励Icon.sprite = CustomResources.GetSpriteByName("UI/warmap_img_power");
                break;
            case 公告奖品类型.卡牌:
                公告奖励Icon.sprite = CustomResources.GetSpriteByName("UI/zk");
                break;
        }
        // The button reads 领取 only for an unexpired, unviewed notice with a prize; otherwise 确定.
        if (notice.奖品数量 > 0 && !Player.玩家数据.已查看公告.Contains(notice.ID) && !notice.已失效)
            公告按钮文本.text = LanguageTool.GetTextByKey("领取");
        else
            公告按钮文本.text = LanguageTool.GetTextByKey("确定");
        奖励数量.text = "X" + notice.奖品数量;
        公告详细.SetActive(true);
        // Content height is adjusted after the detail panel is shown.
        StartCoroutine(变化公告Rect高度());
    }

    private IEnumerator 变化公告Rect高度()
    {
        // The height is read 0.2 s after the text is assigned rather than at once; content height
        // becomes text height + 200.
        yield return new WaitForSeconds(.2f);
        公告ContentRect.sizeDelta = new Vector2(公告ContentRect.sizeDelta.x, 公告信息Rect.sizeDelta.y + 200);
    }

    //领取公告奖励
    public void 领取公告奖励()
    {
        // A request is sent only for a notice that is neither expired nor already viewed; in every
        // case the detail panel closes.
        if (!(当前公告.已失效 || Player.玩家数据.已查看公告.Contains(当前公告.ID)))
        {
            领取中公告 = 当前公告;
            领取中item = 当前item;
            Network.Instance.GSLink.SendMsg(MsgType.C2S_查看公告, 当前公告.ID);
        }
        公告详细.SetActive(false);
    }

    //公告数据更新
    public void 消息处理_公告更新(MemoryStream ms)
    {
        //公告添加或更新
        List<Notice> temp = Serializer.Deserialize<List<Notice>>(ms);
        // Known IDs are replaced even if now expired; new IDs are added only when not expired. An
        // expired update for an unknown ID is ignored.
        foreach (var notice in temp)
        {
            var n = 公告缓存.FindIndex(s => s.ID == notice.ID);
            if (n >= 0)
                公告缓存[n] = notice;
            else if (!notice.已失效)
                公告缓存.Add(notice);
        }
        刷新所有公告();
    }

    //处理公告查看结果
    public void 消息处理_公告查看结果(MemoryStream ms)
    {
        // The body is a single 公告查看结果 value.
        var temp = Serializer.Deserialize<公告查看结果>(ms);

        switch (temp)
        {
            case 公告查看结果.已查看过该公告:
                break;
            case 公告查看结果.成功:
                {
                    // Credits the reward locally from the stored pending notice by prize type; for
                    // cards, 奖品数量 is passed to 获得卡牌.
                    switch (领取中公告.奖品类型)
                    {
                        case 公告奖品类型.体力:
                            Player.玩家数据.活力 += 领取中公告.奖品数量;
                            break;
                        case 公告奖品类型.粉尘:
                            Player.玩家数据.粉尘 += 领取中公告.奖品数量;
                            break;
                        case 公告奖品类型.金币:
                            Player.玩家数据.金钱 += 领取中公告.奖品数量;
                            break;
                        case 公告奖品类型.卡牌:
                            Player.获得卡牌(领取中公告.奖品数量);
                            break;
                    }
                    Player.刷新信息();
                    // Recording the ID marks the notice viewed for the button text, the claim
                    // check and the badge count.
                    Player.玩家数据.已查看公告.Add(领取中公告.ID);
                    领取中item.更新状态();
                }

                break;
            case 公告查看结果.无该公告ID:
                MessageBox.ShowMessage("提示", "该公告已被删除");
                break;
            case 公告查看结果.该公告已失效:
                MessageBox.ShowMessage("提示", "该公告已失效");
                break;
            default:
                break;
        }
        // The badge is recomputed for every result, including failures.
        计算红点();
    }

    /// <summary>
    /// 检测当前公告中是否有未阅读的
    /// </summary>
    public void 计算红点()
    {
        // Counts cached notices that are neither expired nor viewed; any such notice shows the
        // badge.
        int 未读数 = 0;
        foreach (var item in 公告缓存)
        {
            if (!item.已失效 && !Player.玩家数据.已查看公告.Contains(item.ID))
                未读数++;
        }
        显示公告叹号(未读数 > 0);
    }

    public void 显示公告叹号(bool b)
    {
        // The scale tween runs only while the badge is visible.
        NoticeTipScale.enabled = b;
        NoticeTipScale.gameObject.SetActive(b);
    }


    public void OpenGoBuff()
    {
        // The form is instantiated under the main canvas only once; later calls reuse the
        // singleton.
        if (_UINewPlayerBuffForm == null)
        {
            UITool.生成对象(CustomResources.GetPrefabByName("UI/UINewPlayerBuffForm"), GameMain.Instance.GameMainCanvasObj.transform);
            _UINewPlayerBuffForm = UnitySingleton<UINewPlayerBuffForm>.Instance;
        }
        UnitySingleton<UINewPlayerBuffForm>.Instance.OpenGoBuff();
    }

    void showTipBox()
    {
        MessBoxObj.SetActive(true);
        MessBox文本.text = LanguageTool.GetTextByKey("新老玩家转化提示");
    }
    //消息处理_新手BUFF结束
    public void 消息处理_新手BUFF结束(MemoryStream ms)
    {
        // The body is the account's novice flag. When it is false, rank rewards are reinitialized,
        // a conversion tip is shown and the player image is refreshed.
        bool 是新手账号 = Serializer.Deserialize<bool>(ms);
        if (是新手账号)
        {
            Player.玩家数据.新手账号 = 是新手账号;
        }
        else
        {
            Player.玩家数据.新手账号 = 是新手账号;
            weekTour.me.初始化排名奖励();
            showTipBox();
            GameMain.Instance.UpdatePlayerImage();
        }
    }
}
