/*
 * The cards (UnitCards.pb, OtherCards.pb), the buffs (Buffs.pb) and the events (Events.pb). A unit
 * card's id is 1000 + race * 100 + n; its sprite is named after the id, and "Name" + id is its name
 * in the language table.
 */
using System.Collections.Generic;
using System.Linq;

public static partial class DataMaker
{
    /// <summary>
    /// Every unit card made by Unit is added here in call order. 自身 and the 传承 line look cards up
    /// in it by ID, and at the end the whole list is written to UnitCards.pb as an array.
    /// </summary>
    static readonly List<dCard_Unit> 单位卡 = new List<dCard_Unit>();

    /// <summary>
    /// Spell cards from Spell collect here. They are written to OtherCards.pb followed by the two
    /// wildcard pieces, which never enter this list.
    /// </summary>
    static readonly List<dCard_Other> 法术卡 = new List<dCard_Other>();

    /// <summary>
    /// Builds a unit card, registers its name text and adds it to 单位卡. It returns the card so
    /// callers can chain stats it has no parameter for. The race is the hundreds digit of the id:
    /// 1305 / 100 = 13 and 13 % 10 = 3, so 1305 gets race value 3 and 1001 gets 0. An id of 2001
    /// would give 0 again.
    /// </summary>
    static dCard_Unit Unit(int id, string cn, string en, int cost, 卡牌稀有度 稀有度, int 攻击, int 生命)
    {
        dCard_Unit card = new dCard_Unit
        {
            ID = id, Name = cn, Cost = cost, 类型 = 卡牌类型.单位, 稀有度 = 稀有度, 种族 = (种族枚举)(id / 100 % 10),
            图片精灵 = id.ToString(), ICON缩放比例 = 1,
        };
        // Only attack and life are set on 数据 here. Callers set other stats such as 先攻, 护甲 or 践踏
        // through the returned card.
        card.数据.攻击 = 攻击;
        card.数据.生命 = 生命;
        文本("Name" + id, cn, en);
        单位卡.Add(card);
        return card;
    }

    /// <summary>
    /// A spell cast on an empty cell of one's own, or with 对敌方单位 on an enemy unit.
    /// </summary>
    static void Spell(int id, string cn, string en, 种族枚举 种族, int cost, 卡牌稀有度 稀有度, string 效应1, bool 对敌方单位 = false, string 效应2 = null)
    {
        // Unlike Unit, the race is passed in and not taken from the id. The spell always covers a
        // single cell. 效应1 and 效应2 are event names and must match the 名称 of events built in 写卡牌,
        // such as "火球伤害" and "火球余烬" for 1904. 效应2 stays null unless it is given.
        法术卡.Add(new dCard_Other
        {
            ID = id, Name = cn, Cost = cost, 类型 = 卡牌类型.辅助, 稀有度 = 稀有度, 种族 = 种族, 图片精灵 = id.ToString(),
            ICON缩放比例 = 1, 效应1 = 效应1, 效应2 = 效应2, 区域类型 = 对敌方单位 ? 区域类型.敌区域 : 区域类型.我区域,
            格子要求 = 对敌方单位 ? 格子要求.有单位 : 格子要求.无单位, 影响范围 = 影响范围.单格,
        });
        文本("Name" + id, cn, en);
    }

    /// <summary>
    /// An event that gives its owner one copy of a card.
    /// </summary>
    static EventMod 获得卡牌事件(string 名称, 单位异能触发时机 时机, int 卡牌)
    {
        // The one-shot event's met branch gives the owner the card whose id is 卡牌, and the same id
        // fills 说明参数. Its effect lasts 0.5, where 异能事件 uses 1. Unlike 异能事件 it registers no text
        // for 名称, so each name it is given needs its own L call, as the four after the event list
        // provide.
        return new EventMod
        {
            名称 = 名称, 触发时机 = 时机, 一次性 = true, 说明文本 = 名称, 说明参数 = 卡牌, 条件 = 效应条件.无, 结算顺序 = 1,
            符合条件效应 = new 效应数据 { 效果 = 效应类型.自己获得固定卡牌, 数据类型 = 效果数据.固定数值, 参数 = 卡牌, 效应时长 = 0.5f },
            不符条件效应 = new 效应数据 { 效果 = 效应类型.无 },
        };
    }

