// The game server's stand-in: the deck manager's requests (new, save, copy, rename, delete). Every
// reply comes from the decks stored in the player's save; a saved deck must keep CardControl's
// rules and hold only cards the player owns, copy for copy.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;

public static class DeckHandlers
{
    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_新建套牌] = (s, ms) => 新建套牌(s);
        server.Handlers[MsgType.C2S_保存当前套牌] = (s, ms) => 保存套牌(s, Serializer.Deserialize<消息_保存当前套牌>(ms));
        server.Handlers[MsgType.C2S_复制套牌] = (s, ms) => 复制套牌(s, Serializer.Deserialize<int>(ms));
        server.Handlers[MsgType.C2S_修改套牌名] = (s, ms) => 修改套牌名(s, Serializer.Deserialize<消息_修改套牌名>(ms));
        server.Handlers[MsgType.C2S_删除当前套牌] = (s, ms) => 删除套牌(s, Serializer.Deserialize<int>(ms));
    }

    static List<套牌> 套牌列表(Session s)
    {
        return s.LoggedIn && s.Account.玩家名称 != null ? s.Account.存档.套牌列表 : null;
    }

    static bool 有(List<套牌> decks, int index)
    {
        return decks != null && index >= 0 && index < decks.Count;
    }

    /// <summary>A new deck is empty and unnamed (the client shows it as 未命名卡组).</summary>
    static void 新建套牌(Session s)
    {
        List<套牌> decks = 套牌列表(s);
        if (decks != null)
        {
            decks.Add(new 套牌());
            Console.WriteLine("deck new " + s.Account.账号 + " #" + (decks.Count - 1));
        }
        s.Send(MsgType.S2C_新建套牌结果, decks != null ? 结果信息.成功 : 结果信息.失败);
    }

    /// <summary>The deck's cards replace the stored ones; its name stays (renaming is its own request).</summary>
    static void 保存套牌(Session s, 消息_保存当前套牌 msg)
    {
        List<套牌> decks = 套牌列表(s);
        List<int> cards = msg.Deck?.Deck ?? new List<int>();
        string why = !有(decks, msg.套牌索引值) ? "no such deck" : 违规(s.Account.存档, cards);
        if (why == null)
        {
            套牌 deck = decks[msg.套牌索引值];
            deck.Deck = new List<int>(cards);
            DeckTools.重算套牌(deck);
            s.Account.存档.最高战力 = Math.Max(s.Account.存档.最高战力, deck.战斗力);
            Console.WriteLine("deck saved " + s.Account.账号 + " #" + msg.套牌索引值 + ": " + string.Join(",", deck.Deck));
        }
        else
        {
            Console.WriteLine("deck refused " + s.Account.账号 + " #" + msg.套牌索引值 + ": " + why);
        }
        s.Send(MsgType.S2C_保存当前套牌结果, why == null ? 结果信息.成功 : 结果信息.失败);
    }

    /// <summary>
    /// Why the cards can't make a deck, or null: at most 卡组张数限制 cards of at most
    /// CardControl.MaxRaceNum races, each one owned as many times as the deck holds it.
    /// </summary>
    static string 违规(玩家存档数据 save, List<int> cards)
    {
        if (cards.Count > GameDatas.clientGameData.卡组张数限制)
            return "more than " + GameDatas.clientGameData.卡组张数限制 + " cards";
        if (cards.Any(id => !GameDatas.Cards_Dic.ContainsKey(id)))
            return "unknown card";
        if (cards.Select(id => GameDatas.Cards_Dic[id].种族).Distinct().Count() > CardControl.MaxRaceNum)
            return "more than " + CardControl.MaxRaceNum + " races";
        foreach (IGrouping<int, int> copies in cards.GroupBy(id => id))
            if (copies.Count() > save.拥有卡牌.Count(id => id == copies.Key))
                return "card " + copies.Key + " x" + copies.Count() + " not owned";
        return null;
    }

    /// <summary>The stored deck is copied, name and cards, to the end of the list.</summary>
    static void 复制套牌(Session s, int index)
    {
        List<套牌> decks = 套牌列表(s);
        var reply = new 消息_保存套牌相关信息结果 { 结果 = 结果信息.失败 };
        if (有(decks, index))
        {
            reply.deckInfo = new 套牌 { 名称 = decks[index].名称, Deck = new List<int>(decks[index].Deck) };
            DeckTools.重算套牌(reply.deckInfo);
            decks.Add(reply.deckInfo);
            reply.结果 = 结果信息.成功;
            Console.WriteLine("deck copied " + s.Account.账号 + " #" + index + " to #" + (decks.Count - 1));
        }
        s.Send(MsgType.S2C_复制套牌结果, reply);
    }

    /// <summary>The reply's index is -1 for a missing deck or an empty name, -2 for a forbidden word.</summary>
    static void 修改套牌名(Session s, 消息_修改套牌名 msg)
    {
        List<套牌> decks = 套牌列表(s);
        var reply = new 消息_修改套牌名(msg.套牌名, msg.套牌索引值);
        if (!有(decks, msg.套牌索引值) || string.IsNullOrWhiteSpace(msg.套牌名))
            reply.套牌索引值 = -1;
        else if (GankTools.检测是否含有敏感字符(msg.套牌名))
            reply.套牌索引值 = -2;
        else
        {
            decks[msg.套牌索引值].名称 = msg.套牌名;
            Console.WriteLine("deck renamed " + s.Account.账号 + " #" + msg.套牌索引值 + ": " + msg.套牌名);
        }
        s.Send(MsgType.S2C_修改套牌名结果, reply);
    }

    /// <summary>The last deck stays, as CardControl.RemoveDeckOnClick keeps it; the reply is the index, or -1.</summary>
    static void 删除套牌(Session s, int index)
    {
        List<套牌> decks = 套牌列表(s);
        if (有(decks, index) && decks.Count > 1)
        {
            decks.RemoveAt(index);
            Console.WriteLine("deck deleted " + s.Account.账号 + " #" + index);
        }
        else
        {
            index = -1;
        }
        s.Send(MsgType.S2C_删除当前套牌结果, index);
    }
}
