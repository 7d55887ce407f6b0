/*
 * Drives one battlefield grid cell. It turns mouse input into deploy, redeploy-drag and card-tip
 * requests sent to the shared battleUI_Sys, and draws what occupies the cell from the live board
 * in battleUI_Sys.State.当前部署. A unit shown here is either pending, meaning it was placed from a
 * hand card, 已部署单位HandCard is set and 已存在单位 is false, or confirmed, meaning it is present in the
 * board state. 更新HP显示 recomputes 已存在单位 from the board every time it runs. Damage popups, attacks,
 * moves, freezes and exits are coroutines that wait their settlement delay before they change the
 * visuals.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class BattleCell : MonoBehaviour
{
    #region 材质
    public SpriteRenderer 使用卡牌悬停图标;
    /// <summary>
    /// Ice overlay, faded in or hidden by 冰封格子.
    /// </summary>
    public SpriteRenderer 地表改变;
    #endregion
    #region UNITY组件
    /// <summary>
    /// Carries the Animator and SpriteRenderer that Start caches as 动作控制器 and 部署单位UI; its position
    /// anchors tips, popups and effects.
    /// </summary>
    public GameObject landpoint;
    public SpriteRenderer cellZone;
    public GameObject HPUI;
    public Text HPtext;
    public GameObject ATKUI;
    public Text ATKtext;
    public AbiIconZone 异能图标;        //异能用
    private SpriteRenderer 部署单位UI;   //以及悬停预览图
    /// <summary>
    /// Parent's local position, captured in Start and restored by 停止闪动 after a flash has moved the
    /// cell.
    /// </summary>
    private Vector3 st;
    #endregion
    #region 联系实体
    private BattleUI_Sys battleUI_Sys;
    private int playerindex; //玩家分类
    private int X;
    private int Y;
    /// <summary>
    /// True when this cell is on the local player's side; set once in 初始化.
    /// </summary>
    private bool 为本机玩家方格子;
    #endregion

    #region 过渡参数
    /// <summary>
    /// Set while a card tip is open for the shown unit; desktop closes it on mouse exit, mobile
    /// closes it on mouse up.
    /// </summary>
    bool 查看已部署卡牌中;//暂用于安卓

    /// <summary>
    /// Armed by OnMouseDown on a pending unit; the redeploy drag starts only when the pointer then
    /// leaves the cell.
    /// </summary>
    bool pre重部署该格单位中;
    bool reuse;
    /// <summary>
    /// True while the pointer hovers here with a selected card that this cell accepts.
    /// </summary>
    bool 部署悬停;

    /// <summary>
    /// Cached result of 判断格子是否可部署, recomputed only in 显示卡牌可用区域.
    /// </summary>
    bool 格子可部署当前卡牌;

    BattleUI_HandCard 当前使用卡牌;

    /// <summary>
    /// Lets 异能时闪动单位 end a running flash instead of starting a second one.
    /// </summary>
    bool 闪动中;
    SpriteColorBlink blink;
    /// <summary>
    /// Card template of the shown unit, pending or confirmed; null means the cell shows no unit.
    /// </summary>
    dCard_Unit 已部署单位;
    BattleUI_HandCard 已部署单位HandCard;
    /// <summary>
    /// Whether the board state holds a unit here, as opposed to a pending placement.
    /// </summary>
    bool 已存在单位;
    #endregion
    #region 动作表现
    public VerticalLayoutGroup 已部署辅助卡牌区域;
    /// <summary>
    /// Stats and unit from the previous 提示攻防变化 call, used to detect changes.
    /// </summary>
    int 之前HP;
    int 之前ATK;
    战场单位 之前单位;
    bool 动作中;
    Vector3 stsc;
    internal Animator 动作控制器;
    #endregion
    #region 初始化 过渡参数
    /// <summary>
    /// Resets every visual to the empty, unhighlighted state; nothing appears until a card or unit
    /// state is applied.
    /// </summary>
    void Start()
    {
        blink = GetComponent<SpriteColorBlink>();
        //初始化过渡参数
        动作控制器 = landpoint.GetComponent<Animator>();
        使用卡牌悬停图标.enabled = false;
        blink.On = false;
        cellZone.enabled = false;
        cellZone.color = Color.clear;
        地表改变.gameObject.SetActive(false);
        //初始化部署单位UI
        部署单位UI = landpoint.GetComponent<SpriteRenderer>();
        部署单位UI.sprite = null;

        HPUI.SetActive(false);
        ATKUI.SetActive(false);
        异能图标.隐藏();
        st = transform.parent.localPosition;
    }
    #endregion
    #region 参数和方法
    /// <summary>
    /// Board column across both sides: player 1's X is offset by 3, so X 2 becomes 5.
    /// </summary>
    int 全局X { get { return X + playerindex * 3; } }//0为1p，1为2p
    int 全局Y { get { return Y; } }
    /// <summary>
    /// battleUI_Sys must be set here before the mouse handlers or the display methods can use it.
    /// </summary>
    internal void 初始化(BattleUI_Sys battleUI_Sys, int playerindex, int x, int y)
    {
        this.battleUI_Sys = battleUI_Sys;
        this.playerindex = playerindex;
        X = x;
        Y = y;
        为本机玩家方格子 = playerindex == battleUI_Sys.本机玩家编号;
    }

    /// <summary>
    /// Also called by 显示卡牌可用区域 when the selection is cleared. It starts a pending redeploy drag
    /// first, then closes a desktop tip, then ends deploy hover.
    /// </summary>
    void OnMouseExit()
    {
        if (pre重部署该格单位中)//重部署，虽然貌似可以重置为无
        {
            pre重部署该格单位中 = false;
            // A card in use blocks the drag, but the pre flag has already been cleared, so the
            // drag cannot start later.
            if (battleUI_Sys.当前使用卡牌 != null) return;
            已部署单位HandCard.拖动卡牌();
            // The setter refreshes the display, which plays "cancel" because the unit is still
            // pending.
            重部署该格单位中 = true;
        }
        if (查看已部署卡牌中)
        {
            // On mobile the tip stays open until OnMouseUp, and the hover cleanup below still
            // runs.
            if (!Application.isMobilePlatform)
            {
                取消查看卡牌();
                return;
            }
        }
        if (!部署悬停) return;
        // Cleared before the refresh so the hover icon gets hidden.
        部署悬停 = false;
        切换显示已部署单位();
        battleUI_Sys.切换部署悬停(全局X, 全局Y, false);
    }
    #region 表现
    #region 其他表现
    internal void 延迟更新HP显示(float 结算延迟)
    {
        // A delay below -90 skips the refresh entirely. Any other delay of zero or less refreshes
        // at once, because a coroutine runs synchronously up to its first yield.
        if (结算延迟<-90)return;
        StartCoroutine(dealyref(结算延迟));
    }
    IEnumerator dealyref(float 结算延迟)
    {
        if (结算延迟 > 0)
        {
            yield return new WaitForSeconds(结算延迟);
        }
        更新HP显示();
    }
    private void 取消查看卡牌()
    {
        查看已部署卡牌中 = false;
        battleUI_Sys.CloseCardTip();
        battleUI_Sys.清除威胁范围显示();
    }
    #endregion
    /// <summary>
    /// 触发悬停
    /// </summary>
    void OnMouseEnter()
    {
        // Input is ignored before 初始化, during the tutorial, and outside the two deployment phases.
        if (battleUI_Sys == null) return;
        if (battleUI_Sys.教学中) return;
        if (battleUI_Sys.State.当前阶段 != 游戏阶段.部署阶段 && battleUI_Sys.State.当前阶段 != 游戏阶段.己方结束部署等待对手阶段) return;
        //已部署实体查看
        if (!Application.isMobilePlatform && 当前使用卡牌 == null && 已部署单位 != null)//电脑端悬停看DETAIL
        {
            // Desktop only, with no card selected and a unit shown: hovering opens the tip and
            // paints the unit's threat area, then returns before the deploy-hover logic.
            查看已部署卡牌中 = true;

            Vector2 v = landpoint.transform.position;
            battleUI_Sys.ShowCardTip(已部署单位, v, battleUI_Sys.State.当前部署[全局X, 全局Y]);

            battleUI_Sys.显示卡牌威胁区域(全局X, 全局Y, 已部署单位, playerindex);//卡牌悬停时显示影响范围
            return;
        }
        if (当前使用卡牌 == null || !格子可部署当前卡牌) return;
        部署悬停 = true;
        battleUI_Sys.切换部署悬停(全局X, 全局Y, true);

    }
    /// <summary>
    /// Finishes one of three gestures: dropping a unit dragged out for redeploy, closing a mobile
    /// tip, or requesting deployment of the selected card here.
    /// </summary>
    void OnMouseUp()
    {
        pre重部署该格单位中 = false;
        if (重部署该格单位中)
        {
            // Passes the pending card back to the UI system as a drop; the flag reset after it
            // refreshes the display.
            battleUI_Sys.拖拽部署卡牌(已部署单位HandCard);
            重部署该格单位中 = false;
            return;
        }
        if (查看已部署卡牌中)
        {
            if (Application.isMobilePlatform)
            {
                取消查看卡牌();
                return;
            }
        }
        if (当前使用卡牌 == null || !格子可部署当前卡牌) return;
        // No request is sent while any hand card is being dragged; the flag is static and shared.
        if (!BattleUI_HandCard.carddraging)
        {
            battleUI_Sys.申请部署卡牌(当前使用卡牌, 全局X, 全局Y);
        }
    }
    IEnumerator delayPopText(string text, Color co, float delay = 0)
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        // Popup text is created at the cell after the optional delay, parented beside 公告位置.
        GameObject go = Instantiate(battleUI_Sys.TextPopprefab);
        Text t = go.GetComponent<Text>();
        t.text = text;
        t.color = co;
        go.transform.SetParent(battleUI_Sys.公告位置.parent);
        go.transform.position = landpoint.transform.position;
        go.transform.localScale = Vector3.one;
    }
    internal void PopText(string text, float 结算延迟)
    {
        StartCoroutine(delayPopText(text, Color.white, 结算延迟));
    }
    internal void 异能时闪动(float 持续时间, 格子区域状态 type = 格子区域状态.异能触发)
    {
        // The flash coroutine runs on blink, so stopping blink's coroutines cancels an earlier
        // flash and its pending reset.
        blink.StopAllCoroutines();
        blink.StartCoroutine(eventblink(持续时间, type));
    }
    IEnumerator eventblink(float 结算延迟, 格子区域状态 type)
    {
        切换区域状态(type);
        yield return new WaitForSeconds(结算延迟);
        // Resets to 不可使用, not to whatever state was showing before.
        切换区域状态(格子区域状态.不可使用);
    }
    #endregion;
    #region 操作
    /// <summary>
    /// Backed by reuse. Setting a new value refreshes the unit display; setting the same value does
    /// nothing.
    /// </summary>
    public bool 重部署该格单位中
    {
        get
        {
            return reuse;
        }
        set
        {
            if (reuse == value) return;
            reuse = value;
            切换显示已部署单位();
        }
    }
    /// <summary>
    /// 接收点击
    /// </summary>
    void OnMouseDown()
    {
        // A mobile tap opens the tip just as desktop hover does. In a deployment phase and outside
        // replay, a pending unit then arms a possible redeploy drag.
        if (battleUI_Sys == null || battleUI_Sys.教学中) return;

        if (Application.isMobilePlatform && 当前使用卡牌 == null && 已部署单位 != null)
        {
            查看已部署卡牌中 = true;
            Vector2 v = (Vector2)landpoint.transform.position;
            // The tip goes below high cells and above low ones: y 600 becomes 370, and y 300
            // becomes 580.
            v.y = v.y > 480? v.y - 230 : v.y + 280;
            battleUI_Sys.ShowCardTip(已部署单位, v, battleUI_Sys.State.当前部署[全局X, 全局Y]);
            battleUI_Sys.显示卡牌威胁区域(全局X, 全局Y, 已部署单位, playerindex);
        }
        // Only pending units can be redeployed; confirmed units and empty cells stop here.
        if (已部署单位 == null|| 已存在单位) return;
        if (battleUI_Sys.State.当前阶段 != 游戏阶段.部署阶段 && battleUI_Sys.State.当前阶段 != 游戏阶段.己方结束部署等待对手阶段) return;
        if (battleUI_Sys.State.录像回放) return;
        pre重部署该格单位中 = true;

    }
    /// <summary>
    /// 切换无单位时的状态显示，但不渲染具体卡牌
    /// </summary>
    /// <param name="usecard"></param>
    internal void 显示卡牌可用区域(BattleUI_HandCard usecard)
    {
        // Receives the newly selected card, or null when the selection ends; null runs the exit
        // cleanup and closes any tip.
        当前使用卡牌 = usecard;
        if (当前使用卡牌 == null)
        {
            OnMouseExit();
            取消查看卡牌();
        }
        格子可部署当前卡牌 = 判断格子是否可部署();
        切换区域状态(格子可部署当前卡牌 ? 格子区域状态.可使用 : 格子区域状态.不可使用);
    }
    internal void 异能时闪动单位(float 持续时间, bool 描边)
    {
        // A call during a flash calls 停止闪动 and returns without starting another; an outlined flash
        // also needs the unit sprite renderer to be enabled.
        if (闪动中)
        {
            停止闪动();
            return;
        }
        if (部署单位UI.enabled || !描边) StartCoroutine(单位闪动(持续时间, 描边));
    }
    IEnumerator 单位闪动(float 持续时间, bool 描边)
    {
        闪动中 = true;
        if (描边)
        {

            // Switches to the outline shader; 停止闪动 detects this by comparing the shader with
            // Normshader.
            部署单位UI.material.shader = battleUI_Sys.outlineshader;
            动作控制器.SetBool("Blink", true);
        }
        // Moves the parent 200 units along Vector3.back while the blur animator is on; st restores
        // the position.
        transform.parent.localPosition = st + Vector3.back * 200;
        battleUI_Sys.模糊动画控制器.SetBool("On", true);
        yield return new WaitForSeconds(持续时间);
        停止闪动();
    }
    void 停止闪动()
    {
        if (部署单位UI.material.shader != battleUI_Sys.Normshader)
        {
            部署单位UI.material.shader = battleUI_Sys.Normshader;
            动作控制器.SetBool("Blink", false);
        }
        battleUI_Sys.模糊动画控制器.SetBool("On", false);
        transform.parent.localPosition = st;
        闪动中 = false;
    }
    /// <summary>
    /// Maps a zone state to cellZone visibility and a pair of pulse colours. 可攻击 has no case, so it
    /// leaves the visuals unchanged.
    /// </summary>
    internal void 切换区域状态(格子区域状态 type)
    {
        switch (type)
        {
            case 格子区域状态.可使用:
                cellZone.enabled = true;
                // Blue pulse for usable cells; 异能触发 uses the same colours.
                blink.渐变(new Color(0, 0.5f, 1.0f, 0.7f), new Color(0, 0.5f, 1.0f, 0.3f), 0.5f);
                break;
            case 格子区域状态.不可使用:
                {
                    // Hides the zone, makes it transparent and stops blink's coroutines, which
                    // ends any pulse.
                    cellZone.enabled = false;
                    blink.On = false;
                    cellZone.color = new Color(1, 0, 0, 0);
                    blink.StopAllCoroutines();
                }
                break;
            case 格子区域状态.威胁范围:
                cellZone.enabled = true;
                // Red pulse; 治疗范围 uses the same red.
                blink.渐变(new Color(1, 0, 0, 0.3f), new Color(1, 0, 0, 0.7f), 0.5f);
                break;
            case 格子区域状态.治疗范围:
                cellZone.enabled = true;
                blink.渐变(new Color(1, 0, 0, 0.3f), new Color(1, 0, 0, 0.7f), 0.5f);
                break;
            case 格子区域状态.异能触发:
                cellZone.enabled = true;
                blink.渐变(new Color(0, 0.5f, 1.0f, 0.7f), new Color(0, 0.5f, 1.0f, 0.3f), 0.5f);
                break;
        }
    }
    /// <summary>
    /// Unit cards need an empty cell on the local side. Other cards are filtered by 区域类型 for side
    /// and by 格子要求 for occupancy. Y equals 全局Y here.
    /// </summary>
    private bool 判断格子是否可部署()
    {
        if (当前使用卡牌 == null) return false;
        if (当前使用卡牌.Cardmod.类型 == 卡牌类型.单位卡)
        {
            if (playerindex != battleUI_Sys.本机玩家编号) return false; //不能部署到对方区域
            if (battleUI_Sys.State.当前部署[全局X, Y] != null) return false;//被占格子不能部署单位牌
        }
        else //法术牌
        {
            // Every non-unit card is cast to dCard_Other; the direct cast fails for any other
            // type.
            dCard_Other other = (dCard_Other)当前使用卡牌.Cardmod;
            if (other.区域类型 == 区域类型.我区域 && !为本机玩家方格子) return false;
            if (other.区域类型 == 区域类型.敌区域 && 为本机玩家方格子) return false;
            战场单位 UD = battleUI_Sys.State.当前部署[全局X, Y];
            // For example, 有单位 on an empty cell is rejected; 格子要求 values not listed put no
            // condition on occupancy.
            switch (other.格子要求)
            {
                case 格子要求.无单位:
                    if (UD != null) return false;
                    break;
                case 格子要求.有单位:
                    if (UD == null) return false;
                    break;
            }
        }
        return true;
    }
    internal void 冰封格子(float 延迟, bool 是冰封 = true)
    {
        // Freezing fades the overlay in after the delay; unfreezing hides it at once, ignoring the
        // delay.
        if (是冰封) StartCoroutine(冰冻动画(延迟));
        else 地表改变.gameObject.SetActive(false);
    }
    IEnumerator 冰冻动画(float 延迟)
    {
        if (延迟 > 0) yield return new WaitForSeconds(延迟);
        地表改变.gameObject.SetActive(true);
        float 渐变时间 = 0.2f;
        while (渐变时间 > 0)
        {
            渐变时间 -= Time.deltaTime;
            // Alpha rises from near 0 toward 0.4 as 渐变时间 counts down from 0.2; with 0.1 s left it
            // is 0.2. The assignment after the loop fixes the final 0.4.
            地表改变.color = new Color(1f, 1f, 1f, Mathf.Lerp(0.4f, 0f, 渐变时间 / 0.2f));
            yield return 0;
        }
        地表改变.color = new Color(1, 1, 1, 0.4f);
    }
    internal void 取消部署(BattleUI_HandCard 相关手牌)
    {
        // If the hand card is this cell's pending unit, the unit is removed. Otherwise the card is
        // treated as a support card, and its marker returns under the hand card at zero scale.
        if (已部署单位 != null && 已部署单位HandCard == 相关手牌)
        {
            已部署单位 = null;
            已部署单位HandCard = null;
            切换显示已部署单位();
        }
        else
        {
            相关手牌.部署格 = null;
            相关手牌.部署标记UI.transform.SetParent(相关手牌.transform);
            相关手牌.部署标记UI.transform.localScale = Vector3.zero;
        }
    }
    internal void 实施单位部署(int 卡牌ID,float 结算延迟, BattleState.单位生成表现枚举 方式)
    {
        dCard_Unit 部署单位 = (dCard_Unit)GameDatas.Cards_Dic[卡牌ID];
        已部署单位 = 部署单位;
        已存在单位 = true;
        // The unit is now confirmed, so it is unlinked from any hand card and can no longer be
        // dragged for redeploy.
        已部署单位HandCard = null;
        StartCoroutine(单位出现动画(结算延迟, 方式, 卡牌ID));
    }
    IEnumerator 单位出现动画(float 结算延迟,BattleState.单位生成表现枚举 方式, int 卡牌ID)
    {
        if (结算延迟 > 0) yield return new WaitForSeconds(结算延迟);
        // The deploy highlight is cleared before the unit appears.
        cellZone.enabled = false;
        blink.StopAllCoroutines();
        switch (方式)
        {
            case BattleState.单位生成表现枚举.渐入:
                切换显示已部署单位();
                // Layer 2 is used by every Play call in this class.
                动作控制器.Play("In", 2);
                break;
            case BattleState.单位生成表现枚举.无:
                切换显示已部署单位();
                break;
            case BattleState.单位生成表现枚举.克隆:
                {
                    // A clone effect with the unit's sprite is spawned under landpoint's parent;
                    // the real unit appears one second later.
                    GameObject go = Instantiate(battleUI_Sys.克隆单位表现特效, landpoint.transform.parent);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.GetComponent<SpriteRenderer>().sprite = GameDatas.UseSprite(已部署单位.图片精灵);
            yield return new WaitForSeconds(1);
                }
                切换显示已部署单位();
                break;
        }
    }
    #endregion
    #region 显示视觉
    internal void 生成部署卡牌UI(BattleUI_HandCard cardUI)
    {
        // A unit card becomes this cell's pending unit. Any other card moves its marker into the
        // support-card column, which SetAsFirstSibling puts at the top.
        dCard 卡牌 = cardUI.Cardmod;
        if (卡牌.类型 == 卡牌类型.单位卡)
        {
            已部署单位HandCard = cardUI;
            已部署单位 = (dCard_Unit)卡牌;

            切换显示已部署单位();
        }
        else
        {
            cardUI.部署格 = this;
            cardUI.部署标记UI.transform.SetParent(已部署辅助卡牌区域.transform);
            cardUI.部署标记UI.transform.localScale = Vector3.one * 1.2f;
            cardUI.部署标记UI.transform.localPosition = Vector3.zero;
            cardUI.部署标记UI.transform.SetAsFirstSibling();

            已部署辅助卡牌区域.SetLayoutVertical();
        }
    }
    /// <summary>
    /// 悬停预览
    /// </summary>
    public void 切换显示已部署单位()
    {
        // Runs first, so 已存在单位 is current before the animation choice below.
        更新HP显示();


        // The hover icon shows only while a selected card hovers here; for non-unit cards the icon
        // keeps its previous sprite.
        使用卡牌悬停图标.enabled = 部署悬停 && 当前使用卡牌 != null;
        if (当前使用卡牌 != null)
        {
            dCard_Unit card = 当前使用卡牌.Cardmod as dCard_Unit;
            if(card!=null) 使用卡牌悬停图标.sprite = GameDatas.UseSprite(card.图片精灵);//浏览状态下没有选定卡牌
        }
        if (已部署单位 == null)
        {
            动作控制器.Play("hide", 2);
        }
        else
        {
            部署单位UI.sprite = GameDatas.UseSprite(已部署单位.图片精灵);
            // A 5-pixel outline expressed as a fraction of the sprite size: a 250-pixel-wide
            // sprite gives 0.02.
            部署单位UI.material.SetFloat("_OutLineW", 5 / 部署单位UI.sprite.rect.width);
            部署单位UI.material.SetFloat("_OutLineH", 5 / 部署单位UI.sprite.rect.height);
            // "cancel" while a pending unit is dragged out, "UnitHighLightOff" for a confirmed
            // unit, "bushu" for a pending one.
            if (重部署该格单位中 && !已存在单位)
            {
                动作控制器.Play("cancel", 2);
            }
            else
            {
                动作控制器.Play(已存在单位 ? "UnitHighLightOff" : "bushu", 2);
            }
        }
    }
    #endregion
    #region 状态交互
    /// <summary>
    /// X and Y are the global coordinates of the card's source cell; each cell judges itself
    /// against them.
    /// </summary>
    internal void 显示威胁范围(int X, int Y, dCard cardmod, int 卡牌所属玩家index)
    {
        if (cardmod.类型 == 卡牌类型.单位卡)
        {
            切换区域状态(格子在单位威胁范围内(X, Y, cardmod, 卡牌所属玩家index));
        }
        else
        {
            切换区域状态(格子在法术威胁范围内(X, Y, cardmod, 卡牌所属玩家index));
        }
    }

    private 格子区域状态 格子在法术威胁范围内(int x, int y, dCard cardmod, int 卡牌所属玩家index)
    {
        dCard_Other other = (dCard_Other)cardmod;
        // Cells outside the card's allowed side, relative to the card's owner, fall back to the
        // deploy highlight.
        if (other.区域类型 == 区域类型.我区域 && playerindex != 卡牌所属玩家index) return 返回区域可部署状态();
        if (other.区域类型 == 区域类型.敌区域 && playerindex == 卡牌所属玩家index) return 返回区域可部署状态();

        switch (other.影响范围)
        {
            case 影响范围.十字:
                // Cross shape: the source cell plus its orthogonal neighbours. A source at (2,1)
                // covers (2,1), (1,1), (3,1), (2,0) and (2,2).
                if (Math.Abs(x - 全局X) + Math.Abs(y - 全局Y) == 1) return 格子区域状态.威胁范围;
                if (x == 全局X && y == 全局Y) return 格子区域状态.威胁范围;
                break;
            case 影响范围.单列:
                // 单列 matches equal Y here, and 单排 below matches equal X.
                if (y == 全局Y) return 格子区域状态.威胁范围;
                break;
            case 影响范围.单排:
                if (x == 全局X) return 格子区域状态.威胁范围;
                break;
            case 影响范围.单格:
                if (x == 全局X && y == 全局Y) return 格子区域状态.威胁范围;
                break;
            default:
                // Any other range marks every cell on the allowed side.
                return 格子区域状态.威胁范围;
        }
        return 返回区域可部署状态();
    }

    private 格子区域状态 格子在单位威胁范围内(int tX, int tY, dCard cardmod, int 所属玩家INDEX)
    {
        // A unit threatens the opponent's cells in its own row. Cells on the owner's side of that
        // row are cleared and show the deploy state.
        if (全局Y != tY) return 返回区域可部署状态();
        if (playerindex == 所属玩家INDEX)
        {
            清除威胁范围显示();
            return 返回区域可部署状态();
        }
        else
        {
            return 格子区域状态.威胁范围;
        }
    }

    private 格子区域状态 返回区域可部署状态()
    {
        if (格子可部署当前卡牌) return 格子区域状态.可使用;
        else return 格子区域状态.不可使用;
    }
    #endregion
    internal void 更新HP显示()
    {
        // A confirmed unit shows live board stats. A pending unit shows its card's base stats in
        // white.
        HPUI.SetActive(已部署单位 != null);
        ATKUI.SetActive(已部署单位 != null);
        if (已部署单位 == null)
        {
            异能图标隐藏();
            return;
        }
        战场单位 单位实体 = battleUI_Sys.State.当前部署[全局X, 全局Y];
        已存在单位 = 单位实体 != null;
        // Runs before the labels change so the pulse marks the new values.
        提示攻防变化(单位实体);
        if (已存在单位)
        {
            ATKtext.text = 单位实体.数据.攻击.ToString();
            HPtext.text = 单位实体.数据.生命.ToString();
            异能图标刷新(单位实体);
            // Green above the template value, light red below, white when equal; a template HP of
            // 5 with 3 left shows light red.
            if (单位实体.数据.生命 < 单位实体.单位模版.数据.生命) HPtext.color = new Color(1, 0.5f, 0.5f, 1);
            else if (单位实体.数据.生命 > 单位实体.单位模版.数据.生命) HPtext.color = new Color(0 , 1, 0 , 1);
            else HPtext.color = new Color(1, 1, 1, 1);

            if (单位实体.数据.攻击 > 单位实体.单位模版.数据.攻击) ATKtext.color = new Color(0, 1, 0, 1);
            else if (单位实体.数据.攻击 == 单位实体.单位模版.数据.攻击) ATKtext.color = new Color(1, 1, 1, 1);
            else ATKtext.color = new Color(1, 0.5f, 0.5f, 1);
            // Half alpha while 虚体 is positive.
            部署单位UI.material.SetFloat("_Alpha", 单位实体.数据.虚体 > 0 ? 0.5f : 1f);
        }
        else
        {
            异能图标刷新(已部署单位);
            HPtext.text = 已部署单位.数据.生命.ToString();
            ATKtext.text = 已部署单位.数据.攻击.ToString();
            ATKtext.color = new Color(1, 1, 1, 1);
            HPtext.color = new Color(1, 1, 1, 1);
            部署单位UI.material.SetFloat("_Alpha", 1f);
        }
    }

    private void 异能图标刷新(dCard_Unit uD)
    {
        异能图标.刷新(uD.数据);
    }

    private void 异能图标刷新(战场单位 uD)
    {
        异能图标.刷新(uD.数据);
    }

    private void 异能图标隐藏()
    {
        异能图标.隐藏();
    }

    private void 提示攻防变化(战场单位 UD)
    {
        // A new unit only records its stats, and null resets tracking; pulses fire only when the
        // same unit's values change.
        if (UD == null) { 之前单位 = null; return; }
        if (之前单位 != UD) { 之前单位 = UD; 之前HP = UD.数据.生命; 之前ATK = UD.数据.攻击; return; }

        if (之前HP != UD.数据.生命)
        {
            StartCoroutine(Blink(HPUI.transform));
            之前HP = UD.数据.生命;
        }
        if (之前ATK != UD.数据.攻击)
        {
            StartCoroutine(Blink(ATKUI.transform));
            之前ATK = UD.数据.攻击;
        }
    }

    IEnumerator Blink(Transform go)
    {
        float dt = 0.2f;
        // Keeps the sign of x so mirrored labels stay mirrored; the scale ends at a fixed 0.006.
        Vector3 sc = new Vector3(go.transform.localScale.x > 0 ? 0.006f : -0.006f, 0.006f, 1);
        while (dt > 0)
        {
            // The factor falls from 2 at dt 0.2 to 1 at dt 0, so the label shrinks back over 0.2
            // s.
            go.localScale = sc * Mathf.Lerp(1,2, dt*5);
            dt -= Time.deltaTime;
            yield return 0;
        }
        go.localScale = sc;
    }
    internal void 清除威胁范围显示()
    {
        cellZone.enabled = false;
        blink.StopAllCoroutines();
        if (格子可部署当前卡牌) 切换区域状态(格子区域状态.可使用);
        else 切换区域状态(格子区域状态.不可使用);
    }
    internal void 单位消失表现(BattleState.单位离场表现枚举 表现方式, float 表现延迟时间 = 0f, int ID = 0)
    {
        // References are cleared at once, so refreshes during the delay treat the cell as empty.
        已部署单位 = null;
        已存在单位 = false;
        StartCoroutine(单位渐出消失(表现方式, 表现延迟时间, ID));
    }
    #region 显示视觉
    IEnumerator 单位渐出消失(BattleState.单位离场表现枚举 表现方式, float 表现延迟时间 = 0f, int ID = 0)
    {
        if (表现延迟时间>0)
        yield return new WaitForSeconds(表现延迟时间);
        // With 已部署单位 already null, this hides the HP and ATK labels and the ability icons.
        更新HP显示();
        动作控制器.SetBool("Blink", false);
        switch (表现方式)
        {
            case BattleState.单位离场表现枚举.瞬间消失:
                SoundSys.播放音效组("死亡");
                动作控制器.Play("hide", 2);
                break;
            case BattleState.单位离场表现枚举.渐隐消失:
                SoundSys.播放音效组("死亡");
                动作控制器.Play("UnitDisp", 2);
                break;
            case BattleState.单位离场表现枚举.回手:
                动作控制器.Play("hide", 2);
                battleUI_Sys.表现回手卡牌(landpoint.transform.parent, ID);
                break;
            case BattleState.单位离场表现枚举.幻像消失:
                动作控制器.Play("hide", 2);
                // The renderer still holds the departed unit's sprite, because nothing on this
                // path clears it.
                battleUI_Sys.表现幻像消失(landpoint.transform.parent, 部署单位UI.sprite);
                break;
            case BattleState.单位离场表现枚举.无:
                break;
            case BattleState.单位离场表现枚举.系统:
                动作控制器.Play("hide", 2);
                break;
            default:
                break;
        }
    }
    
    internal void POPHEAL(int 治疗, float delay)
    {
        StartCoroutine(delayPopDam(治疗, Color.green, delay));
    }

    internal void 攻击动作(攻击动作枚举 动作,float 动作延迟)
    {
        StartCoroutine(延迟动画(动作, 动作延迟));
    }
    IEnumerator 延迟动画(攻击动作枚举 动作, float 动作延迟)
    {
        if (动作延迟 > 0) yield return new WaitForSeconds(动作延迟);
        // 无 does nothing and 普攻 fires "ATK"; any other action fires a trigger named after its enum
        // member, so the animator needs matching triggers.
        switch (动作)
        {
            case 攻击动作枚举.无:
                yield break;
            case 攻击动作枚举.普攻:
                动作控制器.SetTrigger("ATK");
                yield break;
        }
        动作控制器.SetTrigger(动作.ToString());
    }

    internal void 单位移动表现(BattleCell from, dCard_Unit unit, float 结算延迟)
    {
        // Swaps the visuals of this cell and from; each cell re-reads the board at the end.
        部署悬停 = false;
        StartCoroutine(单位移动动画(from,结算延迟));
    }
    IEnumerator 单位移动动画(BattleCell from,float 结算延迟)
    {
        Vector3 stpos = 部署单位UI.transform.position;
        Vector3 edpos = from.部署单位UI.transform.position;
        // Two temporary sprites on layer 5: go1 carries from's sprite, and go2 carries this cell's
        // sprite.
        GameObject go1 = new GameObject();
        go1.layer = 5;
        SpriteRenderer sp = go1.AddComponent<SpriteRenderer>();
        go1.transform.SetParent(部署单位UI.transform.parent);
        go1.transform.position = 部署单位UI.transform.position;
        go1.transform.localScale = 部署单位UI.transform.localScale;
        sp.sprite = from.部署单位UI.sprite;
        sp.color = from.部署单位UI.color;
        GameObject go2 = new GameObject();
        go2.layer = 5;
        sp = go2.AddComponent<SpriteRenderer>();
        go2.transform.SetParent(from.部署单位UI.transform.parent);
        go2.transform.position = from.部署单位UI.transform.position;
        go2.transform.localScale = from.部署单位UI.transform.localScale;
        sp.sprite = 部署单位UI.sprite;
        sp.color = 部署单位UI.color;
        Vector3 dv = edpos - stpos;
        // Perpendicular to the path at 0.4 of its length: a move of (100, 0) gives (0, -40), so
        // each sprite bows by at most 8 units.
        dv = new Vector3(dv.y, -dv.x) * 0.4f;
        结算延迟 -= Time.deltaTime;
        // If delay remains, both cells run the instant exit, including its sound, and only one
        // frame is waited.
        if (结算延迟 > 0)
        {
            单位消失表现(BattleState.单位离场表现枚举.瞬间消失);
            from.单位消失表现(BattleState.单位离场表现枚举.瞬间消失);
            yield return 0;
        }
        float dt = 0.4f;
        while (dt > 0)
        {
            dt -= Time.deltaTime;
            // As dt runs from 0.4 to 0, go2 moves from this cell to from and go1 moves the other
            // way. The bow term is 0 at both ends and peaks at dt 0.2, with opposite signs for the
            // two sprites.
            go2.transform.position = Vector3.Lerp(edpos, stpos, dt/0.4f) + dv * (0.2f - Mathf.Abs(0.2f - dt));
            go1.transform.position = Vector3.Lerp(stpos, edpos, dt / 0.4f) - dv * (0.2f - Mathf.Abs(0.2f - dt));
            yield return 0;
        }
        go2.transform.position = edpos;
        go1.transform.position = stpos;
        yield return 0;
        Destroy(go1);
        Destroy(go2);
        // The board is the source of truth after the move, so both cells take their unit template
        // from it.
        from.已存在单位 = battleUI_Sys.State.当前部署[from.全局X, from.全局Y] != null;
        if (from.已存在单位)
        {
            from.已部署单位 = battleUI_Sys.State.当前部署[from.全局X, from.全局Y].单位模版;
        }
        else
        {
            from.已部署单位 = null;
        }
        已存在单位 = battleUI_Sys.State.当前部署[全局X,全局Y]!=null;
        if (已存在单位)
        {
            已部署单位 = battleUI_Sys.State.当前部署[全局X, 全局Y].单位模版;
        }
        else
        {
            已部署单位 = null;
        }
        from.切换显示已部署单位();
        切换显示已部署单位();
    }

    /// <summary>
    /// Red popup; a negative value also plays the hurt sound and hit trigger in delayPopDam.
    /// </summary>
    internal void POPDam(int 攻击, float delay)
    {
        StartCoroutine(delayPopDam(攻击, Color.red, delay));
    }
    /// <summary>
    /// 携程方式弹出影响伤害
    /// </summary>
    /// <param name="数值">弹出·伤害数值·</param>
    /// <returns></returns>
    IEnumerator delayPopDam(int 数值, Color co, float delay = 0)
    {
        // Reads the board after the delay. A zero value or an empty cell shows no number, but a
        // unit marked 消灭印记 still plays its death clip.
        if (delay > 0) yield return new WaitForSeconds(delay);
        战场单位 UD = battleUI_Sys.State.当前部署[全局X, 全局Y];
        if (数值== 0 || UD==null)
        {
            if (UD != null && UD.消灭印记)
            {
                动作控制器.Play(UnitDeadAnimProfix, 2);
            }
            yield break;
        }
        GameObject go = Instantiate(battleUI_Sys.Damprefab);
        Text t = go.GetComponentInChildren<Text>();
        // 3 shows "+3", and -2 shows "-2".
        t.text = (数值 > 0 ? "+" : string.Empty) + 数值;
        t.color = co;
        go.transform.SetParent(battleUI_Sys.公告位置.parent);
        // Placed 55 units above the cell's parent, at 1.5 scale.
        go.transform.position = landpoint.transform.parent.position + Vector3.up * 55;
        go.transform.localScale = Vector3.one * 1.5f;
        更新HP显示();

        if (数值 < 0)
        {
            SoundSys.播放音效组("受伤");
            动作控制器.SetTrigger("HighL");
            if (UD != null && UD.消灭印记)//消灭
            {
                // The death clip is played four frames after the HighL trigger, not in the same
                // frame.
                yield return 0;
                yield return 0;
                yield return 0;
                yield return 0;
                动作控制器.Play(UnitDeadAnimProfix, 2);
            }
        }
    }
    /// <summary>
    /// Animator state name for the death clip on layer 2.
    /// </summary>
    const string UnitDeadAnimProfix = "UnitDead";




    #endregion
    internal enum 格子区域状态
    {
        可使用,威胁范围,不可使用,治疗范围,异能触发,可攻击
    }
    #endregion
}
