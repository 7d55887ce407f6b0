/*
 * The cards (UnitCards.pb, OtherCards.pb), the buffs (Buffs.pb) and the events (Events.pb). A unit
 * card's id is 1000 + race * 100 + n; its sprite is named after the id, and "Name" + id is its name
 * in the language table.
 */
using System.Collections.Generic;
using System.Linq;

public static partial class DataMaker
{
    static readonly List<dCard_Unit> 单位卡 = new List<dCard_Unit>();

    static readonly List<dCard_Other> 法术卡 = new List<dCard_Other>();

    static dCard_Unit Unit(int id, string cn, string en, int cost, 卡牌稀有度 稀有度, int 攻击, int 生命)
    {
        dCard_Unit card = new dCard_Unit
        {
            ID = id, Name = cn, Cost = cost, 类型 = 卡牌类型.单位, 稀有度 = 稀有度, 种族 = (种族枚举)(id / 100 % 10),
            图片精灵 = id.ToString(), ICON缩放比例 = 1,
        };
        card.数据.攻击 = 攻击;
        card.数据.生命 = 生命;
        文本("Name" + id, cn, en);
        单位卡.Add(card);
        return card;
    }

    static void Spell(int id, string cn, string en, 种族枚举 种族, int cost, 卡牌稀有度 稀有度, string 效应1)
    {
        法术卡.Add(new dCard_Other
        {
            ID = id, Name = cn, Cost = cost, 类型 = 卡牌类型.辅助, 稀有度 = 稀有度, 种族 = 种族, 图片精灵 = id.ToString(),
            ICON缩放比例 = 1, 效应1 = 效应1, 区域类型 = 区域类型.我区域, 格子要求 = 格子要求.无单位, 影响范围 = 影响范围.单格,
        });
        文本("Name" + id, cn, en);
    }

    /// <summary>
    /// An event that gives its owner one copy of a card.
    /// </summary>
    static EventMod 获得卡牌事件(string 名称, 单位异能触发时机 时机, int 卡牌)
    {
        return new EventMod
        {
            名称 = 名称, 触发时机 = 时机, 一次性 = true, 说明文本 = 名称, 说明参数 = 卡牌, 条件 = 效应条件.无, 结算顺序 = 1,
            符合条件效应 = new 效应数据 { 效果 = 效应类型.自己获得固定卡牌, 数据类型 = 效果数据.固定数值, 参数 = 卡牌, 效应时长 = 0.5f },
            不符条件效应 = new 效应数据 { 效果 = 效应类型.无 },
        };
    }

    /// <summary>
    /// The wildcard pieces, 101 for epic cards and 102 for legendary ones: cards of no race that
    /// the piece screens show as cards (CardOfPlayer, CardCommon) and no deck or pack holds.
    /// </summary>
    static IEnumerable<dCard_Other> 万能碎片卡()
    {
        文本("Name101", "万能史诗碎片", "Epic Wildcard Piece");
        文本("Name102", "万能传说碎片", "Legendary Wildcard Piece");
        yield return new dCard_Other { ID = 101, Name = "万能史诗碎片", 类型 = 卡牌类型.辅助, 稀有度 = 卡牌稀有度.史诗, 种族 = 种族枚举.none, 图片精灵 = "101", ICON缩放比例 = 1 };
        yield return new dCard_Other { ID = 102, Name = "万能传说碎片", 类型 = 卡牌类型.辅助, 稀有度 = 卡牌稀有度.传说, 种族 = 种族枚举.none, 图片精灵 = "102", ICON缩放比例 = 1 };
    }

