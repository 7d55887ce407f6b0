/*
 * The texts of the events page (SceneTournament, Tournament), the vault, the limited event
 * (BoxTour, BoxDeckbd), the weekly tournament (weekTour, weekAwardItem), the star ocean
 * (PveTournament, PveTourItem), PvP and its matching (PvpControl, PvpDeck) and the rank lists.
 */
public static partial class DataMaker
{
    /// <summary>
    /// Only calls L and 文本, registering texts for the event, vault, limited-event, weekly,
    /// star-ocean and PvP screens, and writes no file.
    /// </summary>
    static void 写活动文本()
    {
        L(赛事类型.眠龙飞舞.ToString(), "Sleeping Dragon");
        L(赛事类型.金库争夺.ToString(), "The Vault");
        // Both 赛事类型 values get the same rule text. Its key is the enum name plus "规则", for example
        // "金库争夺规则".
        foreach (赛事类型 金库 in new[] { 赛事类型.眠龙飞舞, 赛事类型.金库争夺 })
            文本(金库 + "规则", "卡组战力达到要求即可参加，连胜越多奖励越多，每天可失败的次数有限。", "Decks of the required power may enter; the longer the winning streak, the bigger the reward; losses are limited each day.");
        // The modes' names (PvpControl, the replays' mode)
        L(匹配类型枚举.娱乐赛.ToString(), "Casual");
        L(匹配类型枚举.积分赛.ToString(), "Ranked");
        L(匹配类型枚举.段位赛.ToString(), "League");
        // 文本 lets the key differ from the Chinese text. The PVE page is keyed "PVE" but shows 战役,
        // and 流星拳赛 shows 魔盒对决.
        文本(战斗前页面类型.PVE.ToString(), "战役", "Campaign");
        L(战斗前页面类型.金库.ToString(), "Vault");
        文本(战斗前页面类型.流星拳赛.ToString(), "魔盒对决", "Magic Box duel");
        L(战斗前页面类型.星海.ToString(), "Star ocean");
        L(战斗前页面类型.周赛.ToString(), "Weekly tournament");
        L("挑战者", "Challenger");
        // The match results the screens show by their name after a prefix, as the server sends them
        文本("匹配周赛结果_" + 匹配周赛结果.匹配取消, "匹配已取消", "Matching cancelled");
        文本("匹配周赛结果_" + 匹配周赛结果.未到开放时间, "周赛尚未开放", "The weekly tournament is not open yet");
        文本("匹配周赛结果_" + 匹配周赛结果.套牌不合法, "卡组须有两个种族，且都未被淘汰", "The deck needs two races, neither of them eliminated");
        文本("匹配金库结果_" + 匹配金库结果.未到开放时间, "金库尚未开放", "The vault is not open yet");
        文本("匹配金库结果_" + 匹配金库结果.套牌不合法, "卡组战力不足，无法参加金库争夺", "The deck's power is too low for the vault");
        文本("匹配金库结果_" + 匹配金库结果.失败次数到上限, "今日可失败次数已用完", "You have no losses left today");
        文本("匹配限制赛结果_" + 匹配限制赛结果.匹配取消, "匹配已取消", "Matching cancelled");
        文本("匹配限制赛结果_" + 匹配限制赛结果.未到开放时间, "魔盒对决尚未开放", "The Magic Box duel is not open yet");
        文本("匹配限制赛结果_" + 匹配限制赛结果.未参赛, "你尚未报名魔盒对决", "You have not entered the Magic Box duel");
        文本("匹配限制赛结果_" + 匹配限制赛结果.套牌不合法, "请先开完魔盒，并保存20张的卡组", "Open all your boxes and save your 20-card deck first");
        文本("限制赛_参赛结果_" + 限制赛_参赛结果.活力不足, "活力不足无法报名魔盒对决", "Not enough energy to enter the Magic Box duel");
        文本("限制赛_参赛结果_" + 限制赛_参赛结果.已在参赛中, "你已经参加魔盒对决中", "You are already in the Magic Box duel");
        文本("限制赛_开启魔盒结果枚举_" + 限制赛_开启魔盒结果枚举.没有可开的魔盒, "没有可开的魔盒", "No box left to open");
        文本("请求挑战星海结果_" + 请求挑战星海结果枚举.套牌不合法, "卡组须有两个种族，且最高战力达到星海的要求", "The deck needs two races, and your best power must reach the star ocean's requirement");
        文本("请求挑战星海结果_" + 请求挑战星海结果枚举.种族不可用, "卡组中有今日无法在星海出战的种族", "A race of the deck cannot fight in the star ocean today");
        文本("请求挑战星海结果_" + 请求挑战星海结果枚举.已全部通关, "今日星海已全部通关", "You have cleared the whole star ocean today");
        // BoxDeckbd's warning for a deck of 3 races or more (seven races have cards)
        for (int 种族数 = 3; 种族数 <= 7; 种族数++)
            文本(种族数 + "种族惩罚", "种族惩罚：卡组含" + 种族数 + "个种族", "Race penalty: " + 种族数 + " races in the deck");
        // {0} takes the deck power needed to enter.
        文本(赛事类型.眠龙飞舞 + "描述", "金库争夺：卡组战力达到{0}即可参加，连胜越多奖励越多。", "The vault: decks with a power of {0} or more may enter; the longer the winning streak, the bigger the reward.");
        L("活动开启倒计时{0}", "Opens in {0}");
        // The English of this text and the next ends in a space, so whatever is placed after it
        // stays apart.
        L("活动结束倒计时", "Ends in ");
        L("活动开放倒计时", "Opens in ");
        L("活动进行中", "In progress");
        L("活动未开放", "The event is not open");
        L("尚未开放", "Not open yet");
        L("开放时间", "Open hours");
        L("全天开放", "Open all day");
        L("进入赛场", "Enter the arena");
        L("搜索对手", "Searching for an opponent");
        L("搜索对手...", "Searching for an opponent...");
        // {0} takes the expected wait in seconds.
        文本("匹配预计时间", "预计等待{0}秒", "About {0} s to wait");
        L("匹配对手超时", "No opponent found in time");
        L("未找到对手", "No opponent found");
        L("已被淘汰", "Eliminated");
        L("战斗结果", "Battle result");
        L("恭喜您获得了以下奖励", "You won these rewards");
        文本("金库提醒", "金库争夺：连胜越多奖励越多，每天可失败的次数有限。", "The vault: the longer the winning streak, the bigger the reward; losses are limited each day.");
        文本("金库失败", "挑战失败，今日还可失败{0}次", "You lost; {0} more losses allowed today");
        文本("金库失败完毕", "今日可失败次数已用完", "You have no losses left today");
        文本("金库战力限制", "卡组战力达到{0}才能参加", "A deck power of {0} is needed to enter");
        L("卡牌不足无法挑战", "Not enough cards to fight");
        L("今日金库中你已登顶，无法参与比赛", "You already reached the top of the vault today");
        L("今日可失败次数已用完", "You have no losses left today");

        文本("报名魔盒对决说明", "报名魔盒对决需消耗活力：用开出的卡牌组成卡组参赛，失败次数用完时比赛结束。是否报名？",
            "Entering the Magic Box duel costs energy: you build a deck from the boxes you open and fight until your losses run out. Enter?");
        L("你已经参加魔盒对决中", "You are already in the Magic Box duel");
        L("活力不足无法报名魔盒对决", "Not enough energy to enter the Magic Box duel");
        文本("限制赛_报名成功后说明", "报名成功！打开魔盒获得卡牌，组成你的卡组。", "You are in! Open the boxes to get cards and build your deck.");
        // This text and the next both hold the limited event's deck at 20 cards.
        文本("限制赛_第一次替换卡牌教学说明", "把新卡牌放入卡组替换原有的卡牌，卡组须保持20张。", "Put new cards into the deck in place of old ones; the deck must keep 20 cards.");
        L("卡组必须保持20张", "The deck must keep 20 cards");
        L("你确定不替换任何卡牌保存吗？(新卡牌都会被放弃)", "Save without swapping any card? (The new cards will be given up)");
        L("替换卡组失败", "The deck could not be changed");
        L("魔盒解锁卡牌数量达到{0}", "Unlocks when you own {0} cards");
        L("魔盒解锁等级达到{0}", "Unlocks at level {0}");
        // {0} takes minutes and {1} takes seconds.
        文本("活动倒计时2参数", "剩余{0}分{1}秒", "Ends in {0} min {1} s");
        // The key itself contains "{0}", so it must be looked up with the braces written exactly
        // as here.
        文本("魔盒赛前2败提示{0}", "你已失败{0}次", "Losses so far: {0}");
        文本("魔盒赛第三败提示", "失败次数已用完，本次魔盒对决结束。", "Your losses are used up: this Magic Box duel is over.");
        L("宝箱中奖励金币{0}", "The chest holds {0} gold");
        L("宝箱中奖励粉尘{0}", "The chest holds {0} dust");
        L("宝箱中奖励体力{0}", "The chest holds {0} energy");
        L("宝箱中奖励卡牌", "The chest holds a card");

        // These are the weekly tournament's texts. The last three name the first three places.
        L("周赛开放时间为", "The weekly tournament opens:");
        L("未到周赛开放日", "The weekly tournament is not open today");
        L("本轮倒计时", "This round ends in ");
        L("下轮倒计时", "Next round in ");
        L("周赛获胜", "You won!");
        文本("当前勋章数", "当前勋章数：{0}", "Medals: {0}");
        L("周赛种族复活", "A race is back");
        L("周赛种族被淘汰", "Races eliminated");
        L("周赛获得排名{0}奖励", "The reward for rank {0}");
        文本("周赛榜单提示", "周赛进行中，榜单将在比赛结束后显示", "The list shows once the weekly tournament is over");
        L("冠军", "Champion");
        L("亚军", "Runner-up");
        L("季军", "Third place");

        文本("星海刷新时间", "星海每天刷新", "The star ocean changes every day");
        文本("远征星海规则", "依次击败星海中各岛屿的守卫即可获得奖励。", "Beat the guards of the star ocean's islands one after another for rewards.");
        L("星海已刷新", "The star ocean has changed");
        L("前往噩梦星海的大门将于明日开启", "The gate to the Nightmare Sea opens tomorrow");
        L("前往地狱星海的大门将于明日开启", "The gate to the Infernal Sea opens tomorrow");
        L("参战卡组数量不足", "The deck holds too few cards to fight");
        // The English of these two texts starts and ends with a space, so a number placed between
        // them stays spaced.
        L("完成", "Complete ");
        L("场", " wins");

        // These are the PvP and matching texts. {0} in the power texts is the required deck power,
        // and "{0}每日仅可参加{1}次" takes a name and a daily count.
        L("已开启", "Open");
        L("积分赛开启倒计时", "Ranked opens in");
        L("积分赛未开放", "Ranked is not open");
        L("玩家对战未到开放时间", "PvP is not open yet");
        L("匹配成功", "Opponent found");
        L("没找到符合条件的对手", "No suitable opponent found");
        L("匹配已取消", "Matching cancelled");
        L("卡组战力不足{0}，无法匹配", "A deck power of {0} is needed to match");
        L("卡组出现异常，无法匹配", "Something is wrong with the deck: cannot match");
        L("已经在匹配中", "Already matching");
        L("操作过于频繁，请稍后再试", "Too many requests; please try again later");
        L("操作频繁", "Too many requests");
        L("卡组异常", "Something is wrong with the deck");
        L("{0}每日仅可参加{1}次", "{0}: at most {1} times a day");
        L("不足{0}的卡组不能参加积分赛", "Decks under a power of {0} cannot play ranked");
        L("出战卡组", "Battle deck");
        L("段位积分", "Rank points");
    }
}
