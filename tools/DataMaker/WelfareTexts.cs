/*
 * The texts of the welfare panel (UIBoonForm, UISignItemForm, UIIntegrationForm,
 * UIMonthCardOfBoonForm) and of the tasks and achievements (TaskControl, TaskDetail,
 * AchievementControl).
 */
public static partial class DataMaker
{
    /// <summary>
    /// Each call pairs a Chinese text with its English text for the welfare panel and the task
    /// screens, and the calls run in a fixed order down the method.
    /// </summary>
    static void 写福利文本()
    {
        // Calls to L pass only the Chinese and English texts, with no separate key, unlike the 文本
        // calls.
        L("7日签到", "7-day sign-in");
        L("等级礼包", "Level gifts");
        L("积分兑换", "Points exchange");
        // Both languages keep the same {0} slot, so one value fills either one; for example, 120
        // gives "Points: 120".
        文本("拥有积分", "拥有积分：{0}", "Points: {0}");
        文本("领取条件", "领取条件：{0}积分", "Needs {0} points");
        L("领取全部奖励", "Claim all the rewards");
        L("选取一种奖励", "Pick one reward");
        L("请选择礼包后在领取", "Pick a gift first");
        L("月卡剩余时间", "Month card time left: ");
        L("未激活", "Not active");
        文本("随机传说卡奖励说明", "随机一张传说卡牌", "A random legendary card");
        文本("随机史诗卡奖励说明", "随机一张史诗卡牌", "A random epic card");
        L("达成对应条件将获得", "Reach the goal to get it");
        L("领取任务奖励失败", "The task reward could not be claimed");
        // These four keys share one pattern: a currency name followed by 图标tips提示.
        文本("活跃图标tips提示", "活跃度：完成每日任务获得，用于开启活跃宝箱", "Activity points: earned by daily tasks, they open the activity chests");
        文本("金币图标tips提示", "金币：可用于购买卡包", "Gold: buys card packs");
        文本("钻石图标tips提示", "钻石：可用于购买卡包", "Diamonds: buy card packs");
        文本("粉尘图标tips提示", "粉尘：可用于粉尘商铺", "Dust: buys cards in the dust shop");
    }
}
