/*
 * Client-side battle state that replays rounds from per-round deployment records and forwards
 * BattleState's presentation hooks to the BattleUI_Sys it is given. 收到部署记录 stores each round's
 * record once. The deployment handlers count down the timer until the current round's record
 * exists, then reseed RD from it and show the opponent's plays. Records for later rounds raise
 * Time.timeScale to 3 until 回合开始阶段处理 reaches the last received round. Battle end waits for
 * GameMain.IsBattleOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleStateClient : BattleState
{
    BattleUI_Sys ClientUISys;
    bool 已发送确定进入房间消息;
    /// <summary>
    /// Tutorial flags, set in the constructor only for accounts with fewer than 5 challenges whose
    /// PlayerPrefs key is still 0. Each flag is cleared once its tutorial starts.
    /// </summary>
    bool 未教学我方生命;
    bool 未教学敌方生命;
    bool 未教学攻击玩家;
    bool 未教学单位互攻;
    /// <summary>
    /// Records keyed by round number: filled by 收到部署记录, read by 部署阶段通用处理, emptied by 重连初始化.
    /// </summary>
    Dictionary<int, 回合部署记录> 各回合部署记录表 = new Dictionary<int, 回合部署记录>();
    /// <summary>
    /// Round of the newest added record; 回合开始阶段处理 restores normal speed when 回合数 equals it.
    /// </summary>
    internal int 收到最后回合数;
    public static 战斗录像存档 战斗录像 = null;
    internal 战斗录像存档 录像存档;

    /// <summary>
    /// Each key is the account name plus a suffix, so tutorial completion is remembered per account
    /// on this device. Example: with 3 challenges and no "TuAtEa" key, 未教学单位互攻 starts true.
    /// </summary>
    public BattleStateClient(BattleUI_Sys Sys)
    {
        玩家状态[0] = new playBattleData(0);
        玩家状态[1] = new playBattleData(1);
        ClientUISys = Sys;
        未教学攻击玩家 = Player.玩家数据.总挑战次数 < 5 && PlayerPrefs.GetInt(ClientSetting.Account + "TuAtkpc", 0) == 0;//我方攻击玩家角色
        未教学单位互攻 = Player.玩家数据.总挑战次数 < 5 && PlayerPrefs.GetInt(ClientSetting.Account + "TuAtEa", 0) == 0;//于此同时，双方也在相互攻击
        未教学我方生命 = Player.玩家数据.总挑战次数 < 5 && PlayerPrefs.GetInt(ClientSetting.Account + "TuMeDam", 0) == 0;
        未教学敌方生命 = Player.玩家数据.总挑战次数 < 5 && PlayerPrefs.GetInt(ClientSetting.Account + "TuEnDam", 0) == 0;
    }

    public override void 等待玩家加入阶段处理(float d)
    {
        if (!已发送确定进入房间消息)
        {
            已发送确定进入房间消息 = true;
        }
    }

    public override void 战斗开始阶段处理()
    {
    }

    public override void 回合开始阶段处理()
    {
        ClientUISys.回合开始阶段处理();
        if (回合数 == 收到最后回合数)
        {
            Time.timeScale = 1;
        }
    }

    public override void 部署阶段处理()
    {
        部署阶段通用处理();
    }

    /// <summary>
    /// Resets speed and discards stored records so they are collected again from scratch.
    /// </summary>
    internal void 重连初始化()
    {
        Time.timeScale = 1;
        各回合部署记录表.Clear();
    }

    /// <summary>
    /// Shared by the deployment and own-end phases. If a record exists for 回合数, RD is reseeded from
    /// its seed. The opponent's burns and card uses are then picked by seat: local player 0 reads
    /// the 玩家2 fields, any other seat reads the 玩家1 fields. Without a record the countdown runs,
    /// and the Timer slider shows the share of 15 seconds left; for example, 6 s left gives 0.4.
    /// </summary>
    private void 部署阶段通用处理()
    {
        if (各回合部署记录表.ContainsKey(回合数))
        {
            var data = 各回合部署记录表[回合数];
            RD = new MersenneTwister(data.种子);
            ClientUISys.提示对方烧卡(ClientUISys.本机玩家编号 == 0 ? data.玩家2烧卡 : data.玩家1烧卡);
            ClientUISys.发现对方部署(ClientUISys.本机玩家编号 == 0 ? data.玩家2卡使用 : data.玩家1卡使用);
            ClientUISys.部署阶段结束();
        }
        else
        {
            部署剩余时间 -= Time.deltaTime;
            ClientUISys.Timer.value = (部署剩余时间 / 15);
        }
    }

    public override void 己方结束阶段处理()
    {
        部署阶段通用处理();
    }

    /// <summary>
    /// Returns true while a tutorial is already showing or when one starts here. The attack-player
    /// tutorial needs at least one front unit missing and a front unit owned by the local player.
    /// If both front units qualify, the left one wins because it is checked last. tx is 3 when that
    /// unit's X is below 3, otherwise 0, and ty is its Y. With no local front unit it returns false
    /// and keeps the flag for a later attack.
    /// </summary>
    protected override bool 攻击前教学中(战场单位 右方最前排单位, 战场单位 左方最前排单位)
    {
        if (ClientUISys.教学中)
        {
            return true;
        }
        if (未教学攻击玩家)
        {
            if (右方最前排单位 == null || 左方最前排单位 == null)
            {
                var tx = 0;
                var ty = 0;
                ClientUISys.教学中格子A = null;
                if (右方最前排单位 != null && 右方最前排单位.所属玩家INDEX == ClientUISys.本机玩家编号)
                {
                    ClientUISys.教学中格子A = (ClientUISys.CellsGird[右方最前排单位.X, 右方最前排单位.Y]);
                    ty = 右方最前排单位.Y; tx = 右方最前排单位.X < 3 ? 3 : 0;
                }
                if (左方最前排单位 != null && 左方最前排单位.所属玩家INDEX == ClientUISys.本机玩家编号)
                {
                    ClientUISys.教学中格子A = (ClientUISys.CellsGird[左方最前排单位.X, 左方最前排单位.Y]);
                    ty = 左方最前排单位.Y; tx = 左方最前排单位.X < 3 ? 3 : 0;
                }
                if (ClientUISys.教学中格子A == null)
                {
                    return false;
                }
                未教学攻击玩家 = false;
                ClientUISys.开始教学攻击玩家(tx, ty);
                return true;
            }
        }
        // The mutual-attack tutorial needs both front units. It flashes both cells for 9999
        // seconds, sets 教学点击延迟 to 0.5 and writes the "TuAtEa" key so this account does not see it
        // again.
        if (未教学单位互攻 && 右方最前排单位 != null && 左方最前排单位 != null)
        {
            ClientUISys.教学中格子A = (ClientUISys.CellsGird[右方最前排单位.X, 右方最前排单位.Y]);
            ClientUISys.教学中格子B = (ClientUISys.CellsGird[左方最前排单位.X, 左方最前排单位.Y]);

            ClientUISys.Tuto.ResetTrigger("Tutoria");
            ClientUISys.教学点击延迟 = 0.5f;
            ClientUISys.Tuto.Play("AtkEach");
            ClientUISys.教学中格子A.异能时闪动(9999, BattleCell.格子区域状态.威胁范围);
            ClientUISys.教学中格子B.异能时闪动(9999, BattleCell.格子区域状态.威胁范围);
            未教学单位互攻 = false;
            PlayerPrefs.SetInt(ClientSetting.Account + "TuAtEa", 1);
            ClientUISys.教学中 = true;
            return true;
        }
        return false;
    }

    public override void 单位阶段结束处理()
    {
        ClientUISys.ArmAnimator[0].SetBool("撞击中", false);
        ClientUISys.ArmAnimator[1].SetBool("撞击中", false);
    }

    /// <summary>
    /// At most one life tutorial starts per call: first the local player's, then the opponent's,
    /// once that side's 生命 is below 25. Such a call returns before the phase change, so moving to
    /// 回合开始阶段 waits for a later call. Once 回合数 reaches 最大回合数, the phase is left unchanged.
    /// </summary>
    public override void 对垒结束阶段处理()
    {
        if (未教学我方生命 && ClientUISys.本地玩家数据.生命 < 25)
        {
            ClientUISys.开始我方生命教学();
            未教学我方生命 = false;
            return;
        }
        if (未教学敌方生命 && ClientUISys.敌对玩家数据.生命 < 25)
        {
            ClientUISys.开始敌方生命教学();
            未教学敌方生命 = false;
            return;
        }
        if (回合数 < 最大回合数)
        {
            当前阶段 = 游戏阶段.回合开始阶段;
            阶段经过时间 = 0;
        }
    }

    /// <summary>
    /// Keeps the settlement wait panel shown until GameMain.IsBattleOver is set, for example by
    /// 游戏结束. It then resets the flag, marks the player as out of battle and starts the win or loss
    /// coroutine. If neither 已获胜 nor 已失败 is set, nothing more runs.
    /// </summary>
    public override void 战斗结束阶段处理()
    {
        if (!GameMain.IsBattleOver)
        {
            ClientUISys.SettlementWait.SetActive(true);
            return;
        }
        Player.是否在战斗中 = false;
        ClientUISys.SettlementWait.SetActive(false);
        GameMain.IsBattleOver = false;
        Debug.Log("战斗结束阶段处理  " + GameMain.IsBattleOver);
        if (ClientUISys.已获胜)
        {
            ClientUISys.StartCoroutine(ClientUISys.获胜());
            return;
        }
        if (ClientUISys.已失败)
        {
            ClientUISys.StartCoroutine(ClientUISys.失败());
            return;
        }
    }

    public override void 治疗单位表现(战场单位 target, int heal, float 动画时间)
    {
        // A null target or zero heal shows nothing.
        if (target == null || heal == 0)
        {
            return;
        }
        ClientUISys.CellsGird[target.X, target.Y].POPHEAL(heal, 动画时间);
    }

    public override void 死亡处理表现(战场单位 ut)
    {
        ClientUISys.CellsGird[ut.X, ut.Y].单位消失表现(ut.单位模版.死亡表现, 0, 0);
    }

    public override void 显示生成单位(int Id, int X, int Y, float 结算延迟, 单位生成表现枚举 方式)
    {
        ClientUISys.CellsGird[X, Y].实施单位部署(Id, 结算延迟, 方式);
    }

    public override void 拳头相撞动画()
    {
        ClientUISys.拳头相撞动画开始();
    }

    /// <summary>
    /// In replay mode the destruction animation plays for the seat other than 获胜方; for example, 获胜方
    /// 0 gives 1. Setting IsBattleOver together with the end phase lets 战斗结束阶段处理 go on.
    /// </summary>
    public override void 游戏结束(int 获胜方, 游戏结束原因 res = 游戏结束原因.玩家生命为0)
    {
        if (录像回放)
        {
            ClientUISys.拳头毁灭动画(1 - 获胜方);
        }
        GameMain.IsBattleOver = true;
        Debug.Log("    游戏结束   ");
        当前阶段 = 游戏阶段.战斗结束阶段;
    }

    public override void 失去手牌客户端表现(playBattleData 玩家u, int GUID, 失去卡牌表现枚举 表现方式, float 延迟)
    {
        ClientUISys.失去卡牌(GUID, 玩家u.Index, 表现方式, 延迟);
    }

    public override void 客户端表现额外法力(int 所属玩家INDEX, int 额外法力, int x, int y)
    {
        ClientUISys.表现额外法力(所属玩家INDEX, 额外法力, x, y);
    }

    public override void 更新单位显示(战场单位 ut, float 结算延迟)
    {
        ClientUISys.CellsGird[ut.X, ut.Y].延迟更新HP显示(结算延迟);
    }

    public override void 玩家受伤表现(int dam, int pindex, float 结算延迟, string 类型)
    {
        ClientUISys.国王受伤(pindex, dam, 结算延迟);
    }

    /// <summary>
    /// Damage is passed negated, so 5 damage pops as -5.
    /// </summary>
    public override void 单位受伤表现(int dam, 战场单位 target, float 结算延迟)
    {
        ClientUISys.CellsGird[target.X, target.Y].POPDam(-dam, 结算延迟);
    }

    public override void 单位行动表现(战场单位 atker, 攻击动作枚举 动作, float 动作延迟 = 0)
    {
        ClientUISys.CellsGird[atker.X, atker.Y].攻击动作(动作, 动作延迟);
    }

    public override void 客户端获得卡牌表现(int pINDEX, 手牌 card, float 延迟, 获得卡牌表现枚举 表现方式)
    {
        ClientUISys.获得卡牌表现(pINDEX, card, 表现方式, 延迟);
    }

    public override void 表现异能产生卡牌(Vect 触发格, int ID, float 延迟)
    {
        ClientUISys.StartCoroutine(ClientUISys.表现异能产生卡牌(触发格, ID, 延迟));
    }

    public override void 客户端恢复法力表现(int index, int 剩余法力)
    {
        ClientUISys.每轮法力回复表现(index, 剩余法力);
    }

    public override void 单位离场表现(战场单位 ut, float 表现延迟时间, 单位离场表现枚举 表现方式)
    {
        ClientUISys.CellsGird[ut.X, ut.Y].单位消失表现(表现方式, 表现延迟时间, ut.ID);
    }

    public override void 表现复制单位到手牌(战场单位 ut, float 算出延迟时间)
    {
        ClientUISys.StartCoroutine(ClientUISys.表现克隆卡牌(ut.X, ut.Y, ut.ID, 算出延迟时间));
    }

    public override void 心灵操控表现(战场单位 ut, int x, int y, float 结算延迟)
    {
        ClientUISys.心灵操控表现(ut, x, y, 结算延迟);
    }

    /// <summary>
    /// An empty or null effect ID skips silently. If no "Fx/" prefab is found, an error is logged
    /// and the effect is skipped.
    /// </summary>
    public override void 客户端表现对目标特效(int PCindex, string 特效ID, int 触发坐标X, int 触发坐标Y, int 目标x, int 目标y, float 结算延迟)
    {
        if (string.IsNullOrEmpty(特效ID))
        {
            return;
        }
        var fxT = GameDatas.UseObject("Fx/" + 特效ID);
        if (fxT == null)
        {
            Debug.LogError(特效ID + " 没有该特效预制件");
            return;
        }
        ClientUISys.StartCoroutine(ClientUISys.表现对目标特效(PCindex, fxT, 触发坐标X, 触发坐标Y, 目标x, 目标y, 结算延迟));
    }

    /// <summary>
    /// A repeated round number is ignored and the first record is kept. A record for a round ahead
    /// of 回合数 switches to triple speed so the client catches up. 收到最后回合数 changes only for new
    /// rounds.
    /// </summary>
    internal void 收到部署记录(回合部署记录 回合部署记录)
    {
        if (各回合部署记录表.ContainsKey(回合部署记录.回合数))
        {
            return;
        }
        else
        {
            收到最后回合数 = 回合部署记录.回合数;
            if (回合部署记录.回合数 > 回合数)
            {
                Time.timeScale = 3;
            }
            各回合部署记录表.Add(回合部署记录.回合数, 回合部署记录);
        }
    }

    /// <summary>
    /// RD is reseeded before 执行换卡 so the change runs from the given seed.
    /// </summary>
    internal void updateServerSeed(换牌标记 data)
    {
        RD = new MersenneTwister(data.seed);
        执行换卡(data.guids, 玩家状态[data.玩家index]);
    }

    public override void 客户端表现特效(int 触发坐标X, int 触发坐标Y, int PCindex, string 特效ID)
    {
        if (string.IsNullOrEmpty(特效ID))
        {
            return;
        }
        var fxT = GameDatas.UseObject("Fx/" + 特效ID);
        if (fxT == null)
        {
            Debug.LogError(特效ID + " 没有该特效预制件");
            return;
        }
        ClientUISys.StartCoroutine(ClientUISys.表现对目标特效(PCindex, fxT, 触发坐标X, 触发坐标Y, 触发坐标X, 触发坐标Y, 0));
    }

    public override void 弃牌提示(int PCindex, float delay, dCard 相关卡牌)
    {
        ClientUISys.StartCoroutine(延迟弃牌提示(PCindex, delay, 相关卡牌));
    }

    /// <summary>
    /// Waits delay seconds first. With no card, the icon is null and the name is empty. The hint
    /// goes to the local or enemy side by comparing pCindex with the local player number.
    /// </summary>
    IEnumerator 延迟弃牌提示(int pCindex, float delay, dCard 相关卡牌)
    {
        yield return new WaitForSeconds(delay);
        Sprite icon = null;
        string cardName = "";
        if (相关卡牌 != null)
        {
            icon = GameDatas.UseSprite(相关卡牌.图片精灵);
            cardName = LanguageTool.GetTextByKey("Name" + 相关卡牌.ID);
        }
        if (pCindex == ClientUISys.本机玩家编号)
        {
            ClientUISys.我方异能提示(LanguageTool.GetTextByKey("失去卡牌：{0}", cardName), 0.5F, icon, 相关卡牌, null, null, 异能提示类型.弃牌);
        }
        else
        {
            ClientUISys.敌方异能提示(LanguageTool.GetTextByKey("失去卡牌：{0}", cardName), 0.5F, icon, 相关卡牌, null, null, 异能提示类型.弃牌);
        }
    }

    /// <summary>
    /// Shortens the shown duration by 0.1 s for every flash and the hint; for example, 1.0 becomes
    /// 0.9. 弃牌 hints skip all cell flashing. An 进场效果 card flashes its trigger cell, as a unit if
    /// one is deployed there.
    /// </summary>
    public override void 客户端表现结算效应(int 触发坐标X, int 触发坐标Y, int PCindex, string 说明, int 说明参数, float 持续时间, dCard 相关卡牌, List<Vect> 影响区域 = null, 异能提示类型 type = 异能提示类型.烧卡)
    {
        持续时间 -= 0.1f;
        if (type != 异能提示类型.弃牌)
        {
            if (相关卡牌 != null && 相关卡牌.类型 == 卡牌类型.进场效果)
            {
                var cell = ClientUISys.CellsGird[触发坐标X, 触发坐标Y];
                if (当前部署[触发坐标X, 触发坐标Y] != null)
                    cell.异能时闪动单位(持续时间, true);
                else
                    cell.异能时闪动(持续时间, BattleCell.格子区域状态.可使用);
                // A one-point area equal to the trigger cell is emptied so that cell is not
                // flashed twice. This edits the caller's list, which is also passed to the hint
                // below.
                if (影响区域 != null && 影响区域.Count == 1)
                {
                    影响区域.RemoveAll((x) => { return x.X == 触发坐标X && x.Y == 触发坐标Y; });
                }
            }
            if (影响区域 != null)
            {
                // 有益 effects mark the area as 可攻击; all other types mark it as 威胁范围.
                foreach (var point in 影响区域)
                {
                    ClientUISys.CellsGird[point.X, point.Y].异能时闪动单位(持续时间, false);//影响范围上执行单位闪动
                    ClientUISys.CellsGird[point.X, point.Y].异能时闪动(持续时间, type == 异能提示类型.有益 ? BattleCell.格子区域状态.可攻击 : BattleCell.格子区域状态.威胁范围);//影响范围标记
                }
            }
        }
        // The icon comes from the card, else from the unit deployed at the trigger cell, else
        // stays null.
        Sprite icon = null;
        if (相关卡牌 != null)
        {
            icon = GameDatas.UseSprite(相关卡牌.图片精灵);
        }
        else if (当前部署[触发坐标X, 触发坐标Y] != null)
        {
            icon = GameDatas.UseSprite(当前部署[触发坐标X, 触发坐标Y].单位模版.图片精灵);
        }
        string tips = LanguageTool.GetTextByKey(说明, 说明参数);
        if (PCindex == ClientUISys.本机玩家编号)
        {
            ClientUISys.我方异能提示(tips, 持续时间, icon, 相关卡牌, new Vect(触发坐标X, 触发坐标Y), 影响区域, type);
        }
        else
        {
            ClientUISys.敌方异能提示(tips, 持续时间, icon, 相关卡牌, new Vect(触发坐标X, 触发坐标Y), 影响区域, type);
        }
    }

    public override void 客户端提示单位静止异能(int x, int y, string text, float 结算延迟, params object[] ps)
    {
        ClientUISys.CellsGird[x, y].PopText(LanguageTool.GetTextByKey(text, ps), 结算延迟);
    }

    /// <summary>
    /// The card tip appears on the left for the local player and on the right otherwise. It closes
    /// after 90% of 持续时间; for example, 2 s gives 1.8 s.
    /// </summary>
    public override void 客户端提示使用法术(dCard 相关卡牌, playBattleData owenPlayer, int 触发坐标X, int 触发坐标Y, float 持续时间)
    {
        ClientUISys.ShowCardTip(相关卡牌, owenPlayer == ClientUISys.本地玩家数据 ? Vector3.left : Vector3.right);
        ClientUISys.生产法术提示(相关卡牌, owenPlayer, 触发坐标X, 触发坐标Y);
        ClientUISys.StartCoroutine(延迟消除法术提示(持续时间 * .9f));
    }

    IEnumerator 延迟消除法术提示(float delay)
    {
        yield return new WaitForSeconds(delay);
        ClientUISys.CloseCardTip();
    }

    public override void 客户端表现烧卡(int pINDEX, int item)
    {
        dCard card = DBtools.GetCardMod(item);
        if (pINDEX == ClientUISys.本机玩家编号)
        {
            ClientUISys.我方异能提示(LanguageTool.GetTextByKey("异能提示_我方烧卡"), 1
                , GameDatas.UseSprite(card.图片精灵), card, null, null, 异能提示类型.烧卡);
        }
        else
        {
            ClientUISys.敌方异能提示(LanguageTool.GetTextByKey("异能提示_敌方烧卡"), 1,
                GameDatas.UseSprite(card.图片精灵), card, null, null, 异能提示类型.烧卡);
        }
    }

    public override void 客户端中心提示(string text, params object[] ps)
    {
        ClientUISys.Pop中心提示(LanguageTool.GetTextByKey(text, ps));
    }

    public override void 客户端表现冰封格子(int x, int y, float 延迟)
    {
        ClientUISys.CellsGird[x, y].冰封格子(延迟, true);
    }

    /// <summary>
    /// The hand card is found by GUID in the local or enemy hand, chosen by comparing p with the
    /// local player's data.
    /// </summary>
    public override void 客户端表现暴露卡牌(int seeguid, playBattleData p, float delay)
    {
        if (p == ClientUISys.本地玩家数据)
        {
            ClientUISys.MyHandCards[seeguid].发现(delay);
        }
        else
        {
            ClientUISys.EmHandCards[seeguid].发现(delay);
        }
    }

    public override void 客户端更新手牌费用(playBattleData p, 手牌 item)
    {
        if (p == ClientUISys.本地玩家数据)
        {
            ClientUISys.MyHandCards[item.GUID].更新法力(item);
        }
        else
        {
            ClientUISys.EmHandCards[item.GUID].更新法力(item);
        }
    }

    public override void 换牌阶段结束处理()
    {
    }

    /// <summary>
    /// Remaining change time is truncated to whole seconds, so 4.8 shows 4.
    /// </summary>
    public override void 换牌阶段处理()
    {
        ClientUISys.CardChangeBegin();
        ClientUISys.setChangeTime((int)换牌剩余时间);
    }

    public override void 换牌录像处理(playBattleData 换卡玩家, int CardGuid)
    {
    }

    public override void 换牌阶段摸牌后同步状态(int index)
    {
    }
}
