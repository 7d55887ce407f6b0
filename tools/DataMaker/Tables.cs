/*
 * The Excel tables, /Datas/t_*.bytes: each Row lists a T_xBean's columns in its ReadBuff order.
 * Rewards are JSON lists of [奖励类型, count] or [奖励类型, count, card id]; prices name a 奖励类型
 * (1 gold, 2 dust, 7 diamonds).
 */
using System.Collections.Generic;
using System.Linq;

public static partial class DataMaker
{
    const string 商品前缀 = "com.selrifen.fistoftruth.";

    static void 写表格()
    {
        List<dCard> 卡牌 = 单位卡.Cast<dCard>().Concat(法术卡).ToList();

        // id, modelID (1 day, 2 week), activity needed, reward
        object[][] 活跃宝箱 =
        {
            Row(1, 1, 20, "[[1,50]]"),
            Row(2, 1, 40, "[[2,30]]"),
            Row(3, 1, 60, "[[1,100]]"),
            Row(4, 1, 80, "[[2,60]]"),
            Row(5, 1, 100, "[[1,150],[7,5]]"),
            Row(6, 2, 300, "[[1,300],[2,100]]"),
            Row(7, 2, 600, "[[7,30],[2,200]]"),
        };
        Table("t_active", new T_activeBean(), 活跃宝箱);
        // TaskBoxItem and TaskBoxDes name the chests 一 to 七 by id
        foreach (object[] 宝箱 in 活跃宝箱)
        {
            bool 每日 = (int)宝箱[1] == 1;
            文本("活跃宝箱" + "一二三四五六七"[(int)宝箱[0] - 1] + "tips提示", (每日 ? "每日" : "每周") + "活跃度达到" + 宝箱[2] + "可开启",
                "Opens at " + 宝箱[2] + (每日 ? " daily" : " weekly") + " activity points");
        }

        // id, rank (language key), icon, points per win, points per loss, reward, points in the rank,
        // rank type, star, stars of the rank, points per purchase
        string 青铜 = L("青铜", "Bronze"), 白银 = L("白银", "Silver"), 黄金 = L("黄金", "Gold"), 王者 = L("王者", "Champion");
        Table("t_arenaRank", new T_arenaRankBean(),
            Row(1, 青铜, "rank_1", 30, 0, "[[1,100],[2,20]]", 100, 1, 1, 3, 0),
            Row(2, 青铜, "rank_1", 30, 0, "[[1,100],[2,20]]", 100, 1, 2, 3, 0),
            Row(3, 青铜, "rank_1", 30, 0, "[[1,100],[2,20]]", 100, 1, 3, 3, 0),
            Row(4, 白银, "rank_2", 25, 10, "[[1,200],[2,40]]", 150, 2, 1, 3, 0),
            Row(5, 白银, "rank_2", 25, 10, "[[1,200],[2,40]]", 150, 2, 2, 3, 0),
            Row(6, 白银, "rank_2", 25, 10, "[[1,200],[2,40]]", 150, 2, 3, 3, 0),
            Row(7, 黄金, "rank_3", 20, 15, "[[1,300],[2,60]]", 200, 3, 1, 5, 0),
            Row(8, 黄金, "rank_3", 20, 15, "[[1,300],[2,60]]", 200, 3, 2, 5, 0),
            Row(9, 黄金, "rank_3", 20, 15, "[[1,300],[2,60]]", 200, 3, 3, 5, 0),
            Row(10, 黄金, "rank_3", 20, 15, "[[1,300],[2,60]]", 200, 3, 4, 5, 0),
            Row(11, 黄金, "rank_3", 20, 15, "[[1,300],[2,60]]", 200, 3, 5, 5, 0),
            Row(12, 王者, "rank_4", 15, 15, "[[1,500],[7,20]]", 1000, 4, 0, 0, 0));

        // id (a card's id, or 101/102 for the epic and legendary wildcards), name, type (1 and 2
        // wildcards, 3 epic, 4 legendary), pieces needed
        List<object[]> 碎片 = new List<object[]> { Row(101, "万能史诗碎片", 1, 0), Row(102, "万能传说碎片", 2, 0) };
        碎片.AddRange(卡牌.Where(c => c.稀有度 >= 卡牌稀有度.史诗).Select(c =>
            c.稀有度 == 卡牌稀有度.史诗 ? Row(c.ID, c.Name + "碎片", 3, 20) : Row(c.ID, c.Name + "碎片", 4, 40)));
        Table("t_cardpiece", new T_cardpieceBean(), 碎片.ToArray());

        // id, name, lifetime draws (0 = no cap), unlock (t_function id; none there = open), free
        // draws, races, excluded cards, points per draw, picture, opening picture, description
        // ({0} = unlock text), count text ({0} = draws left when capped), cards per pack
        Table("t_cardshop", new T_cardshopBean(),
            Row(1, L("新手卡包", "Novice Pack"), 10, 1, 1, "[0,1]", null, 1, "shop_pack_xsb", "shop_pack_xsb_open",
                文本("新手卡包描述", "帝国公民与蛮石旷野的卡牌。", "Cards of the Imperial Citizens and the Stone Wilds."), L("新手卡包限购10次", "Limited to 10 packs"), 5),
            Row(2, L("启程卡包", "Journey Pack"), 0, 11, 0, "[0,1,2,3,4,5,6]", null, 2, "shop_pack_qcb", "shop_pack_qcb_open",
                文本("启程卡包描述", "包含所有种族的卡牌。{0}", "Cards of every race. {0}"), L("常驻卡包", "Always available"), 5),
            Row(3, L("专家卡包", "Expert Pack"), 0, 12, 0, "[0,1,2,3,4,5,6]", null, 5, "shop_pack_zjb", "shop_pack_zjb_open",
                文本("专家卡包描述", "稀有卡牌更多，包含所有种族。{0}", "More rare cards of every race. {0}"), L("稀有卡牌概率提升", "Better odds of rare cards"), 5));

        // a card and the three cards shown as its recommendations: the next cards of its race
        Table("t_cardshow", new T_cardshowBean(), 卡牌.Select(c =>
        {
            List<int> 同族 = 卡牌.Where(o => o.种族 == c.种族 && o.ID != c.ID).Select(o => o.ID).ToList();
            文本("Recommend" + c.ID, c.Name + "适合与" + c.种族 + "的" + string.Join("、", 同族.Take(3).Select(id => 卡牌.Find(o => o.ID == id).Name)) + "一起使用。",
                英文("Name" + c.ID) + " goes well with these cards of the " + 英文(c.种族.ToString()) + ": " + string.Join(", ", 同族.Take(3).Select(id => 英文("Name" + id))) + ".");
            return Row(c.ID, 同族[0], 同族[1], 同族[2]);
        }).ToArray());

        // level, experience to the next level, stamina given on reaching it
        Table("t_exp", new T_expBean(), Enumerable.Range(1, 30).Select(lv => Row(lv, 100 * lv, 10)).ToArray());

        Table("t_flag", new T_flagBean(), Row(1, "cn"), Row(2, "us"), Row(3, "fr"), Row(4, "de"), Row(5, "ru"));

        // id, name, unlock type (解锁类型), value
        Table("t_function", new T_functionBean(),
            Row((int)功能枚举.粉尘黑市, "粉尘黑市", (int)解锁类型.开包数量解锁, 2),
            Row(8, "积分赛", (int)解锁类型.战斗力解锁, 300),
            Row(9, "流星拳赛", (int)解锁类型.卡牌数, 30),
            Row(10, "远征星海", (int)解锁类型.战斗力解锁, 500),
            Row(11, "启程卡包", (int)解锁类型.新手包抽包数, 1),
            Row(12, "专家卡包", (int)解锁类型.等级解锁, 5));
        L("累计抽包{0}次解锁", "Unlocks after {0} packs");
        L("卡组战力达到{0}解锁此活动", "Unlocks at a deck power of {0}");
        L("等级到达{0}级解锁", "Unlocks at level {0}");
        L("抽取新手包{0}次解锁", "Unlocks after {0} Novice Packs");
        L("抽取启程包{0}次解锁", "Unlocks after {0} Journey Packs");
        L("抽取专家包{0}次解锁", "Unlocks after {0} Expert Packs");
        L("充值金额{0}解锁", "Unlocks after spending ${0}");
        L("充值钻石{0}解锁", "Unlocks after buying {0} diamonds");

        // product id, name, icon, price ($), on sale, limit (0 = once), reward type, reward,
        // bought diamonds (0 counts as 充值钻石), first-purchase bonus diamonds, texts 01-04
        Table("t_gemStore", new T_gemStoreBean(),
            Row(商品前缀 + "diamond60", L("60钻石", "60 Diamonds"), "shop_gem1", 1, 1, 1, (int)奖励类型.钻石, 60, 0, 60,
                L("首次购买额外赠送60钻石", "First purchase: 60 bonus diamonds"), L("获得60钻石", "Get 60 diamonds"), L("购买成功，获得60钻石", "You got 60 diamonds"), L("钻石可用于购买卡包", "Diamonds buy card packs")),
            Row(商品前缀 + "diamond330", L("330钻石", "330 Diamonds"), "shop_gem2", 5, 1, 1, (int)奖励类型.钻石, 330, 0, 330,
                L("首次购买额外赠送330钻石", "First purchase: 330 bonus diamonds"), L("获得330钻石", "Get 330 diamonds"), L("购买成功，获得330钻石", "You got 330 diamonds"), "钻石可用于购买卡包"),
            Row(商品前缀 + "gold1000", L("1000金币", "1000 Gold"), "shop_gold", 1, 1, 1, (int)奖励类型.金币, 1000, 0, 0,
                L("1000金币", "1000 Gold"), L("1000金币", "1000 Gold"), L("购买成功，获得1000金币", "You got 1000 gold"), L("金币可用于购买卡包", "Gold buys card packs")),
            Row(商品前缀 + "dust1000", L("1000粉尘", "1000 Dust"), "shop_dust", 1, 1, 1, (int)奖励类型.粉尘, 1000, 0, 0,
                L("1000粉尘", "1000 Dust"), L("1000粉尘", "1000 Dust"), L("购买成功，获得1000粉尘", "You got 1000 dust"), L("粉尘可用于粉尘商铺", "Dust buys cards in the dust shop")),
            Row(商品前缀 + "monthcard", L("月卡", "Month Card"), "shop_month", 5, 1, 1, (int)奖励类型.钻石, 300, 0, 0,
                L("立得300钻石，30天内每天领取礼包", "300 diamonds now and a gift every day for 30 days"), L("续期30天", "Extend by 30 days"),
                L("月卡已激活，请到福利中心每天领取礼包", "Month card active: claim your gift daily in the welfare centre"), L("月卡说明", "Month card details")),
            Row(商品前缀 + "mila", L("米拉的财富", "Mila's Fortune"), "shop_mila", 10, 1, 0, (int)奖励类型.钻石, 1000, 0, 0,
                L("一次性获得1000钻石", "1000 diamonds, once"), L("已购买", "Bought"), L("购买成功，获得1000钻石", "You got 1000 diamonds"),
                L("再开{0}个卡包解锁", "Open {0} more packs to unlock")));
        Table("t_gemStorechange", new T_gemStorechangeBean(), Row(商品前缀 + "diamond60"), Row(商品前缀 + "diamond330"));

        // id (1 the month card's daily gift, 2 and 3 the free fragment packs), name, reward (the
        // fragment packs draw theirs from t_cardpiece)
        Table("t_gifts", new T_giftsBean(),
            Row(1, L("月卡每日礼包", "Month card daily gift"), "[[7,10]]"),
            Row(2, L("史诗碎片礼包", "Epic fragment pack"), "[]"),
            Row(3, L("传说碎片礼包", "Legendary fragment pack"), "[]"));

        // id, type (1 card, 2 match, 3 special), card whose picture it is, size %, days (<0
        // permanent), condition text, condition ([1, card] to own a card, [2, text key])
        string 拥有卡牌 = L("拥有{0}", "Own {0}");
        Table("t_head", new T_headBean(),
            Row(1, 1, 1001, 100, -1, 拥有卡牌, "[1,1001]"),
            Row(2, 1, 1101, 100, -1, 拥有卡牌, "[1,1101]"),
            Row(3, 1, 1008, 90, -1, 拥有卡牌, "[1,1008]"),
            Row(4, 1, 1108, 90, -1, 拥有卡牌, "[1,1108]"),
            Row(5, 2, 1205, 90, 30, L("{0}", "{0}"), "[2,\"" + L("周赛前十名", "Top ten of a weekly tournament") + "\"]"),
            Row(6, 3, 1605, 90, -1, "{0}", "[2,\"" + L("活动奖励", "An event reward") + "\"]"),
            Row(7, 1, 1007, 90, 7, 拥有卡牌, "[1,1007]"));

        // id (page), kind (0 all rewards, 1 choose one), pack points needed, rewards
        Table("t_integral", new T_integralBean(),
            Row(1, (int)IntegralKind.固定, 1, "[[13,1,1005]]"),
            Row(2, (int)IntegralKind.选, 30, "[[13,1,1106],[13,1,1203],[13,1,1303]]"),
            Row(3, (int)IntegralKind.固定, 60, "[[13,1,1007]]"),
            Row(4, (int)IntegralKind.选, 100, "[[13,1,1008],[13,1,1108],[13,1,1205]]"));

        // id, library (1 the dust shop, 2 the black market), price type, first price, later
        // price, first and later [奖励类型, count, card]
        Table("t_library", new T_libraryBean(),
            Row(1, 1, 2, 20, 40, "[13,1,1003]", "[13,1,1003]"),
            Row(2, 1, 2, 20, 40, "[13,1,1103]", "[13,1,1103]"),
            Row(3, 1, 2, 20, 40, "[13,1,1202]", "[13,1,1202]"),
            Row(4, 1, 2, 20, 40, "[13,1,1302]", "[13,1,1302]"),
            Row(5, 1, 2, 20, 40, "[13,1,1402]", "[13,1,1402]"),
            Row(6, 1, 2, 80, 120, "[13,1,1005]", "[13,1,1005]"),
            Row(7, 1, 2, 80, 120, "[13,1,1105]", "[13,1,1105]"),
            Row(8, 1, 2, 80, 120, "[13,1,1503]", "[13,1,1503]"),
            Row(9, 1, 2, 300, 400, "[13,1,1007]", "[13,1,1007]"),
            Row(10, 2, 2, 400, 500, "[13,1,1107]", "[13,1,1107]"),
            Row(11, 2, 2, 400, 500, "[13,1,1204]", "[13,1,1204]"),
            Row(12, 2, 2, 400, 500, "[13,1,1304]", "[13,1,1304]"),
            Row(13, 2, 2, 400, 500, "[13,1,1404]", "[13,1,1404]"),
            Row(14, 2, 2, 400, 500, "[13,1,1504]", "[13,1,1504]"),
            Row(15, 2, 2, 400, 500, "[13,1,1604]", "[13,1,1604]"),
            Row(16, 2, 2, 1200, 1600, "[13,1,1605]", "[13,1,1605]"),
            Row(17, 2, 2, 1200, 1600, "[13,1,1505]", "[13,1,1505]"));

        // "pack_paid draws today", pack id, price type, price (a pack's last row holds past its rows;
        // for packs 0 and 1 the first row always holds)
        Table("t_lotter", new T_lotterBean(),
            Row("1_0", 1, (int)奖励类型.金币, 100),
            Row("2_0", 2, (int)奖励类型.金币, 300),
            Row("3_0", 3, (int)奖励类型.钻石, 30));

        Table("t_lvgift", new T_lvgiftBean(), Row(1), Row(2), Row(3));
        Table("t_mall", new T_mallBean(), Row(1), Row(2));

        // the accounts that may log in while the server list marks a server debug or hidden
        Table("t_name", new T_nameBean(), Row("player1"), Row("tester"));

        // "shop_refresh", shop (1 dust shop, 2 black market), refresh number, price type, price (0 free)
        Table("t_refresh", new T_refreshBean(),
            Row("1_1", 1, 1, (int)奖励类型.金币, 0),
            Row("1_2", 1, 2, (int)奖励类型.金币, 50),
            Row("1_3", 1, 3, (int)奖励类型.金币, 100),
            Row("2_1", 2, 1, (int)奖励类型.钻石, 0),
            Row("2_2", 2, 2, (int)奖励类型.钻石, 10));

        // round, the seven days' rewards
        文本("第1轮七日签到标题", "第一轮七日签到", "Seven-day sign-in, round 1");
        文本("第2轮七日签到标题", "第二轮七日签到", "Seven-day sign-in, round 2");
        for (int 天 = 1; 天 <= 7; 天++)
            文本("第" + 天 + "天", "第" + 天 + "天", "Day " + 天);
        Table("t_signin", new T_signinBean(),
            Row(1, "[[1,100],[2,50],[13,1,1005],[1,200],[7,10],[14,5,1007],[13,1,1008]]"),
            Row(2, "[[1,150],[2,80],[13,1,1105],[1,300],[7,20],[14,5,1107],[13,1,1108]]"));

        Table("t_specialcard", new T_specialcardBean(), Enumerable.Range(0, 7).Select(race => Row(race)).ToArray());

        // id (任务枚举), order, type (0 daily, 1 achievement), 界面枚举 to jump to, stage targets,
        // stage rewards (t_taskreward ids)
        文本("task" + 任务枚举.每日随机种族任务, "使用{0}卡组赢得{1}场战斗", "Win {1} battles with a {0} deck");
        文本("task" + 任务枚举.卡组战力, "战力大师 {0}：卡组战力达到{1}", "Deck Power {0}: reach a deck power of {1}");
        List<object[]> 任务 = new List<object[]>
        {
            Row((int)任务枚举.每日随机种族任务, 1, 0, (int)界面枚举.PVE_世界地图界面, "[1,3]", "[1,1]"),
            Row((int)任务枚举.卡组战力, 2, 1, (int)界面枚举.卡组主界面, "[300,400,500,600]", "[2,2,3,3]"),
        };
        for (任务枚举 t = 任务枚举.拥有帝国卡牌; t <= 任务枚举.拥有天堂卡牌; t++)
        {
            string 种族 = ((种族枚举)(t - 任务枚举.拥有帝国卡牌)).ToString();
            文本("task" + t, 种族 + "收藏家 {0}：拥有{1}张" + 种族 + "卡牌", "Collector {0}: own {1} cards of the " + 语言.Find(e => e.Key == 种族).EN);
            任务.Add(Row((int)t, (int)t, 1, (int)界面枚举.商店_卡包界面, "[5,10,20]", "[2,3,4]"));
        }
        Table("t_task", new T_taskBean(), 任务.ToArray());

        Table("t_taskreward", new T_taskrewardBean(),
            Row(1, "[[1,100],[8,20]]"),
            Row(2, "[[1,200]]"),
            Row(3, "[[7,20]]"),
            Row(4, "[[2,100]]"));

        // id, type (1 timed, 2 stacking), minutes (0 permanent), effects [[effect, value]]: 1 balloon
        // stamina, 2 deck cap, 3 gold %, 4 dust %
        Table("t_toolsbuf", new T_toolsbufBean(),
            Row(1, 1, 10080, "[[1,10]]"),
            Row(2, 2, 0, "[[2,1]]"),
            Row(3, 1, 1440, "[[3,20]]"),
            Row(4, 1, 43200, "[[3,10],[4,10]]"),
            Row(5, 1, 1440, "[[4,20]]"));

        // black-market discounts: how many items are discounted, and the rates (% of the price)
        Table("t_storeDiscountNum", new T_storeDiscountNumBean(), Row(1), Row(2), Row(3));
        Table("t_storeDiscountRate", new T_storeDiscountRateBean(), Row(50), Row(70), Row(80));
        // id, the UTC hour the shops restock
        Table("t_storeRefreshTime", new T_storeRefreshTimeBean(), Row(1, 0), Row(2, 12));

        // The shop's texts: the packs and their opening, the dust shop and black market, the diamond store.
        foreach (int 折扣 in new[] { 50, 70, 80 })
            文本(折扣 + "折", 折扣 + "折", (100 - 折扣) + "% off");
        L("金币", "Gold");
        L("粉尘", "Dust");
        L("钻石", "Diamonds");
        // the other rewards' names, which the reward boxes look up by their 奖励类型
        L(奖励类型.体力.ToString(), "Energy");
        L(奖励类型.随机传说卡牌.ToString(), "Random legendary card");
        L(奖励类型.随机史诗卡牌.ToString(), "Random epic card");
        L(奖励类型.随机稀有卡牌.ToString(), "Random rare card");
        L(奖励类型.活跃度.ToString(), "Activity");
        L(奖励类型.随机相同史诗碎片.ToString(), "Random epic fragments");
        L(奖励类型.随机相同传说碎片.ToString(), "Random legendary fragments");
        L(奖励类型.固定万能史诗碎片.ToString(), "Epic wildcard fragments");
        L(奖励类型.固定万能传说碎片.ToString(), "Legendary wildcard fragments");
        L(奖励类型.卡牌.ToString(), "Card");
        L(奖励类型.固定卡牌碎片.ToString(), "Card fragments");
        L(奖励类型.解锁战役.ToString(), "Campaign unlocked");
        L("金币不足", "Not enough gold");
        L("粉尘不足", "Not enough dust");
        L("钻石不足", "Not enough diamonds");
        L("免费次数: {0}", "Free draws: {0}");
        文本("抽包获取积分", "+{0}积分", "+{0} points");
        文本("卡牌超出上限", "重复卡牌：+{0}粉尘", "Duplicate: +{0} dust");
        L("你的金币不足抽取失败", "Not enough gold to open the pack");
        L("你的钻石不足抽取失败", "Not enough diamonds to open the pack");
        L("恭喜你！开启了神秘黑市，是否前往查看？", "The black market is open! Go there now?");
        文本("今日免费刷新次数", "今日免费刷新次数：{0}", "Free refreshes today: {0}");
        L("刷新已达上限", "No refreshes left today");
        文本("商店自动刷新倒计时", "商店自动刷新倒计时：{0}", "Restock in {0}");
        L("是否花费{0}x{1}进行刷新", "Refresh for {1} {0}?");
        文本("原价", "原价{0}", "Was {0}");
        L("已集齐", "Collected");
        L("售 罄", "Sold out");
        L("黑市未开启", "The black market is locked");
        L("该商品已经被购买", "Already bought");
        L("购买货币不够", "Not enough to pay");
        文本("剩余时间", "剩余时间：{0}", "Time left: {0}");
        L("购买后30天有效", "30 days from purchase");
        文本("额外获得", "（额外获得{0}）", " (+{0})");
        // CardDetailShow joins this to the currency's name into a key (粉尘不足) that the message box looks up.
        L("不足", "不足");
        L("您的{0}不足", "Not enough {0}");
        L("没有该商品", "No such item");
        L("该卡牌已集齐", "You have collected this card");
        L("物品不正确", "Wrong item");
        L("刷新次数异常", "Wrong refresh count");
        L("刷新已经达到上限", "No refreshes left");
        L("您今日的刷新次数已达上限", "You have no refreshes left today");
        文本("种族包解锁提示{0}", "{0}已解锁，是否前往购买？", "{0} is unlocked. Go and buy it?");
        L("(限购1次)", "(once only)");
        L("该类型商品限购1次", "This item can be bought once only");
        文本("米拉的财富可购买次数", "可购买次数：{0}", "Left: {0}");
        文本("米拉解锁条件", "再开{0}个卡包解锁", "Open {0} more packs to unlock");
        L("抱歉，您的金币不足", "Sorry, not enough gold");
        L("抱歉，您的钻石不足", "Sorry, not enough diamonds");
        L("抱歉，该卡包已售完", "Sorry, this pack is sold out");
        L("抱歉，该卡包未解锁", "Sorry, this pack is locked");
        L("抱歉，数据错误，请重启游戏", "Sorry, a data error: please restart the game");
        L("购买卡包失败", "The pack could not be bought");
        L("超出上限\n转化为", "Over the limit:\nturned into ");
        L("水晶", " dust");
    }
}
