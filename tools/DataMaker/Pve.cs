/*
 * The campaigns (PVE.pb) and the three star-ocean sets (StarOcean1..3.pb). A stage's 挑战需完成的关卡数
 * counts the island wins needed in campaign 挑战需完成的战役编号 before it opens.
 */
using System.Collections.Generic;

public static partial class DataMaker
{
    /// <summary>
    /// A stage cleared by three wins; a boss stage shows its first enemy card on the map. A reward is
    /// gold or cards, as WarMap shows it: the first win gives the last enemy card, the others gold. The
    /// tutorial's stage (open from the start) gives gold first, which its reward window shows, then
    /// the card.
    /// </summary>
    static 关卡 Stage(int 编号, string cn, string en, bool boss, int 需战役, int 需胜, float x, float y, params int[] 敌方)
    {
        关卡 stage = new 关卡
        {
            编号 = 编号, 名称 = L(cn, en), 关卡类型 = (int)(boss ? 关卡类型.Boss : 关卡类型.小岛),
            图标名称 = boss ? "island_boss" : 编号 % 2 == 0 ? "island_m" : "island", 关卡图标显示卡牌编号 = boss ? 敌方[0] : 0,
            挑战需完成的关卡数 = 需胜, 挑战需完成的战役编号 = 需战役, 完成所需通关次数 = 3, 坐标X = x, 坐标Y = y,
            关卡显示敌方卡牌编号 = new List<int>(敌方),
            两胜奖励金钱数 = 50, 三胜奖励金钱数 = 30, 挑战所需活力值 = boss ? 10 : 5,
        };
        if (需胜 > 0)
        {
            stage.首胜奖励卡牌编号.Add(敌方[敌方.Length - 1]);
            return stage;
        }
        stage.首胜奖励金钱数 = 100;
        stage.两胜奖励金钱数 = 0;
        stage.两胜奖励卡牌编号.Add(敌方[敌方.Length - 1]);
        return stage;
    }

    static 战役 Campaign(int 编号, string cn, string en, string 描述en, int 种族, int 最少卡牌, params 战役地图[] 地图)
    {
        战役 war = new 战役
        {
            编号 = 编号, 名称 = L(cn, en), 是否显示 = true, 主要种族限制 = 种族, 主要种族最少卡牌数量 = 最少卡牌,
            背景图文件名 = "war_bg" + 编号, 小岛图标名称 = "island", 大岛图标名称 = "island_m", 地图列表 = new List<战役地图>(地图),
        };
        文本(cn + "描述", cn + "：击败各岛屿的守卫。", 描述en);
        foreach (战役地图 map in war.地图列表)
        {
            map.关卡列表.ForEach(s => war.总挑战数 += s.完成所需通关次数);
        }
        return war;
    }

    static void 写战役()
    {
        战役地图 海湾 = new 战役地图 { 背景图精灵名 = "warmap_1" };
        海湾.关卡列表.Add(Stage(1, "新兵训练", "Recruit Training", false, 0, 0, 300, 420, 1001, 1401, 1101));
        海湾.关卡列表.Add(Stage(2, "旷野边境", "Wilds Border", false, 1, 3, 620, 300, 1101, 1102, 1003));
        海湾.关卡列表.Add(Stage(3, "石桥之战", "Battle of the Stone Bridge", false, 1, 6, 940, 460, 1103, 1104, 1004));
        海湾.关卡列表.Add(Stage(4, "酋长营地", "Chieftain's Camp", true, 1, 9, 1260, 340, 1106, 1105, 1103, 1005));
        战役地图 山谷 = new 战役地图 { 背景图精灵名 = "warmap_2" };
        山谷.关卡列表.Add(Stage(5, "深渊裂隙", "Abyss Rift", false, 1, 9, 300, 360, 1201, 1202, 1104));
        山谷.关卡列表.Add(Stage(6, "冰封山口", "Frozen Pass", false, 1, 12, 680, 480, 1301, 1302, 1303));
        山谷.关卡列表.Add(Stage(7, "皇城之巅", "Top of the Capital", true, 1, 15, 1040, 320, 1007, 1006, 1005, 1106));
        战役 主线 = Campaign(1, "启程之路", "The First Journey", "Defeat the guards of every island.", -1, 0, 海湾, 山谷);

        // Opens once every island of the first campaign is cleared, for decks with 10 蛮石旷野 cards.
        战役地图 石原 = new 战役地图 { 背景图精灵名 = "warmap_3" };
        石原.关卡列表.Add(Stage(1, "石原入口", "Gate of the Stone Plain", false, 1, 15, 300, 400, 1102, 1103, 1104));
        石原.关卡列表.Add(Stage(2, "巨人之路", "Giants' Road", false, 2, 3, 700, 300, 1104, 1105, 1107));
        石原.关卡列表.Add(Stage(3, "蛮石王座", "Throne of Stone", true, 2, 6, 1100, 420, 1108, 1107, 1106, 1105));
        战役 蛮石 = Campaign(2, "蛮石试炼", "Trial of Stone", "A campaign for Stone Wilds decks.", (int)种族枚举.蛮石旷野, 10, 石原);

        Proto("/Datas/PVE.pb", new List<战役> { 主线, 蛮石 });
    }

    static 远征星海 星海(int 起始编号, string cn, string en, int 奖励, params int[] 首领)
    {
        远征星海 set = new 远征星海();
        for (int i = 0; i < 首领.Length; i++)
        {
            int 编号 = 起始编号 + i + 1;
            int boss = 首领[i];
            set.关卡列表.Add(new 活动特殊关卡
            {
                编号 = 编号, 名称 = 文本("星海关卡" + 编号, cn + " 第" + (i + 1) + "关", en + " " + (i + 1)), 图标名称 = "star_island",
                坐标X = 200 + 300 * i, 坐标Y = i % 2 == 0 ? 300 : 500, 关卡图标显示卡牌编号 = boss,
                // the boss and the two cards before it in its race, those the card table has
                关卡显示敌方卡牌编号 = new List<int> { boss, boss - 1, boss - 2 }.FindAll(id => 单位卡.Exists(c => c.ID == id)), 奖励数量 = 奖励 * (i + 1),
            });
        }
        return set;
    }

    static void 写星海()
    {
        文本("蔚 蓝 星 海", "蔚 蓝 星 海", "AZURE  SEA");
        文本("噩 梦 星 海", "噩 梦 星 海", "NIGHTMARE  SEA");
        文本("地 狱 星 海", "地 狱 星 海", "INFERNAL  SEA");
        Proto("/Datas/StarOcean1.pb", 星海(100, "蔚蓝星海", "Azure Sea", 20, 1001, 1104, 1203, 1303, 1403));
        Proto("/Datas/StarOcean2.pb", 星海(200, "噩梦星海", "Nightmare Sea", 40, 1007, 1107, 1204, 1304, 1404));
        Proto("/Datas/StarOcean3.pb", 星海(300, "地狱星海", "Infernal Sea", 80, 1008, 1108, 1205, 1305, 1405));
    }
}