    static void 写卡牌()
    {
        L("帝国公民", "Imperial Citizens");
        L("蛮石旷野", "Stone Wilds");
        L("炼狱深渊", "Inferno Abyss");
        L("冬神使徒", "Winter Apostles");
        L("禅意谷", "Zen Valley");
        L("隐秘者", "Hidden Ones");
        L("天堂港", "Heaven Haven");

        // The two starter races: eight cards each, costs 1 to 8.
        Unit(1001, "帝国新兵", "Imperial Recruit", 1, 卡牌稀有度.普通, 1, 2);
        Unit(1002, "帝国弓手", "Imperial Archer", 2, 卡牌稀有度.普通, 2, 2).数据.先攻 = 1;
        Unit(1003, "帝国卫兵", "Imperial Guard", 3, 卡牌稀有度.普通, 2, 4).数据.护甲 = 1;
        Unit(1004, "帝国骑士", "Imperial Knight", 4, 卡牌稀有度.普通, 4, 4);
        Unit(1005, "帝国法师", "Imperial Mage", 5, 卡牌稀有度.稀有, 4, 5);
        Unit(1006, "帝国将军", "Imperial General", 6, 卡牌稀有度.稀有, 5, 6).自带BUFF = 1;
        Unit(1007, "帝国圣骑", "Imperial Paladin", 7, 卡牌稀有度.史诗, 6, 7).数据.先攻 = 1;
        Unit(1008, "帝国皇帝", "The Emperor", 8, 卡牌稀有度.传说, 8, 8).数据.践踏 = 1;
        Unit(1101, "旷野斥候", "Wilds Scout", 1, 卡牌稀有度.普通, 2, 1);
        Unit(1102, "石肤蛮兵", "Stoneskin Brute", 2, 卡牌稀有度.普通, 2, 3).自带BUFF = 2;
        Unit(1103, "旷野猎手", "Wilds Hunter", 3, 卡牌稀有度.普通, 3, 3);
        Unit(1104, "巨石投手", "Boulder Thrower", 4, 卡牌稀有度.普通, 4, 3);
        Unit(1105, "蛮石萨满", "Stone Shaman", 5, 卡牌稀有度.稀有, 3, 6).绑定触发效应 = new 绑定触发效果 { 效应_自身l = "登场获得旷野斥候" };
        Unit(1106, "狂暴酋长", "Raging Chieftain", 6, 卡牌稀有度.稀有, 6, 5).自带BUFF = 3;
        Unit(1107, "山岭巨人", "Mountain Giant", 7, 卡牌稀有度.史诗, 7, 8);
        Unit(1108, "蛮石之王", "King of Stone", 8, 卡牌稀有度.传说, 9, 9).数据.践踏 = 1;
        // Five cards for each other race, one of each rarity and two commons.
        Unit(1201, "深渊小鬼", "Abyss Imp", 1, 卡牌稀有度.普通, 2, 1);
        Unit(1202, "炼狱猎犬", "Hellhound", 3, 卡牌稀有度.普通, 3, 2);
        Unit(1203, "深渊术士", "Abyss Warlock", 5, 卡牌稀有度.稀有, 4, 4);
        Unit(1204, "炼狱领主", "Inferno Lord", 6, 卡牌稀有度.史诗, 6, 5);
        Unit(1205, "深渊魔王", "Abyss Overlord", 8, 卡牌稀有度.传说, 8, 7);
        Unit(1301, "冰霜学徒", "Frost Acolyte", 2, 卡牌稀有度.普通, 1, 3);
        Unit(1302, "雪原狼", "Snow Wolf", 2, 卡牌稀有度.普通, 3, 2);
        Unit(1303, "寒冰祭司", "Ice Priest", 4, 卡牌稀有度.稀有, 3, 5);
        Unit(1304, "冰霜巨龙", "Frost Dragon", 7, 卡牌稀有度.史诗, 6, 7);
        Unit(1305, "冬神化身", "Avatar of Winter", 8, 卡牌稀有度.传说, 7, 9);
        Unit(1401, "禅院弟子", "Temple Disciple", 1, 卡牌稀有度.普通, 1, 2);
        Unit(1402, "竹林行者", "Bamboo Walker", 3, 卡牌稀有度.普通, 2, 4);
        Unit(1403, "禅意武僧", "Zen Monk", 4, 卡牌稀有度.稀有, 4, 4);
        Unit(1404, "莲花大师", "Lotus Master", 6, 卡牌稀有度.史诗, 5, 6);
        Unit(1405, "禅意宗师", "Grandmaster of Zen", 7, 卡牌稀有度.传说, 7, 7);
        Unit(1501, "暗影刺客", "Shadow Assassin", 2, 卡牌稀有度.普通, 3, 1);
        Unit(1502, "隐秘密探", "Hidden Spy", 3, 卡牌稀有度.普通, 2, 3);
        Unit(1503, "夜幕行者", "Nightwalker", 4, 卡牌稀有度.稀有, 4, 3);
        Unit(1504, "幻影大师", "Phantom Master", 5, 卡牌稀有度.史诗, 5, 4);
        Unit(1505, "隐秘之主", "Master of Secrets", 8, 卡牌稀有度.传说, 8, 6);
        Unit(1601, "港口水手", "Harbor Sailor", 1, 卡牌稀有度.普通, 1, 1);
        Unit(1602, "天港卫士", "Haven Warden", 3, 卡牌稀有度.普通, 2, 4);
        Unit(1603, "飞艇炮手", "Airship Gunner", 5, 卡牌稀有度.稀有, 5, 3);
        Unit(1604, "天空舰长", "Sky Captain", 6, 卡牌稀有度.史诗, 5, 6);
        Unit(1605, "天堂港主", "Lord of the Haven", 8, 卡牌稀有度.传说, 8, 8);

        Spell(1901, "帝国征召", "Imperial Levy", 种族枚举.帝国公民, 2, 卡牌稀有度.普通, "获得帝国新兵");
        Spell(1902, "蛮石援军", "Stone Reinforcements", 种族枚举.蛮石旷野, 3, 卡牌稀有度.稀有, "获得石肤蛮兵");
        Spell(1903, "深渊契约", "Abyss Pact", 种族枚举.炼狱深渊, 4, 卡牌稀有度.史诗, "获得深渊小鬼");

        List<EventMod> 事件 = new List<EventMod>
        {
            获得卡牌事件("获得帝国新兵", 单位异能触发时机.法术_登场阶段, 1001),
            获得卡牌事件("获得石肤蛮兵", 单位异能触发时机.法术_登场阶段, 1102),
            获得卡牌事件("获得深渊小鬼", 单位异能触发时机.法术_登场阶段, 1201),
            获得卡牌事件("登场获得旷野斥候", 单位异能触发时机.单位_登场阶段, 1101),
        };
        L("获得帝国新兵", "Gain an Imperial Recruit");
        L("获得石肤蛮兵", "Gain a Stoneskin Brute");
        L("获得深渊小鬼", "Gain an Abyss Imp");
        L("登场获得旷野斥候", "On entry: gain a Wilds Scout");

        List<UnitBuffMod> buffs = new List<UnitBuffMod>
        {
            new UnitBuffMod { ID = 1, 说明 = "帝国号令", 数据 = new UnitData { 攻击 = 1 } },
            new UnitBuffMod { ID = 2, 说明 = "石肤", 数据 = new UnitData { 护甲 = 1 } },
            new UnitBuffMod { ID = 3, 说明 = "狂暴", 回合结束消失 = true, 数据 = new UnitData { 攻击 = 2 } },
        };

        Proto("/Datas/UnitCards.pb", 单位卡.ToArray());
        Proto("/Datas/OtherCards.pb", 法术卡.Concat(万能碎片卡()).ToList());
        Proto("/Datas/Buffs.pb", buffs);
        Proto("/Datas/Events.pb", 事件);
    }
}
