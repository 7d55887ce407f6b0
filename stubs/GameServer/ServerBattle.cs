// The game server's stand-in: the game's own BattleState run on the server. Its presentation members
// do nothing; 推进 runs the phases at once until the battle waits for the players, so the server
// reaches the result the clients reach from the same seeds and records.
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

public class ServerBattle : BattleState
{
    public int 获胜方 = -1;
    public 游戏结束原因 结束原因;

    public ServerBattle()
    {
        玩家状态[0] = new playBattleData(0);
        玩家状态[1] = new playBattleData(1);
    }

    /// <summary>Runs the phases until a deployment phase, the wait for the players' swaps, or the end.</summary>
    public void 推进()
    {
        while (当前阶段 != 游戏阶段.部署阶段 && 当前阶段 != 游戏阶段.战斗结束阶段)
        {
            bool 换牌 = 当前阶段 == 游戏阶段.换牌阶段 && 存在换牌阶段;
            // The swap phase draws the hands at once and keeps no clock here: the room ends it.
            经过时间(换牌 ? 0 : 10, 0, int.MaxValue);
            if (换牌 && 当前阶段 == 游戏阶段.换牌阶段)
                return;
        }
    }

    /// <summary>The board as 战场状态 carries it (a copy): the start, and each round for replays.</summary>
    public 战场状态 快照(int seed)
    {
        var s = new 战场状态
        {
            阶段 = 当前阶段, 回合数 = 回合数, Seed = seed, 卡牌流水号 = 卡牌流水号, 是否存在换牌阶段 = 存在换牌阶段,
            p0Deck = 玩家状态[0].Deck, p1Deck = 玩家状态[1].Deck,
            p0Lib = 玩家状态[0].CardInLib, p1Lib = 玩家状态[1].CardInLib,
            p0Hand = 玩家状态[0].CardInHand.Values.ToList(), p1Hand = 玩家状态[1].CardInHand.Values.ToList(),
            p0mana = 玩家状态[0].剩余法力, p1mana = 玩家状态[1].剩余法力, p0Life = 玩家状态[0].生命, p1Life = 玩家状态[1].生命,
        };
        foreach (战场单位 u in 当前部署)
            if (u != null)
                s.战场中单位.Add(new 战场单位原数据
                {
                    ID = u.ID, X = u.X, Y = u.Y, 生命 = u.数据.生命, TEs = u.已触发效应,
                    Buff = u.Buff列表.GroupBy(b => b.ID).ToDictionary(g => g.Key, g => g.Count()),
                });
        for (int y = 0; y < 3; y++)
            for (int x = 0; x < 6; x++)
                s.格子状态[y * 6 + x] = 格子状态[x, y];
        return Serializer.DeepClone(s);
    }

    public override void 游戏结束(int 获胜方, 游戏结束原因 res = 游戏结束原因.玩家生命为0)
    {
        this.获胜方 = 获胜方;
        结束原因 = res;
        当前阶段 = 游戏阶段.战斗结束阶段;
    }

    public override void 对垒结束阶段处理()
    {
        if (回合数 < 最大回合数)
        {
            当前阶段 = 游戏阶段.回合开始阶段;
            阶段经过时间 = 0;
        }
    }

    public override void 等待玩家加入阶段处理(float deltaTime) { }
    public override void 战斗开始阶段处理() { }
    public override void 换牌阶段处理() { }
    public override void 换牌阶段结束处理() { }
    public override void 回合开始阶段处理() { }
    public override void 部署阶段处理() { }
    public override void 己方结束阶段处理() { }
    public override void 单位阶段结束处理() { }
    public override void 战斗结束阶段处理() { }
    public override void 换牌阶段摸牌后同步状态(int index) { }
    public override void 换牌录像处理(playBattleData 换卡玩家, int CardGuid) { }
    public override void 玩家受伤表现(int dam, int pindex, float 结算延迟, string 类型) { }
    public override void 单位受伤表现(int dam, 战场单位 target, float 结算延迟) { }
    public override void 单位行动表现(战场单位 atker, 攻击动作枚举 动作, float 延迟时间 = 0f) { }
    public override void 更新单位显示(战场单位 ut, float 结算延迟) { }
    public override void 拳头相撞动画() { }
    public override void 客户端更新手牌费用(playBattleData p, 手牌 item) { }
    public override void 客户端中心提示(string text, params object[] ps) { }
    public override void 客户端获得卡牌表现(int pINDEX, 手牌 card, float 延迟, 获得卡牌表现枚举 表现方式) { }
    public override void 客户端恢复法力表现(int index, int 剩余法力) { }
    public override void 客户端表现烧卡(int v, int item) { }
    public override void 客户端提示使用法术(dCard 相关卡牌, playBattleData owenPlayer, int 触发坐标X, int 触发坐标Y, float 提示时间) { }
    public override void 客户端表现对目标特效(int index, string 目标格特效ID, int 触发坐标X, int 触发坐标Y, int x, int y, float 结算延迟) { }
    public override void 心灵操控表现(战场单位 ut, int x, int y, float 结算延迟) { }
    public override void 客户端表现特效(int 触发坐标X, int 触发坐标Y, int index, string 触发特效ID) { }
    public override void 客户端表现结算效应(int 触发坐标X, int 触发坐标Y, int index, string 说明, int 说明参数, float 持续时间, dCard 相关卡牌, List<Vect> 影响区域 = null, 异能提示类型 type = 异能提示类型.烧卡) { }
    public override void 客户端表现暴露卡牌(int seeguid, playBattleData p, float delay) { }
    public override void 客户端提示单位静止异能(int x, int y, string key, float 结算延迟, params object[] ps) { }
    public override void 客户端表现冰封格子(int x, int y, float v) { }
    public override void 治疗单位表现(战场单位 target, int heal, float 动画时间) { }
    public override void 死亡处理表现(战场单位 ut) { }
}
