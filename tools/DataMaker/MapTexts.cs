/*
 * The texts of the campaign's maps (EntryWar, WarMap, BattleItem): the unlock and fighting
 * conditions, the challenge stages and the energy.
 */
public static partial class DataMaker
{
    static void 写战役地图文本()
    {
        L("解锁条件", "To unlock");
        L("解锁条件:", "To unlock:");
        // \n starts a second line. {0} is the number of wins needed and {1} is the current count.
        文本("小岛解锁次数", "赢得本战役{0}场战斗后解锁\n当前：{1}", "Unlocks after {0} wins in this campaign\nNow: {1}");
        // In both languages {0} names the cards and {1} counts them, whatever order the words put
        // them in.
        文本("战役解锁条件", "拥有{1}张{0}卡牌后解锁", "Unlocks when you own {1} {0} cards");
        L("拥有{0}卡牌{1}张", "Own {1} {0} cards");
        文本("卡组中卡牌数量要求", "卡组中需要{1}张{0}卡牌", "The deck needs {1} {0} cards");
        文本("参战条件_有", "参战条件：卡组中至少{1}张{0}卡牌", "To fight: at least {1} {0} cards in the deck");
        文本("参战条件_无", "参战条件：无", "To fight: any deck");
        L("无法挑战：卡组中{0}卡牌需要≥{1}张", "Cannot fight: the deck needs at least {1} {0} cards");
        L("挑战关", "Challenge stage");
        文本("挑战关提示", "挑战关的守卫更强大，击败它们可获得更多奖励。", "The guards of a challenge stage are stronger, and beating them gives more rewards.");
        // These are the energy texts. The cost of 1 per campaign battle is written into the key
        // itself.
        L("每场PVE战斗消耗1点活力值", "Each campaign battle costs 1 energy");
        L("活力值恢复倒计时", "Next energy in ");
        文本("气球刷新倒计时", "气球刷新倒计时：{0}", "Next balloon in {0}");
        L("活力值不够", "Not enough energy");
        L("卡组异常,暂时无法挑战", "Something is wrong with the deck; you cannot fight now");
        L("请求挑战关卡失败", "The stage could not be started");
    }
}
