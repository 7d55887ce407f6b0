/*
 * Notification strip for an ability or event. 初始化 fills the text and icon, sizes the strip to its
 * text, plays a sound or shows a marker by type, and starts 动画. Once 动画 ends the item counts as
 * initialized and collapsed. From then on, Update widens or narrows the strip by hover, and
 * hovering during deployment shows the card tip and flashes the affected grid cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventUIItemCtrl : MonoBehaviour
{
    public GameObject body;
    public Text 说明区域;
    public Image Icon;
    public LayoutElement le;
    public Animator animat;
    public float preferredWidth;
    Vector3 dispos;
    Vector3 stspos;
    float he;
    Transform 消失后去处;
    float sc = 350;
    dCard 相关卡牌;
    List<Vect> 影响位置;
    Vect 触发位置;
    int playerindex;
    bool hover = true;
    BattleState.异能提示类型 类型;
    public GameObject 烧卡提示;
    public GameObject 弃牌提示;
    public GameObject 死亡提示;
    public float piv;
    BattleUI_Sys sys;
    bool 已初始化 = false;

    void Start()
    {

    }
    void Update()
    {
        if (相关卡牌 == null || !已初始化)
            return;
        // Width steps 50 per frame between 102 and preferredWidth and stops at either end; e.g.
        // with preferredWidth 400, from 102 it reaches 400 in six hovered frames, the last step
        // clamped.
        if (sc <= 102 && !hover)
            return;
        if (sc >= preferredWidth && hover)
            return;
        sc = Mathf.Clamp(sc + (hover ? 50 : -50), 102, preferredWidth);
        (body.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sc);
    }
    internal void 初始化(string 说明文本, float 持续时间, bool 左方, Sprite Icon, Transform overpos, BattleUI_Sys s, dCard ca = null, Vect mypos = null, List<Vect> pos = null,BattleState.异能提示类型 type= BattleState.异能提示类型.单位死亡)
    {
        this.类型 = type;

        说明区域.text = 说明文本;
        this.Icon.sprite = Icon;
        this.Icon.SetNativeSize();
        if (ca != null)
        {
            this.Icon.transform.localScale = Vector3.one * (1 + ca.ICON缩放比例);
            this.Icon.transform.localPosition = new Vector3(ca.ICON偏移X, ca.ICON偏移Y);
        }

        he = le.preferredHeight;
        stspos = body.transform.localPosition;
        消失后去处 = overpos;
        StartCoroutine(动画(持续时间));
        相关卡牌 = ca;
        // A null list becomes empty so the loop in Onhover always has a list to walk.
        影响位置 = pos ?? new List<Vect>();
        sys = s;
        触发位置 = mypos;
        playerindex = 左方 ? sys.本地玩家数据.Index : sys.敌对玩家数据.Index;
        // Width is the text's preferred width, halved above 600, plus 130 and capped at 800: 500
        // gives 630, 700 gives 480, 1500 gives 880, capped to 800.
        var w = 说明区域.preferredWidth;
        if(w>600)
        {
            w /= 2f;
        }
        preferredWidth = Mathf.Min(800, w + 130);
        (body.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferredWidth);
        switch (type)
        {
            case BattleState.异能提示类型.单位死亡:
                死亡提示.SetActive(true);
                break;
            case BattleState.异能提示类型.烧卡:
                SoundSys.播放音效组("烧卡");
                烧卡提示.SetActive(true);
                break;
            case BattleState.异能提示类型.弃牌:
                弃牌提示.SetActive(true);
                break;
            default:
                SoundSys.播放音效组("异能提示");
                break;
        }
    }

    public void Onhover(bool isON)
    {
        if(相关卡牌!=null&&已初始化)
        {
            hover = isON;
            if (isON && (sys.State.当前阶段 == 游戏阶段.部署阶段 || sys.State.当前阶段 == 游戏阶段.己方结束部署等待对手阶段))
            {
                sys.ShowCardTip(相关卡牌, Vector3.zero, null);
                if (触发位置 != null && 相关卡牌.类型 == dCard.类型_other)
                    sys.CellsGird[触发位置.X, 触发位置.Y].异能时闪动(99, BattleCell.格子区域状态.可使用);
                foreach (var item in 影响位置)
                {
                    // Affected cells get state value 3 for 有益 prompts and 1 otherwise.
                    sys.CellsGird[item.X, item.Y].异能时闪动(99,(BattleCell.格子区域状态)(类型== BattleState.异能提示类型.有益? 3:1));

                }
            }
            else
            {
                // Leaving hover, or hovering outside the deployment phases, closes the tip and
                // clears the highlights.
                sys.CloseCardTip();
                sys.清除威胁范围显示();
            }
        }
      
    }
    IEnumerator 动画(float 持续时间)
    {
        float dt = 0.1f;
        yield return new WaitForSeconds(1.5f);
        (body.transform as RectTransform).pivot = new Vector2( piv, 0.5f);
        // The body is lifted out while this item moves under 消失后去处 with its layout element on. The
        // three frame waits come before the body returns and its new offset is read.
        body.transform.SetParent(transform.parent.parent);
        transform.SetParent(消失后去处);
        GetComponent<LayoutElement>().enabled = true;
        yield return 0;
        yield return 0;
        yield return 0;
        body.transform.SetParent(transform);
        // dispos is the body's offset under the moved item. The lerp factor falls from 1 to 0 over
        // 0.25 s, sliding the body from there back to its original offset stspos.
        dispos = body.transform.localPosition;
        dt = 0.25f;
        while (dt > 0)
        {
            dt -= Time.deltaTime;
            body.transform.localPosition = Vector3.Lerp(stspos, dispos, dt * 4);
            yield return 0;
        }
        已初始化 = true;
        hover = false;
        body.transform.localPosition = stspos;
    }
}
