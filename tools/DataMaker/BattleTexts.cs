/*
 * The texts of the battle screen (BattleUI_Sys, BattleStateClient): the swap, the deploy and round
 * notices, the units' tips (BattleState's 客户端提示单位静止异能 and 客户端中心提示), the burns and
 * the ends of a battle.
 */
public static partial class DataMaker
{
    /// <summary>
    /// L registers a key with its English, while 文本 registers a key with its Chinese and its
    /// English. "{n}" marks a placeholder filled in when the text is used, and "{n:0}" prints that
    /// number with no decimals. Some texts appear under two keys (paiku and 无牌库, 战斗_对手投降 and 对手投降),
    /// so a lookup by either key finds the same wording.
    /// </summary>
    static void 写战斗文本()
    {
        L("换牌", "Swap");
        L("对方换牌中请等待", "The opponent is swapping cards; please wait");
        L("保留或替换手牌", "Keep or swap your hand");
        文本("起手换牌时间限制", "保留或替换手牌（{0}秒）", "Keep or swap your hand ({0} s)");
        文本("战场录像回放换牌", "换牌{0}{1:0}秒", "Swap{0}{1:0} s");
        文本("战场录像回放", "第{0}回合{1}{2:0}秒", "Round {0}{1}{2:0} s");
        L("法力不足", "Not enough mana");
        L("双方部署结束", "Both players have deployed");
        L("部署时间还剩{0}秒", "{0} s left to deploy");
        L("第{0}回合开始", "Round {0} begins");
        L("最后{0}回合", "{0} rounds left");
        文本("头顶提示_先攻", "先攻", "First Strike");
        文本("头顶提示_穿透", "穿透", "Pierce");
        文本("头顶提示_践踏", "践踏", "Trample");
        文本("头顶提示_对玩家伤害", "对玩家伤害+{0}", "+{0} damage to the player");
        文本("头顶提示_护甲抵抗", "护甲抵抗{0}", "Armor blocks {0}");
        文本("头顶提示_免疫新单位伤害", "免疫新单位伤害", "Immune to new units");
        文本("异能提示_阵亡", "阵亡", "Died");
        文本("异能提示_我方烧卡", "烧掉一张卡牌，法力+1", "You burned a card: +1 mana");
        文本("异能提示_敌方烧卡", "对手烧掉了一张卡牌", "The enemy burned a card");
        L("失去卡牌：{0}", "Lost a card: {0}");
        文本("战场提示_手牌上限无法抓牌", "{0}的手牌已满，无法抓牌", "{0}'s hand is full: no card drawn");
        文本("战场提示_无牌可抓", "{0}的牌库已空，无牌可抓", "{0}'s deck is empty: no card drawn");
        文本("paiku", "{0}没有牌库，无法抓牌", "{0} has no deck: no card drawn");
        文本("无牌库", "{0}没有牌库，无法抓牌", "{0} has no deck: no card drawn");
        文本("战场提示_冰封生效阶段提示", "冰封生效", "The frost takes hold");
        文本("玩家投降", "{0}投降了", "{0} surrendered");
        文本("战斗_对手投降", "对手投降", "The opponent surrendered");
        L("对手投降", "The opponent surrendered");
        L("对手掉线", "The opponent disconnected");
        L("生命高的玩家获胜", "The player with more life wins");
        L("最终回合生命相同", "Equal life after the last round");
        L("平局", "Draw");
    }
}