    /// <summary>
    /// An event whose met branch does 效果 with 参数 on what 阵营, 范围 and 方式 pick around the trigger
    /// cell, and whose unmet branch does nothing. Its text is its name; an entry event fires once per unit.
    /// </summary>
    static EventMod 异能事件(string 名称, string cn, string en, 单位异能触发时机 时机, 效应类型 效果, int 参数, 影响阵营 阵营 = 影响阵营.我方,
        效应范围 范围 = 效应范围.单格, 范围使用方式 方式 = 范围使用方式.全部, 效应条件 条件 = 效应条件.无)
    {
        // The name doubles as the language key of the description. 说明参数 carries 参数, so a {0} in cn
        // or en shows that number, such as 1 in "抓{0}张牌".
        文本(名称, cn, en);
        // 一次性 is true only for the entry-phase trigger, so round-end, death, attack and spell
        // events can fire again. Effects aimed at one's own side show "buf_B" on the target cell,
        // and every other 阵营 shows "nef_B". The met branch settles after 0.5 and lasts 1.
        return new EventMod
        {
            名称 = 名称, 触发时机 = 时机, 一次性 = 时机 == 单位异能触发时机.单位_登场阶段, 说明文本 = 名称, 说明参数 = 参数, 条件 = 条件, 结算顺序 = 1,
            符合条件效应 = new 效应数据
            {
                效果 = 效果, 数据类型 = 效果数据.固定数值, 参数 = 参数, 效应时长 = 1f, 结算点延迟 = 0.5f, 阵营 = 阵营, 范围 = 范围, 方式 = 方式,
                目标格特效ID = 阵营 == 影响阵营.我方 ? "buf_B" : "nef_B",
            },
            不符条件效应 = new 效应数据 { 效果 = 效应类型.无 },
        };
    }

    /// <summary>
    /// Binds the named event to a unit card as its own trigger and replaces any binding the card
    /// had. Find returns null when no card has the id, so Unit must have added the card first or
    /// the assignment throws a NullReferenceException.
    /// </summary>
    static void 自身(int id, string 事件名)
    {
        单位卡.Find(c => c.ID == id).绑定触发效应 = new 绑定触发效果 { 效应_自身l = 事件名 };
    }

    /// <summary>
    /// The wildcard pieces, 101 for epic cards and 102 for legendary ones: cards of no race that
    /// the piece screens show as cards (CardOfPlayer, CardCommon) and no deck or pack holds.
    /// </summary>
    static IEnumerable<dCard_Other> 万能碎片卡()
    {
        // These texts are registered only when the sequence is enumerated, which happens during
        // the Concat and ToList that write OtherCards.pb. Each further enumeration would register
        // them again and build new pieces.
        文本("Name101", "万能史诗碎片", "Epic Wildcard Piece");
        文本("Name102", "万能传说碎片", "Legendary Wildcard Piece");
        文本("Desc101", "可代替任意史诗卡牌的碎片。", "Stands in for the fragments of any epic card.");
        文本("Desc102", "可代替任意传说卡牌的碎片。", "Stands in for the fragments of any legendary card.");
        // The pieces get no cost. Their ids 101 and 102 lie outside the unit scheme, so 种族 is set
        // to none directly instead of being derived.
        yield return new dCard_Other { ID = 101, Name = "万能史诗碎片", 类型 = 卡牌类型.辅助, 稀有度 = 卡牌稀有度.史诗, 种族 = 种族枚举.none, 图片精灵 = "101", ICON缩放比例 = 1 };
        yield return new dCard_Other { ID = 102, Name = "万能传说碎片", 类型 = 卡牌类型.辅助, 稀有度 = 卡牌稀有度.传说, 种族 = 种族枚举.none, 图片精灵 = "102", ICON缩放比例 = 1 };
    }

