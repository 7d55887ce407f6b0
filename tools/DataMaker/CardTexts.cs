/*
 * The texts of the deck manager (CardControl, DeckDetail), the card detail and the fragments
 * (ShowCardDetail, UICardPieceForm, MessagePieceResult), the free fragment packs
 * (UIFragmentPackForm, GameMain.GetGift), the abilities (CardInfoBox) and every card's
 * description ("Desc" + id), made from its data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class DataMaker
{
    /// <summary>
    /// The keyword abilities of UnitData: the key CardInfoBox shows (none for 护甲, which it
    /// doesn't show), the value that fills {0}, and the texts.
    /// </summary>
    static readonly (string 键, Func<UnitData, int> 值, string cn, string en)[] 关键字 =
    {
        ("异能简述_先攻", d => d.先攻, "先攻：先于敌方攻击", "First Strike: attacks first"),
        ("异能简述_协战", d => d.协战, "协战：每个相邻单位使攻击+{0}", "Teamwork: +{0} attack for each adjacent unit"),
        ("异能简述_回命", d => d.回命, "回命：对玩家造成伤害时回复等量生命", "Lifelink: heals you as much as it deals to the enemy player"),
        ("异能简述_守军", d => d.守军, "守军：不会攻击", "Defender: does not attack"),
        ("异能简述_护甲", d => d.普攻护甲, "护甲{0}：受到的攻击伤害减少{0}", "Armor {0}: takes {0} less damage from attacks"),
        (null, d => d.护甲, "护甲{0}：受到的伤害减少{0}", "Armor {0}: takes {0} less damage"),
        ("异能简述_沉默", d => d.沉默, "沉默：失去异能", "Silenced: loses its abilities"),
        ("异能简述_践踏", d => d.践踏, "践踏：多余的伤害攻击后排单位", "Trample: excess damage hits the units behind"),
        ("异能简述_辟邪", d => d.辟邪, "辟邪：不受法术影响", "Ward: spells do not affect it"),
        ("异能简述_连击", d => d.额外攻击次数 > 0 ? d.额外攻击次数 + 1 : 0, "连击：每轮攻击{0}次", "Multi-attack: attacks {0} times a round"),
        ("异能简述_传承", d => d.传承, "传承{0}：死亡时使一个相邻友军+{0}/+{0}", "Legacy {0}: on death, an adjacent ally gains +{0}/+{0}"),
    };

    /// <summary>
    /// Writes the deck manager, fragment and gift texts, then the keyword tips and the two fragment
    /// packs' titles and descriptions.
    /// </summary>
    static void 写卡牌界面文本()
    {
        L("未命名卡组", "Unnamed deck");
        L("未命名套牌", "Unnamed deck");
        L("新手卡组", "Starter deck");
        L("所有种族", "All races");
        文本("卡组不足提示", "卡组不足{0}张，仍要保存吗？", "The deck holds fewer than {0} cards. Save it anyway?");
        文本("删除卡组提示", "确定删除卡组{0}吗？", "Delete the deck {0}?");
        L("不能删除该卡组", "This deck cannot be deleted");
        L("新建套牌失败", "The deck could not be created");
        L("保存套牌失败", "The deck could not be saved");
        L("复制套牌失败", "The deck could not be copied");
        L("修改套牌名失败", "The deck could not be renamed");
        L("名称中含有敏感字符修改名称失败", "The name contains a forbidden word");
        L("删除套牌失败", "The deck could not be deleted");
        L("套牌张数已满", "The deck is full");
        L("卡牌不足30张无法挑战", "A deck of fewer than 30 cards cannot fight");
        L("卡牌不足三十张", "The deck holds fewer than 30 cards");
        L("有更好的卡牌尚未使用", "Better cards of these races are not in the deck");
        L("当前套牌生物太少", "The deck holds too few creatures");
        L("低费生物太少", "The deck holds too few cheap creatures");
        文本("卡牌数据记录", "出战{0}场，胜率{1}，对玩家造成伤害{2}", "Battles {0}, win rate {1}, damage to players {2}");
        L("碎片", " fragments");
        文本("碎片数量", "{0}碎片：{1}", "{0} fragments: {1}");
        文本("万能碎片数量", "{0}：{1}", "{0}: {1}");
        L("卡牌合成", "Combine");
        文本("消耗碎片合成", "消耗{1}个{0}合成{2}？", "Combine {1} {0} into {2}?");
        文本("消耗万能碎片合成", "消耗{1}个{0}和{3}个{2}合成{4}？", "Combine {1} {0} and {3} {2} into {4}?");
        文本("恭喜你成功合成", "恭喜你成功合成{0}", "You made {0}");
        L("碎片不存在", "No such fragments");
        L("碎片不能合成", "These fragments make no card");
        L("卡牌已满", "You hold this card as many times as you may");
        L("碎片不够", "Not enough fragments");
        L("合成失败", "The card could not be made");
        文本("史诗万能碎片说明", "可代替任意史诗卡牌的碎片", "Stands in for the fragments of any epic card");
        文本("传说万能碎片说明", "可代替任意传说卡牌的碎片", "Stands in for the fragments of any legendary card");
        L("你还未开启合成功能", "You have no fragments yet");
        L("礼包不存在", "No such gift");
        L("礼包未解锁", "This gift is not unlocked");
        L("礼包已满", "This gift has been claimed");
        L("可购买次数", "Left: ");
        L("免费", "Free");
        // Only keywords with a key become tips, so plain 护甲 gets no tip text; card descriptions
        // still use it.
        foreach (var k in 关键字.Where(k => k.键 != null))
            文本(k.键, k.cn, k.en);
        L("说明", "Details");
        L("卡牌说明", "Card details");
        L("战斗力", "Deck power");
        文本("战斗力详解", "卡组战斗力是卡组中各卡牌战斗力之和：\n普通{0}，稀有{1}，史诗{2}，传说{3}", "A deck's power is the sum of its cards' power:\ncommon {0}, rare {1}, epic {2}, legendary {3}");
        文本("战力解锁商品", "卡组战力解锁了{0}，是否前往商店？", "Your deck power has unlocked {0}. Go to the shop?");
        // UIFragmentPackForm looks these up by the pack's name as shown, in the player's language.
        foreach (string[] 包 in new[] { new[] { "史诗碎片礼包", "Epic fragment pack", "史诗" , "epic" }, new[] { "传说碎片礼包", "Legendary fragment pack", "传说", "legendary" } })
        {
            // Take(2) registers the title and description under both names, because the form looks
            // them up by whichever name is shown. For example, "史诗碎片礼包标题" and "Epic fragment
            // pack标题" both get "史诗碎片礼包" and "Epic fragment pack".
            foreach (string 名称 in 包.Take(2))
            {
                文本(名称 + "标题", 包[0], 包[1]);
                文本(名称 + "描述", "免费获得一张" + 包[2] + "卡牌所需的全部碎片", "All the fragments that make one " + 包[3] + " card, free");
            }
        }
    }

    /// <summary>
    /// Returns EN of the first entry in 语言 whose Key matches. Only texts already registered can be
    /// found, so buff and event texts must be written before the card descriptions.
    /// </summary>
    static string 英文(string key)
    {
        return 语言.Find(e => e.Key == key).EN;
    }

    /// <summary>
    /// "Desc" + id for every card: its race and kind, then its abilities as its data gives them:
    /// the keywords, the built-in buff and the events, these by their names in Chinese and by
    /// their texts (with their 说明参数) in English.
    /// </summary>
    static void 写卡牌描述(List<EventMod> 事件, List<UnitBuffMod> buffs)
    {
        // Units come first, cast to dCard, then spells; each card gets one "Desc" + ID entry.
        foreach (dCard card in 单位卡.Cast<dCard>().Concat(法术卡))
        {
            List<string> cn = new List<string>(), en = new List<string>(), 事件名 = new List<string>();
            dCard_Unit unit = card as dCard_Unit;
            if (unit != null)
            {
                // A keyword is listed only when its value is above 0. For 连击, an 额外攻击次数 of 1 gives
                // 2, so the text reads "attacks 2 times a round"; 0 stays 0 and the keyword is
                // left out.
                foreach (var k in 关键字.Where(k => k.值(unit.数据) > 0))
                {
                    cn.Add(string.Format(k.cn, k.值(unit.数据)));
                    en.Add(string.Format(k.en, k.值(unit.数据)));
                }
                // The built-in buff is found by the unit's 自带BUFF id; if no buff has that ID, Find
                // gives null and this part is skipped.
                UnitBuffMod buf = buffs.Find(b => b.ID == unit.自带BUFF);
                if (buf != null)
                {
                    List<string> 效果cn = new List<string>(), 效果en = new List<string>();
                    // The effects are listed in a fixed order: the attack bonus, then the buff's
                    // keywords, then "until the round ends" when the buff ends with the round.
                    if (buf.数据.攻击 > 0)
                    {
                        效果cn.Add("攻击+" + buf.数据.攻击);
                        效果en.Add("+" + buf.数据.攻击 + " attack");
                    }
                    foreach (var k in 关键字.Where(k => k.值(buf.数据) > 0))
                    {
                        效果cn.Add(string.Format(k.cn, k.值(buf.数据)));
                        效果en.Add(string.Format(k.en, k.值(buf.数据)));
                    }
                    if (buf.回合结束消失)
                    {
                        效果cn.Add("回合结束时消失");
                        效果en.Add("until the round ends");
                    }
                    // The Chinese text uses the buff's 说明 as it is, while the English looks 说明 up
                    // as a key through 英文.
                    cn.Add(buf.说明 + "（" + string.Join("，", 效果cn) + "）");
                    en.Add(英文(buf.说明) + " (" + string.Join(", ", 效果en) + ")");
                }
                // A unit without a bound trigger adds null here.
                事件名.Add(unit.绑定触发效应?.效应_自身l);
            }
            else
            {
                // A spell offers both of its effect names.
                事件名.Add(((dCard_Other)card).效应1);
                事件名.Add(((dCard_Other)card).效应2);
            }
            // Matching events are taken in the order of 事件, not the order of 事件名. Each event's
            // text is formatted with its 说明参数 for both languages.
            foreach (EventMod e in 事件.Where(e => 事件名.Contains(e.名称)))
            {
                cn.Add(string.Format(语言.Find(l => l.Key == e.说明文本).CN, e.说明参数));
                en.Add(string.Format(英文(e.说明文本), e.说明参数));
            }
            string 种类 = unit != null ? "单位" : "法术";
            // A card with no abilities ends as "<race>的单位，没有异能。" in Chinese and "A unit of the
            // <race> with no ability." in English. The English race name is looked up by the
            // race's ToString as its key.
            文本("Desc" + card.ID, card.种族 + "的" + 种类 + (cn.Count > 0 ? "：" + string.Join("；", cn) : "，没有异能") + "。",
                "A " + (unit != null ? "unit" : "spell") + " of the " + 英文(card.种族.ToString()) + (en.Count > 0 ? ": " + string.Join("; ", en) : " with no ability") + ".");
        }
    }
}
