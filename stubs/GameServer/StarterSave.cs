// The game server's stand-in: the save a new account starts with, computed from the game data.
using System;
using System.Collections.Generic;
using System.Linq;

public static class StarterSave
{
    public static 玩家存档数据 Create()
    {
        套牌 deck = StarterDeck();
        var save = new 玩家存档数据();
        save.等级 = 1;
        save.活力 = GameDatas.clientGameData.玩家活力值上限;
        save.新手账号 = true;
        // the first avatar of t_head (the battle screen draws the player's avatar from it)
        save.头像 = SrcFactory.t_headContainer.GetList.Count > 0 ? SrcFactory.t_headContainer.GetList[0].Id : 0;
        save.角色创建时间 = DateTime.UtcNow;
        save.拥有卡牌.AddRange(deck.Deck);
        save.套牌列表.Add(deck);
        save.最高战力 = deck.战斗力;
        // One free epic fragment pack (gift 2; PackShop lists it in the shop). The legendary one, 3, is earned.
        save.奖励礼包次数[2] = 1;
        PveHandlers.解锁战役(save);
        ShopHandlers.开张(save);
        StarOceanHandlers.刷新(save);
        return save;
    }

    /// <summary>
    /// A full deck of the cheapest unit cards of one or two races, as many copies of each as a
    /// player may hold: first the main race of the first campaign when it asks for one, then the
    /// races of the cheapest cards until their copies fill the deck.
    /// </summary>
    static 套牌 StarterDeck()
    {
        int size = GameDatas.clientGameData.卡组张数限制;
        List<dCard> units = GameDatas.Cards_Dic.Values
            .Where(c => c.类型 == 卡牌类型.单位 && c.种族 != 种族枚举.none)
            .OrderBy(c => c.Cost).ThenBy(c => c.ID).ToList();
        var races = new List<种族枚举>();
        战役 first = PveDB.获取战役(1);
        if (first != null && first.主要种族最少卡牌数量 > 0)
            races.Add((种族枚举)first.主要种族限制);
        foreach (dCard c in units)
        {
            if (races.Count == 2 || units.Where(u => races.Contains(u.种族)).Sum(Copies) >= size)
                break;
            if (!races.Contains(c.种族))
                races.Add(c.种族);
        }
        var deck = new 套牌 { 名称 = string.Join(" ", races) };
        foreach (dCard c in units.Where(u => races.Contains(u.种族)).OrderBy(u => races.IndexOf(u.种族)))
            deck.Deck.AddRange(Enumerable.Repeat(c.ID, Math.Min(Copies(c), size - deck.Deck.Count)));
        DeckTools.重算套牌(deck);
        return deck;
    }

    static int Copies(dCard c)
    {
        return c.稀有度 == 卡牌稀有度.传说 ? 1 : 3;
    }
}