    /// <summary>
    /// The cards must exist before the bindings that look them up. Events, buffs and descriptions
    /// follow, and the four data files are written last.
    /// </summary>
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
        // Chaining on the card that Unit returns adds a stat the helper lacks, here 先攻 on the
        // archer.
        Unit(1002, "帝国弓手", "Imperial Archer", 2, 卡牌稀有度.普通, 2, 2).数据.先攻 = 1;
        Unit(1003, "帝国卫兵", "Imperial Guard", 3, 卡牌稀有度.普通, 2, 4).数据.护甲 = 1;
        Unit(1004, "帝国骑士", "Imperial Knight", 4, 卡牌稀有度.普通, 4, 4);
        Unit(1005, "帝国法师", "Imperial Mage", 5, 卡牌稀有度.稀有, 4, 5);
        // 自带BUFF holds an ID from the buff list at the end. 1 is 帝国号令 with +1 attack, 2 is 石肤 with
        // +1 armour at 1102, and 3 is 狂暴 with +2 attack at 1106, which ends at round end.
        Unit(1006, "帝国将军", "Imperial General", 6, 卡牌稀有度.稀有, 5, 6).自带BUFF = 1;
        Unit(1007, "帝国圣骑", "Imperial Paladin", 7, 卡牌稀有度.史诗, 6, 7).数据.先攻 = 1;
        Unit(1008, "帝国皇帝", "The Emperor", 8, 卡牌稀有度.传说, 8, 8).数据.践踏 = 1;
        Unit(1101, "旷野斥候", "Wilds Scout", 1, 卡牌稀有度.普通, 2, 1);
        Unit(1102, "石肤蛮兵", "Stoneskin Brute", 2, 卡牌稀有度.普通, 2, 3).自带BUFF = 2;
        Unit(1103, "旷野猎手", "Wilds Hunter", 3, 卡牌稀有度.普通, 3, 3);
        Unit(1104, "巨石投手", "Boulder Thrower", 4, 卡牌稀有度.普通, 4, 3);
        // This card is bound directly instead of through 自身. The name matches the one-shot 获得卡牌事件
        // in the list that gives card 1101.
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

        // The first three spells name events that hand out units 1001, 1102 and 1201. The other
        // five target an enemy unit and name the effect events at the end of the event list.
        Spell(1901, "帝国征召", "Imperial Levy", 种族枚举.帝国公民, 2, 卡牌稀有度.普通, "获得帝国新兵");
        Spell(1902, "蛮石援军", "Stone Reinforcements", 种族枚举.蛮石旷野, 3, 卡牌稀有度.稀有, "获得石肤蛮兵");
        Spell(1903, "深渊契约", "Abyss Pact", 种族枚举.炼狱深渊, 4, 卡牌稀有度.史诗, "获得深渊小鬼");
        Spell(1904, "炼狱火球", "Inferno Fireball", 种族枚举.炼狱深渊, 3, 卡牌稀有度.普通, "火球伤害", true, "火球余烬");
        Spell(1905, "深渊吞噬", "Abyss Devour", 种族枚举.炼狱深渊, 6, 卡牌稀有度.史诗, "吞噬单位", true);
        Spell(1906, "天港召回", "Haven Recall", 种族枚举.天堂港, 3, 卡牌稀有度.稀有, "召回单位", true);
        Spell(1907, "禅心感化", "Zen Conversion", 种族枚举.禅意谷, 7, 卡牌稀有度.传说, "感化单位", true);
        Spell(1908, "隐秘诡术", "Hidden Trick", 种族枚举.隐秘者, 2, 卡牌稀有度.稀有, "颠倒攻防", true);

        // Abilities: one event of every effect kind, on the cards of the data.
        单位异能触发时机 登场 = 单位异能触发时机.单位_登场阶段, 回合结束 = 单位异能触发时机.单位_回合结束, 法术 = 单位异能触发时机.法术_登场阶段;
        // Each name here must equal the 名称 of an event in the 事件 list below. Nothing in this
        // method checks that match.
        自身(1002, "登场射击");
        自身(1003, "坚守回复");
        自身(1005, "登场抓牌");
        自身(1007, "圣骑号令");
        // 1103 gets its ability as the 传承 stat rather than as an event. Its hint text is the
        // "异能提示_传承" entry registered after the list.
        单位卡.Find(c => c.ID == 1103).数据.传承 = 1;
        自身(1104, "投石");
        自身(1202, "猎犬传承");
        自身(1203, "恶语弃牌");
        自身(1204, "炼狱复生");
        自身(1205, "召唤小鬼");
        自身(1301, "冰镜复制");
        自身(1303, "寒冰加费");
        自身(1304, "龙息冰封");
        自身(1401, "寻找法术");
        自身(1403, "武僧换位");
        自身(1404, "寻找高费牌");
        自身(1501, "暗影移动");
        自身(1502, "窃取牌库");
        自身(1503, "窥视手牌");
        自身(1504, "幻影干扰");
        自身(1505, "镜像克隆");
        自身(1601, "水手补给");
        自身(1602, "天港祈祷");
        自身(1603, "舷炮齐射");
        自身(1604, "寻找传说");
        // The event is built outside the list so its met branch can switch from a fixed value to
        // one per unit that died this round. It is then added to the list as 祈祷.
        EventMod 祈祷 = 异能事件("天港祈祷", "回合结束：本回合每死亡一个单位，你回复生命", "Round end: you gain life for each unit that died this round", 回合结束, 效应类型.玩家回复生命, 1);
        祈祷.符合条件效应.数据类型 = 效果数据.每个本轮死亡单位;

