/*
 * The texts of the deck manager (CardControl, DeckDetail), the card detail and the fragments
 * (ShowCardDetail, UICardPieceForm, MessagePieceResult) and the free fragment packs
 * (UIFragmentPackForm, GameMain.GetGift).
 */
public static partial class DataMaker
{
    static void 写卡牌界面文本()
    {
        L("未命名卡组", "Unnamed deck");
        L("未命名套牌", "Unnamed deck");
        L("新手卡组", "Starter deck");
        L("所有种族", "All races");
        L("卡组不足提示", "The deck holds fewer than {0} cards. Save it anyway?");
        L("删除卡组提示", "Delete the deck {0}?");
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
        L("卡牌数据记录", "Battles {0}, win rate {1}, damage to players {2}");
        L("碎片", " fragments");
        L("碎片数量", "{0} fragments: {1}");
        L("万能碎片数量", "{0}: {1}");
        L("卡牌合成", "Combine");
        L("消耗碎片合成", "Combine {1} {0} into {2}?");
        L("消耗万能碎片合成", "Combine {1} {0} and {3} {2} into {4}?");
        L("恭喜你成功合成", "You made {0}");
        L("碎片不存在", "No such fragments");
        L("碎片不能合成", "These fragments make no card");
        L("卡牌已满", "You hold this card as many times as you may");
        L("碎片不够", "Not enough fragments");
        L("合成失败", "The card could not be made");
        L("史诗万能碎片说明", "Stands in for the fragments of any epic card");
        L("传说万能碎片说明", "Stands in for the fragments of any legendary card");
        L("你还未开启合成功能", "You have no fragments yet");
        L("礼包不存在", "No such gift");
        L("礼包未解锁", "This gift is not unlocked");
        L("礼包已满", "This gift has been claimed");
        L("可购买次数", "Left: ");
        L("免费", "Free");
    }
}
