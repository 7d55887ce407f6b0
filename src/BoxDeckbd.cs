/*
 * Runs the limited-mode box screen: it opens a box over RPC, shows the cards drawn, lets the
 * player drag cards between the new-card row and a deck grouped by race, and saves the result over
 * RPC. All edits happen on two working lists copied from Player.玩家数据 in 整体刷新. DropToDeck and
 * DropToNew move IDs between those lists, then 刷新卡组 and 刷新魔盒区 rebuild the views. Update polls the
 * pointer each frame to drive a drag state machine held in dtype, which either moves a floating
 * card or scrolls the deck strip with inertia. 动画中 blocks new drags while box animations run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using FistNet;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

public class BoxDeckbd : MonoBehaviour
{
    public BoxTour 流星拳赛界面;
    public Text 剩余包数;
    public HorizontalLayoutGroup 新牌区;

    public Button 开启按钮, 确定换卡按钮, 返回按钮, 自动放入按钮;

    public GameObject 下包预测;
    public Image 下包种族;
    public Animator 魔盒动画;
    public Image[] 种族图标;
    public Text[] 种族数量;
    public Text 种族惩罚;
    public Text 卡组数量;
    public Text 平均费用;
    public Toggle 折叠显示;
    public HorizontalLayoutGroup 卡组区;
    public GameObject 卡牌物体预制件, 种族框体;
    /// <summary>
    /// One row per race except none and 无, built in Awake and kept hidden until 刷新卡组 finds cards of
    /// that race.
    /// </summary>
    Dictionary<种族枚举, BoxRaceDeckList> RaceDeckDic = new Dictionary<种族枚举, BoxRaceDeckList>();

    Vector2 lastpos;
    float 惯性;
    /// <summary>
    /// Holds the last in-bounds scroll deltas, capped at five; Update averages them into 惯性 once
    /// the drag ends.
    /// </summary>
    List<float> 滚动惯性 = new List<float>();
    RectTransform 卡组RECT;
    RectTransform ViewRect;
    Sprite 下包种族精灵;
    public TweenScale 种族预测变化;
    public List<BoxDeckCardCtl> 新牌列表 = new List<BoxDeckCardCtl>();
    /// <summary>
    /// Working copy of card IDs kept out of the deck and shown in the new-card row; this list is
    /// what gets sent when saving.
    /// </summary>
    List<int> 临时弃牌区 = new List<int>();
    List<int> 临时卡组区 = new List<int>();
    public GameObject 卡组高亮区;

    /// <summary>
    /// Buttons and drag handlers are wired once here; race rows are created hidden and reused by
    /// every later 刷新卡组.
    /// </summary>
    private void Awake()
    {
        开启按钮.onClick.AddListener(开启Click);
        确定换卡按钮.onClick.AddListener(确定Click);
        自动放入按钮.onClick.AddListener(自动放入Click);
        返回按钮.onClick.AddListener(Back);
        折叠显示.onValueChanged.AddListener(折叠显示切换);
        卡组RECT = 卡组区.transform as RectTransform;
        ViewRect = 卡组RECT.parent as RectTransform;
        for (int i = 0; i < 种族图标.Length; i++)
        {
            // The icon at index i gets the sprite for race value i, which 刷新卡组 relies on when it
            // tests Races.ContainsKey(i).
            种族图标[i].sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (i) + "_n");
        }
        foreach (var item in 新牌列表)
        {
            item.gameObject.SetActive(false);
            item.OnBeginDarg += 新卡BeginDarg;
            item.OnEndDarg += 新卡EndDarg;
        }
        拖动假卡牌.gameObject.SetActive(false);
        foreach (种族枚举 item in Enum.GetValues(typeof(种族枚举)))
        {
            if(item == 种族枚举.none||item == 种族枚举.无)
            {
                continue;
            }
            GameObject go = Instantiate(种族框体, 卡组RECT);
            BoxRaceDeckList ctl = go.GetComponent<BoxRaceDeckList>();
            ctl.RaceIcon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (int)item + "_n");
            RaceDeckDic.Add(item, ctl);
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Folding overlaps cards by using a spacing of -140; the zero-length scroll afterwards
    /// re-clamps the strip to the changed width.
    /// </summary>
    void 折叠显示切换(bool arg0)
    {
        foreach (var item in RaceDeckDic.Values)
        {
            item.layout.spacing = 折叠显示.isOn ? -140 : 0;
        }
        卡组滚动条move(0);
    }

    private void Update()
    {
        // Release detection: when the button is no longer held, or a mobile device has no touches,
        // any drag still in progress is ended. The handlers get null because they read the stored
        // drag fields instead.
        if (!Input.GetMouseButton(0) || (Application.isMobilePlatform && Input.touchCount == 0))
        {
            if (拖动新卡 != null)
            {
                新卡EndDarg(null);
            }
            if (拖动卡组中卡牌 != null)
            {
                套牌卡EndDarg(null);
            }
        }
        switch (dtype)
        {
            case DargType.新卡拖动:
                拖动假卡牌.transform.position = Input.mousePosition;
                break;
            case DargType.卡组替换:
                拖动假卡牌.transform.position = Input.mousePosition;
                break;
            // A pressed deck card waits here until the pointer moves far enough to pick a gesture.
            // The upward test comes first: moving (10, 50) with new cards pending turns into a
            // replace drag. Moving (-45, 10) turns into a scroll of -45. If there are no new
            // cards, a large upward move can still fall through to the horizontal test.
            case DargType.卡组刚拖动:
                var p卡组刚拖动 = (Vector2)Input.mousePosition;
                var s = p卡组刚拖动 - stpos;
                if (s.y > 40 && Player.玩家数据.限制赛新卡牌.Count > 0)
                {
                    dtype = DargType.卡组替换;
                    拖动假卡牌.transform.position = Input.mousePosition;
                    新卡区高亮.SetActive(true);
                    拖动卡组中卡牌.card.gameObject.SetActive(false);
                    拖动假卡牌.gameObject.SetActive(true);
                }
                else if (Math.Abs(s.x) > 40)
                {
                    dtype = DargType.卡组滚动条;
                    卡组滚动条move(s.x);
                    lastpos = p卡组刚拖动;
                }
                break;
            case DargType.卡组滚动条:
                Vector2 p卡组滚动条 = (Vector2)Input.mousePosition;
                卡组滚动条move(p卡组滚动条.x - lastpos.x);
                lastpos = p卡组滚动条;
                break;
            case DargType.无:
                // After a scroll ends, the stored deltas are averaged once and then decay by 0.7
                // each frame. For example, deltas 10, 20 and 30 give 20; the strip then moves 14,
                // then 9.8, and so on until the value drops under 0.01.
                if (滚动惯性.Count != 0)
                {
                    惯性 = 0;
                    for (int i = 0; i < 滚动惯性.Count; i++)
                    {
                        惯性 += 滚动惯性[i];
                    }
                    惯性 /= 滚动惯性.Count;
                    滚动惯性.Clear();
                }
                if (惯性 != 0)
                {
                    惯性 *= 0.7f;
                    卡组滚动条move(惯性);
                    if (Mathf.Abs(惯性) < 0.01f)
                    {
                        惯性 = 0;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves the deck strip by x, then clamps it. l and r measure how far each end of the strip has
    /// moved inside the viewport. When both are out of bounds, the strip is narrower than the view
    /// and is reset to zero. Otherwise the overshoot is added back. Only unclamped moves are
    /// recorded, so clamping also stops inertia at the edges.
    /// </summary>
    void 卡组滚动条move(float x)
    {
        卡组RECT.anchoredPosition += Vector2.right * x;
        float l = ViewRect.anchoredPosition.x - (卡组RECT.anchoredPosition.x - 卡组RECT.rect.width / 2 + ViewRect.rect.width / 2);
        float r = ViewRect.anchoredPosition.x - (卡组RECT.anchoredPosition.x + 卡组RECT.rect.width / 2 - ViewRect.rect.width / 2);
        if (l < 0 && r > 0)
        {
            卡组RECT.anchoredPosition = Vector2.zero;
            滚动惯性.Clear();
        }
        else if (l < 0)
        {
            卡组RECT.anchoredPosition += Vector2.right * l;
            滚动惯性.Clear();
        }
        else if (r > 0)
        {
            卡组RECT.anchoredPosition += Vector2.right * r;
            滚动惯性.Clear();
        }
        else
        {
            滚动惯性.Add(x);
            if (滚动惯性.Count > 5)
            {
                滚动惯性.RemoveAt(0);
            }
        }
    }





    public void Open()
    {
        gameObject.SetActive(true);
        整体刷新();
    }

    /// <summary>
    /// Reloads the working lists from player data, so any unsaved drags are discarded.
    /// </summary>
    private void 整体刷新()
    {
        临时弃牌区 = new List<int>(Player.玩家数据.限制赛新卡牌);
        临时卡组区 = new List<int>(Player.玩家数据.限制赛套牌);
        刷新卡组();
        刷新魔盒区();
        确定换卡按钮.interactable = Player.玩家数据.限制赛新卡牌.Count > 0;
    }

    /// <summary>
    /// A negative predicted race means no prediction and gives a null sprite, which hides the icon.
    /// The animation only runs when the sprite reference changes.
    /// </summary>
    private void 刷新魔盒区()
    {
        Sprite sp = null;
        if (Player.玩家数据.限制赛下包种族 >= 0)
        {
            sp = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + (Player.玩家数据.限制赛下包种族) + "_L"); ;
        }
        if (sp != 下包种族精灵)
        {
            下包种族精灵 = sp;
            StartCoroutine(种族预测变化动画(sp));
        }
        确定换卡按钮.interactable = Player.玩家数据.限制赛新卡牌.Count > 0;
        // Three button states: no new cards with packs left shows Open; no new cards and no packs
        // shows Back; pending new cards shows Confirm.
        if (Player.玩家数据.限制赛新卡牌.Count == 0 && Player.玩家数据.限制赛可开包数 > 0)
        {
            魔盒动画.Play("nom");
            魔盒动画.SetBool("open", false);
            开启按钮.gameObject.SetActive(true);
            确定换卡按钮.gameObject.SetActive(false);
            返回按钮.gameObject.SetActive(false);
            自动放入按钮.gameObject.SetActive(false);
        }
        else if (Player.玩家数据.限制赛新卡牌.Count == 0 && Player.玩家数据.限制赛可开包数 == 0)
        {
            魔盒动画.Play("hide");
            魔盒动画.SetBool("open", true);
            返回按钮.gameObject.SetActive(true);
            确定换卡按钮.gameObject.SetActive(false);
            开启按钮.gameObject.SetActive(false);
            自动放入按钮.gameObject.SetActive(false);
        }
        else
        {
            魔盒动画.Play("hide");
            魔盒动画.SetBool("open", true);
            确定换卡按钮.gameObject.SetActive(true);
            自动放入按钮.gameObject.SetActive(false);
            开启按钮.gameObject.SetActive(false);
            返回按钮.gameObject.SetActive(false);
        }
        刷新新卡牌();
        剩余包数.text = string.Format("{0}/{1}", Player.玩家数据.限制赛可开包数, GameDatas.clientGameData.流星拳赛相关.可开包数);
    }

    /// <summary>
    /// The sprite is swapped 0.4 seconds into the scale tween, so the change happens mid-animation.
    /// </summary>
    IEnumerator 种族预测变化动画(Sprite sp)
    {
        种族预测变化.enabled = true;
        种族预测变化.ResetToBeginning();
        种族预测变化.PlayForward();
        yield return new WaitForSeconds(0.4f);
        下包种族.sprite = sp;
        下包种族.enabled = sp != null;
    }

    /// <summary>
    /// Card views are pooled: the list grows only when there are more IDs than views, and extra
    /// views are hidden rather than destroyed.
    /// </summary>
    private void 刷新新卡牌()
    {
        for (int i = 0; i < 临时弃牌区.Count; i++)
        {
            if (新牌列表.Count <= i)
            {
                GameObject go = Instantiate(卡牌物体预制件, 新牌区.transform);
                BoxDeckCardCtl ctl = go.GetComponent<BoxDeckCardCtl>();
                ctl.OnBeginDarg += 新卡BeginDarg;
                ctl.OnEndDarg += 新卡EndDarg;
                新牌列表.Add(ctl);
            }
            新牌列表[i].CardID = 临时弃牌区[i];
            新牌列表[i].card.Refresh(新牌列表[i].CardID);
            新牌列表[i].gameObject.SetActive(true);
        }
        for (int i = 临时弃牌区.Count; i < 新牌列表.Count; i++)
        {
            新牌列表[i].gameObject.SetActive(false);
        }
    }




    /// <summary>
    /// The argument is ignored; the stored 拖动新卡 is used instead. While 动画中 is set or no new cards
    /// remain, this returns and leaves the drag state untouched.
    /// </summary>
    private void 新卡EndDarg(BoxDeckCardCtl item)
    {
        if (拖动新卡 == null || 动画中 || Player.玩家数据.限制赛新卡牌.Count == 0)
        {
            return;
        }
        卡组高亮区.SetActive(false);
        dtype = DargType.无;
        拖动新卡.card.gameObject.SetActive(true);
        拖动新卡 = null;
        拖动假卡牌.gameObject.SetActive(false);
    }

    /// <summary>
    /// The real card is hidden and a floating copy follows the pointer in Update, while the deck
    /// area is highlighted as a drop target.
    /// </summary>
    private void 新卡BeginDarg(BoxDeckCardCtl item)
    {
        if (动画中 || Player.玩家数据.限制赛新卡牌.Count == 0)
        {
            return;
        }
        stpos = Input.mousePosition;
        dtype = DargType.新卡拖动;
        卡组高亮区.SetActive(true);
        拖动假卡牌.gameObject.SetActive(true);
        拖动假卡牌.Refresh(item.CardID);
        拖动假卡牌.transform.position = stpos;
        拖动新卡 = item;
        拖动新卡.card.gameObject.SetActive(false);
    }
    /// <summary>
    /// Acts only during a new-card drag. Remove takes out the first matching ID, so duplicate cards
    /// move one at a time. dtype is left as is here and reset by the end-drag handler.
    /// </summary>
    public void DropToDeck()
    {
        if (dtype != DargType.新卡拖动)
        {
            return;
        }
        临时弃牌区.Remove(拖动新卡.CardID);
        临时卡组区.Add(拖动新卡.CardID);
        刷新卡组();
        刷新魔盒区();
    }


    Vector2 stpos;
    DargType dtype;



    enum DargType
    {
        无,
        新卡拖动,
        卡组刚拖动,
        卡组替换,
        卡组滚动条
    }
    BoxDeckCardCtl 拖动新卡;
    public CardCommon 拖动假卡牌;

    public TweenScale 卡组数量文本缩放, 种族惩罚文本缩放;
    /// <summary>
    /// Groups the working deck by race and totals costs. Cards of race none or 无 get no row but
    /// still count toward cost and deck size.
    /// </summary>
    private void 刷新卡组()
    {
        if (临时卡组区 == null)
        {
            临时卡组区 = new List<int>();
        }
        Dictionary<int, List<dCard>> Races = new Dictionary<int, List<dCard>>();
        int 费用之和 = 0;
        for (int i = 0; i < 临时卡组区.Count; i++)
        {
            dCard tempc = DBtools.GetCardMod(临时卡组区[i]);
            if (tempc.种族 != 种族枚举.none && tempc.种族 != 种族枚举.无)
            {
                if (!Races.ContainsKey((int)tempc.种族))
                {
                    Races.Add((int)tempc.种族, new List<dCard>());
                }
                Races[(int)tempc.种族].Add(tempc);
            }
            费用之和 += tempc.Cost;
        }
        foreach (var item in RaceDeckDic)
        {
            item.Value.gameObject.SetActive(false);
        }
        foreach (var item in Races)
        {
            BoxRaceDeckList brdl = RaceDeckDic[(种族枚举)item.Key];
            if (item.Value.Count > 0)
            {
                brdl.gameObject.SetActive(true);
                // Sort key is rarity×100+cost, so rarity dominates: rarity 1 cost 3 (103) sorts
                // before rarity 2 cost 0 (200).
                item.Value.Sort((a, b) =>
                {
                    return ((int)a.稀有度) * 100 + a.Cost - ((int)b.稀有度) * 100 - b.Cost;
                });
            }
            for (int i = 0; i < item.Value.Count; i++)
            {
                int cid = item.Value[i].ID;
                // Each race row pools its card views the same way 刷新新卡牌 does, and hooks them to
                // the deck-card drag handlers.
                if (brdl.卡组中列表.Count <= i)
                {
                    GameObject go = Instantiate(卡牌物体预制件, brdl.transform);
                    BoxDeckCardCtl ctl = go.GetComponent<BoxDeckCardCtl>();
                    ctl.OnBeginDarg += 套牌卡BeginDarg;
                    ctl.OnEndDarg += 套牌卡EndDarg;
                    brdl.卡组中列表.Add(ctl);
                }
                brdl.卡组中列表[i].CardID = cid;
                brdl.卡组中列表[i].card.Refresh(cid);
                brdl.卡组中列表[i].gameObject.SetActive(true);
            }
            for (int i = item.Value.Count; i < brdl.卡组中列表.Count; i++)
            {
                brdl.卡组中列表[i].gameObject.SetActive(false);
            }
        }
        // Icon index i is treated as the race value, so a race's count shows only if an icon slot
        // exists for it.
        for (int i = 0; i < 种族图标.Length; i++)
        {
            种族图标[i].gameObject.SetActive(Races.ContainsKey(i));
            if (种族图标[i].gameObject.activeSelf)
            {
                种族数量[i].text = Races[i].Count + "";
            }
        }

        // The counter text is rewritten and its tween replayed only when the count differs from
        // the last refresh. The count is shown in red unless it is exactly 20.
        if (临时卡组区.Count != oldcount)
        {
            oldcount = 临时卡组区.Count;
            if (临时卡组区.Count != 20)
            {
                卡组数量.text = string.Format("<color=#ff4444>{0}</color>/20", 临时卡组区.Count);
            }
            else
            {
                卡组数量.text = string.Format("{0}/20", 临时卡组区.Count);
            }
            卡组数量文本缩放.gameObject.SetActive(true);
            卡组数量文本缩放.Play();
        }

        // Average cost to one decimal, for example 86 over 20 cards shows "4.3". A zero sum shows
        // "0", which also avoids dividing by zero on an empty deck.
        if (费用之和 != 0)
        {
            平均费用.text = ((float)费用之和 / (float)临时卡组区.Count).ToString("f1");
        }
        else
        {
            平均费用.text = "0";
        }
        // With more than two races, the penalty text is looked up by a key built from the count,
        // e.g. "3种族惩罚". The text is cleared otherwise, and the tween replays only when the race
        // count changes.
        if (Races.Count != oldraceCount)
        {
            oldraceCount = Races.Count;
            if (Races.Count > 2)
            {
                种族惩罚.text = LanguageTool.GetTextByKey(Races.Count + "种族惩罚");
            }
            else
            {
                种族惩罚.text = string.Empty;
            }
            种族惩罚文本缩放.gameObject.SetActive(true);
            种族惩罚文本缩放.Play();
        }
    }



    /// <summary>
    /// Ends a deck-card drag: the hidden card is shown again, the highlight is cleared and the
    /// state returns to 无.
    /// </summary>
    private void 套牌卡EndDarg(BoxDeckCardCtl obj)
    {
        if (拖动卡组中卡牌 == null || 动画中)
        {
            return;
        }
        新卡区高亮.SetActive(false);
        dtype = DargType.无;
        拖动卡组中卡牌.card.gameObject.SetActive(true);
        拖动卡组中卡牌 = null;
        拖动假卡牌.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pressing a deck card hides nothing yet; Update decides from the pointer movement whether
    /// this becomes a replace drag or a scroll.
    /// </summary>
    private void 套牌卡BeginDarg(BoxDeckCardCtl obj)
    {
        if (动画中)
        {
            return;
        }
        stpos = Input.mousePosition;
        dtype = DargType.卡组刚拖动;
        拖动假卡牌.Refresh(obj.CardID);
        拖动假卡牌.gameObject.SetActive(false);
        拖动卡组中卡牌 = obj;
    }
    /// <summary>
    /// Acts only once Update has promoted the press to a replace drag, and moves the first matching
    /// ID back to the new-card row.
    /// </summary>
    public void DropToNew()
    {
        if (dtype != DargType.卡组替换)
        {
            return;
        }
        临时弃牌区.Add(拖动卡组中卡牌.CardID);
        临时卡组区.Remove(拖动卡组中卡牌.CardID);
        刷新卡组();
        刷新魔盒区();
    }

    public void 确定Click()
    {
        // Saving requires exactly 20 cards in the working deck.
        if (临时卡组区.Count != 20)
        {
            MessageBox.ShowMessage("错误", "卡组必须保持20张");
            return;
        }
        List<int> xindeck = new List<int>(Player.玩家数据.限制赛新卡牌);
        bool 全替换过 = true;
        // Each kept-out ID is removed from a copy of the new cards, so duplicates are matched one
        // for one. If every kept-out card was a new card, the deck itself was not changed, and the
        // player is asked to confirm before all new cards are discarded.
        for (int i = 0; i < 临时弃牌区.Count; i++)
        {
            if (!xindeck.Remove(临时弃牌区[i]))
            {
                全替换过 = false;
                break;
            }
        }
        if (全替换过)
        {
            MessageBox.ShowMessage("提示", "你确定不替换任何卡牌保存吗？(新卡牌都会被放弃)", MessageBoxButtonChoice.OkAndCancel, 发送保存卡组消息);
        }
        else
        {
            发送保存卡组消息();
        }
    }
    /// <summary>
    /// Sends the kept-out IDs, not the deck, and shows loading until the coroutine gets the reply.
    /// </summary>
    void 发送保存卡组消息()
    {
        MessageTipControl.Instance.BeginLoading();
        RPC_Ret<限制赛_保存套牌结果枚举> ret = Network.Instance.GSLink.Rpc<List<int>, 限制赛_保存套牌结果枚举>(Network.Instance.GSLink.RPC事件列表.限制赛_保存套牌, RPCTYPE.限制赛_保存套牌, 临时弃牌区);
        StartCoroutine(等待保存卡组反馈(ret));
    }

    public void 自动放入Click()
    {
        StartCoroutine(自动放入卡牌());
    }
    /// <summary>
    /// Locks drags and plays each card's auto-place animation. After 0.4 seconds it reloads the
    /// deck from player data, which the box-open handler has already extended with the new cards.
    /// </summary>
    IEnumerator 自动放入卡牌()
    {
        动画中 = true;
        自动放入按钮.gameObject.SetActive(false);
        for (int i = 0; i < 新牌列表.Count; i++)
        {
            新牌列表[i].自动放入();
        }
        yield return new WaitForSeconds(0.4f);
        开启按钮.gameObject.SetActive(true);
        动画中 = false;
        临时卡组区 = new List<int>(Player.玩家数据.限制赛套牌);
        刷新卡组();
        魔盒动画.SetBool("open", false);
    }
    /// <summary>
    /// On success the working deck is committed and new cards are cleared before a full refresh.
    /// Any other result only shows an error and keeps the working lists.
    /// </summary>
    IEnumerator 等待保存卡组反馈(RPC_Ret<限制赛_保存套牌结果枚举> ret)
    {
        yield return ret;
        MessageTipControl.Instance.EndLoading();
        switch (ret.msg)
        {
            case 限制赛_保存套牌结果枚举.成功:
                魔盒动画.SetBool("open", false);
                Player.玩家数据.限制赛套牌 = new List<int>(临时卡组区);
                Player.玩家数据.限制赛新卡牌.Clear();
                整体刷新();
                break;
            default:
                MessageBox.ShowMessage("错误", "替换卡组失败");
                break;
        }
    }

    bool 动画中;
    public GameObject 魔盒中心点, 教学物体;
    BoxDeckCardCtl 拖动卡组中卡牌;
    public GameObject 新卡区高亮;

    /// <summary>
    /// Asks the server to open a box, with 0 as the argument.
    /// </summary>
    public void 开启Click()
    {
        MessageTipControl.Instance.BeginLoading();
        RPC_Ret<限制赛_魔盒结果> ret = Network.Instance.GSLink.Rpc<int, 限制赛_魔盒结果>(Network.Instance.GSLink.RPC事件列表.限制赛_开启魔盒, RPCTYPE.限制赛_开启魔盒, 0);
        StartCoroutine(等待开启魔盒反馈(ret));
    }
    /// <summary>
    /// On a successful open, the new cards and race prediction are stored and the pack count is
    /// decremented. It waits 0.5 seconds for the lid, fills the row, then flies the cards in with
    /// 0.15 seconds between each. After 1 second the view is refreshed and drags are unlocked.
    /// </summary>
    IEnumerator 等待开启魔盒反馈(RPC_Ret<限制赛_魔盒结果> ret)
    {
        yield return ret;
        MessageTipControl.Instance.EndLoading();
        switch (ret.msg.结果)
        {
            case 限制赛_开启魔盒结果枚举.开启:
                动画中 = true;
                开启按钮.gameObject.SetActive(false);
                魔盒动画.SetBool("open", true);
                Player.玩家数据.限制赛新卡牌 = ret.msg.新卡牌;
                Player.玩家数据.限制赛下包种族 = ret.msg.下包种族预测;
                Player.玩家数据.限制赛可开包数--;
                yield return new WaitForSeconds(0.5f);
                临时弃牌区 = new List<int>(Player.玩家数据.限制赛新卡牌);
                刷新新卡牌();
                确定换卡按钮.gameObject.SetActive(false);
                for (int i = 0; i < 新牌列表.Count; i++)
                {
                    if (新牌列表[i].gameObject.activeSelf)
                        新牌列表[i].获得新卡动画(魔盒中心点.transform.position, i * 0.15f);
                }
                yield return new WaitForSeconds(1f);
                刷新魔盒区();
                动画中 = false;
                // With fewer than 20 deck cards, the new cards go straight into the player's deck
                // and only auto-place is offered. Otherwise the player must swap cards, and the
                // first time per player name a tutorial is shown, tracked through PlayerPrefs.
                if (Player.玩家数据.限制赛套牌.Count < 20)
                {
                    Player.玩家数据.限制赛套牌.AddRange(Player.玩家数据.限制赛新卡牌);
                    Player.玩家数据.限制赛新卡牌.Clear();
                    确定换卡按钮.gameObject.SetActive(false);
                    自动放入按钮.gameObject.SetActive(true);
                }
                else
                {
                    if (PlayerPrefs.GetInt(Player.名称 + "限制赛教学", 0) == 0)
                    {
                        PlayerPrefs.SetInt(Player.名称 + "限制赛教学", 1);
                        MessageBox.ShowMessage("提示", "限制赛_第一次替换卡牌教学说明", MessageBoxButtonChoice.Ok, () =>
                         {
                             Instantiate(教学物体, transform);
                         });
                    }
                    自动放入按钮.gameObject.SetActive(false);
                    确定换卡按钮.gameObject.SetActive(true);
                }
                break;
            default:
                MessageBox.ShowMessage("错误", "限制赛_开启魔盒结果枚举_" + ret.msg.结果);
                break;
        }
    }

    /// <summary>
    /// Values shown at the last refresh; they start at 0 and are used to replay the counter tweens
    /// only on change.
    /// </summary>
    int oldcount;
    int oldraceCount;

    /// <summary>
    /// Hides this screen and asks the parent screen to refresh.
    /// </summary>
    public void Back()
    {
        gameObject.SetActive(false);
        流星拳赛界面.刷新();
    }
}