        List<EventMod> 事件 = new List<EventMod>
        {
            获得卡牌事件("获得帝国新兵", 单位异能触发时机.法术_登场阶段, 1001),
            获得卡牌事件("获得石肤蛮兵", 单位异能触发时机.法术_登场阶段, 1102),
            获得卡牌事件("获得深渊小鬼", 单位异能触发时机.法术_登场阶段, 1201),
            获得卡牌事件("登场获得旷野斥候", 单位异能触发时机.单位_登场阶段, 1101),
            异能事件("登场射击", "登场：对随机一个敌方单位造成{0}点伤害", "On entry: deal {0} damage to a random enemy unit", 登场, 效应类型.单位受伤, 1, 影响阵营.敌方, 效应范围.全场, 范围使用方式.范围内随机1),
            异能事件("坚守回复", "回合结束：若本回合受过伤害，回复{0}点生命", "Round end: if it was damaged this round, it heals {0}", 回合结束, 效应类型.治疗单位, 2, 条件: 效应条件.主体本轮受过伤害),
            异能事件("登场抓牌", "登场：抓{0}张牌", "On entry: draw {0} card", 登场, 效应类型.抓牌, 1),
            异能事件("圣骑号令", "登场：自身与相邻友方获得帝国号令", "On entry: it and adjacent allies gain Imperial Command", 登场, 效应类型.添加BUFF, 1, 范围: 效应范围.十字),
            异能事件("投石", "回合结束：对敌方玩家造成{0}点伤害", "Round end: deal {0} damage to the enemy player", 回合结束, 效应类型.玩家受伤, 1, 影响阵营.敌方),
            异能事件("猎犬传承", "死亡：随机一个相邻友方获得+{0}/+{0}", "On death: a random adjacent ally gains +{0}/+{0}", 单位异能触发时机.单位_死亡, 效应类型.传承, 1, 范围: 效应范围.十字, 方式: 范围使用方式.范围内随机1),
            异能事件("恶语弃牌", "登场：敌方随机弃{0}张牌", "On entry: the enemy discards {0} random card", 登场, 效应类型.随机弃牌, 1, 影响阵营.敌方),
            异能事件("炼狱复生", "回合结束：复活一个本回合死亡的友方单位", "Round end: revive an ally that died this round", 回合结束, 效应类型.复活本轮死亡单位, 1, 范围: 效应范围.全场, 方式: 范围使用方式.范围内随机1),
            异能事件("召唤小鬼", "登场：在相邻格召唤一个深渊小鬼", "On entry: summon an Abyss Imp next to it", 登场, 效应类型.召唤单位, 1201, 范围: 效应范围.十字, 方式: 范围使用方式.范围内随机1),
            异能事件("冰镜复制", "登场：将随机一个敌方单位复制到你的手牌", "On entry: copy a random enemy unit into your hand", 登场, 效应类型.复制单位到手牌, 0, 影响阵营.敌方, 效应范围.全场, 范围使用方式.范围内随机1),
            异能事件("寒冰加费", "登场：敌方随机一张手牌费用+{0}", "On entry: a random enemy hand card costs {0} more", 登场, 效应类型.修正手牌费用, 1, 影响阵营.敌方, 方式: 范围使用方式.范围内随机1),
            异能事件("龙息冰封", "登场：冰封随机一个敌方格子", "On entry: freeze a random enemy cell", 登场, 效应类型.冰封格子, 0, 影响阵营.敌方, 效应范围.全场, 范围使用方式.范围内随机1),
            异能事件("寻找法术", "登场：从牌库抓一张法术牌", "On entry: draw a spell from your deck", 登场, 效应类型.搜寻法术, 0),
            异能事件("武僧换位", "回合结束：与一个相邻单位交换位置", "Round end: it swaps places with an adjacent unit", 回合结束, 效应类型.相邻换位, 0),
            异能事件("寻找高费牌", "登场：从牌库抓一张费用不低于{0}的牌", "On entry: draw a card costing {0} or more from your deck", 登场, 效应类型.搜寻至少N费卡牌, 6),
            异能事件("暗影移动", "回合结束：移动到一个相邻的空格", "Round end: it moves to a free adjacent cell", 回合结束, 效应类型.转移单位, 0, 范围: 效应范围.十字, 方式: 范围使用方式.范围内随机1),
            异能事件("窃取牌库", "登场：从敌方牌库抓{0}张牌", "On entry: draw {0} card from the enemy deck", 登场, 效应类型.从对手牌库抓牌, 1),
            异能事件("窥视手牌", "登场：查看敌方{0}张手牌", "On entry: reveal {0} enemy hand cards", 登场, 效应类型.洞察手牌, 2, 影响阵营.敌方),
            异能事件("幻影干扰", "登场：查看敌方随机一张手牌，其费用+{0}", "On entry: reveal a random enemy hand card; it costs {0} more", 登场, 效应类型.洞察并修正费用, 1, 影响阵营.敌方, 方式: 范围使用方式.范围内随机1),
            异能事件("镜像克隆", "登场：将随机一个敌方单位克隆到你的一方", "On entry: clone a random enemy unit onto your side", 登场, 效应类型.克隆单位, 0, 影响阵营.敌方, 效应范围.全场, 范围使用方式.范围内随机1),
            异能事件("水手补给", "回合结束：若本回合施放过法术，抓{0}张牌", "Round end: if you cast a spell this round, draw {0} card", 回合结束, 效应类型.抓牌, 1, 条件: 效应条件.本轮施放过法术),
            祈祷,
            异能事件("舷炮齐射", "攻击前：对同一横排的每个敌方单位造成{0}点伤害", "Before attacking: deal {0} damage to every enemy unit in its row", 单位异能触发时机.单位_攻击前, 效应类型.单位受伤, 1, 影响阵营.敌方, 效应范围.横排),
            异能事件("寻找传说", "登场：从牌库抓一张传说牌", "On entry: draw a legendary card from your deck", 登场, 效应类型.搜寻传说, 0),
            异能事件("火球伤害", "对一个单位造成{0}点伤害", "Deal {0} damage to a unit", 法术, 效应类型.单位受伤, 3, 影响阵营.敌方),
            异能事件("火球余烬", "对敌方玩家造成{0}点伤害", "Deal {0} damage to the enemy player", 法术, 效应类型.玩家受伤, 1, 影响阵营.敌方),
            异能事件("吞噬单位", "消灭一个单位", "Destroy a unit", 法术, 效应类型.消灭单位, 0, 影响阵营.敌方),
            异能事件("召回单位", "将一个单位返回其主人的手牌", "Return a unit to its owner's hand", 法术, 效应类型.单位回手, 0, 影响阵营.敌方),
            异能事件("感化单位", "夺取一个单位的控制权", "Take control of a unit", 法术, 效应类型.心灵操控, 0, 影响阵营.敌方),
            异能事件("颠倒攻防", "交换一个单位的攻击与生命", "Swap a unit's attack and life", 法术, 效应类型.切换攻防, 0, 影响阵营.敌方),
        };
        // 获得卡牌事件 registers no text of its own, so the descriptions of its four events are supplied
        // here.
        L("获得帝国新兵", "Gain an Imperial Recruit");
        L("获得石肤蛮兵", "Gain a Stoneskin Brute");
        L("获得深渊小鬼", "Gain an Abyss Imp");
        L("登场获得旷野斥候", "On entry: gain a Wilds Scout");
        文本("异能提示_传承", "传承：+{0}/+{0}", "Legacy: +{0}/+{0}");

        // These IDs are the values that the cards' 自带BUFF fields refer to.
        List<UnitBuffMod> buffs = new List<UnitBuffMod>
        {
            new UnitBuffMod { ID = 1, 说明 = L("帝国号令", "Imperial Command"), 数据 = new UnitData { 攻击 = 1 } },
            new UnitBuffMod { ID = 2, 说明 = L("石肤", "Stoneskin"), 数据 = new UnitData { 护甲 = 1 } },
            new UnitBuffMod { ID = 3, 说明 = L("狂暴", "Rage"), 回合结束消失 = true, 数据 = new UnitData { 攻击 = 2 } },
        };

        // This runs once every card, event and buff exists and before any file is written.
        写卡牌描述(事件, buffs);

        // Unit cards are written as an array. The other cards form one list: the spells in
        // creation order, then the two wildcard pieces, whose texts are registered during this
        // enumeration.
        Proto("/Datas/UnitCards.pb", 单位卡.ToArray());
        Proto("/Datas/OtherCards.pb", 法术卡.Concat(万能碎片卡()).ToList());
        Proto("/Datas/Buffs.pb", buffs);
        Proto("/Datas/Events.pb", 事件);
    }
}
