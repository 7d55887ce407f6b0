// The game server's stand-in: the card collection's requests: a new card seen, fragments combined
// into a card (t_cardpiece), and the gifts claimed (t_gifts; this file claims the free fragment
// packs, 2 and 3, and other job areas add their gifts to 礼包).
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;

public static class CardHandlers
{
    // 消息_合成碎片结果.结果, as ShowCardDetail tells them apart.
    const int 成功 = 0, 碎片不存在 = -1, 碎片不能合成 = -2, 卡牌已满 = -3, 碎片不够 = -5;
    // 消息_领取礼包结果.结果, as GameMain.GetGift tells them apart.
    const int 礼包不存在 = -1, 礼包未解锁 = -2, 礼包已满 = -4;

    /// <summary>
    /// The claim of each gift id: it fills the reply (a negative 结果 refuses) and changes the save.
    /// A gift id that t_gifts has and no entry here does not exist.
    /// </summary>
    public static readonly Dictionary<int, Action<Account, 消息_领取礼包结果>> 礼包 = new Dictionary<int, Action<Account, 消息_领取礼包结果>>
    {
        [2] = (a, reply) => 领取碎片礼包(a, reply, 3),
        [3] = (a, reply) => 领取碎片礼包(a, reply, 4),
    };

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_查看新卡牌] = (s, ms) => 查看新卡牌(s, Serializer.Deserialize<int>(ms));
        server.Handlers[MsgType.C2S_合成碎片] = (s, ms) => 合成碎片(s, Serializer.Deserialize<int>(ms));
        server.Handlers[MsgType.C2S_领取礼包] = (s, ms) => 领取礼包(s, Serializer.Deserialize<int>(ms));
    }

    static 玩家存档数据 存档(Session s)
    {
        return s.LoggedIn && s.Account.玩家名称 != null ? s.Account.存档 : null;
    }

    static void 查看新卡牌(Session s, int card)
    {
        玩家存档数据 save = 存档(s);
        if (save != null && save.新卡列表.Remove(card))
            Console.WriteLine("card seen " + s.Account.账号 + ": " + card);
    }

    /// <summary>A legendary card is held once, any other up to three times (Player.获得卡牌).</summary>
    static int 上限(dCard card)
    {
        return card.稀有度 == 卡牌稀有度.传说 ? 1 : 3;
    }

    /// <summary>The wildcard piece a piece type may draw on (101 epic, 102 legendary), or 0.</summary>
    static int 万能碎片(T_cardpieceBean bean)
    {
        return bean.Type == 1 || bean.Type == 3 ? 101 : bean.Type == 2 || bean.Type == 4 ? 102 : 0;
    }

    /// <summary>Counted as Player.getPieceCount(id, true) counts them: none without a piece of the card itself.</summary>
    static int 碎片数(玩家存档数据 save, T_cardpieceBean bean)
    {
        int own, wild;
        if (!save.碎片.TryGetValue(bean.Id, out own))
            return 0;
        return own + (万能碎片(bean) != bean.Id && save.碎片.TryGetValue(万能碎片(bean), out wild) ? wild : 0);
    }

    /// <summary>The card's own pieces go first, the wildcards make up the rest of t_cardpiece's Num.</summary>
    static void 合成碎片(Session s, int id)
    {
        玩家存档数据 save = 存档(s);
        T_cardpieceBean bean = SrcFactory.t_cardpieceContainer.GetBean(id);
        dCard card;
        int res = 成功;
        if (save == null || bean == null || !GameDatas.Cards_Dic.TryGetValue(id, out card))
            res = 碎片不存在;
        else if (万能碎片(bean) == id)
            res = 碎片不能合成;
        else if (save.拥有卡牌.Count(c => c == id) >= 上限(card))
            res = 卡牌已满;
        else if (碎片数(save, bean) < bean.Num)
            res = 碎片不够;
        else
        {
            int own = Math.Min(save.碎片[id], bean.Num);
            save.碎片[id] -= own;
            if (own < bean.Num)
                save.碎片[万能碎片(bean)] -= bean.Num - own;
            if (!save.拥有卡牌.Contains(id))
                save.新卡列表.Add(id);
            save.拥有卡牌.Add(id);
        }
        Console.WriteLine("combine " + (s.Account?.账号) + " " + id + ": " + (res == 成功 ? "card made" : "refused " + res));
        s.Send(MsgType.S2C_合成碎片结果, new 消息_合成碎片结果 { 结果 = res, 碎片ID = id });
    }

    static void 领取礼包(Session s, int id)
    {
        玩家存档数据 save = 存档(s);
        var reply = new 消息_领取礼包结果 { 结果 = 礼包不存在, 礼包ID = id };
        Action<Account, 消息_领取礼包结果> claim;
        if (save != null && SrcFactory.t_giftsContainer.GetBean(id) != null && 礼包.TryGetValue(id, out claim))
        {
            reply.结果 = 成功;
            claim(s.Account, reply);
        }
        Console.WriteLine("gift " + id + " of " + s.Account?.账号 + ": " + (reply.结果 < 0 ? "refused " + reply.结果
            : string.Join(", ", reply.领取结果列表.Select(r => (领取类型)r.领取类型 + " " + r.ID + " x" + r.数量))));
        s.Send(MsgType.S2C_领取礼包结果, reply);
    }

    /// <summary>
    /// A free fragment pack (奖励礼包次数 counts those the player may claim): the pieces of one card
    /// of the piece type, as many as making it takes, for the card the player holds fewest of.
    /// </summary>
    static void 领取碎片礼包(Account a, 消息_领取礼包结果 reply, int type)
    {
        玩家存档数据 save = a.存档;
        int left;
        if (!save.奖励礼包次数.TryGetValue(reply.礼包ID, out left))
        {
            reply.结果 = 礼包未解锁;
            return;
        }
        T_cardpieceBean bean = SrcFactory.t_cardpieceContainer.GetList.Where(b => b.Type == type && GameDatas.Cards_Dic.ContainsKey(b.Id))
            .OrderBy(b => save.拥有卡牌.Count(c => c == b.Id)).ThenBy(b => b.Id).FirstOrDefault();
        if (left <= 0 || bean == null)
        {
            reply.结果 = 礼包已满;
            return;
        }
        save.奖励礼包次数[reply.礼包ID] = left - 1;
        save.碎片[bean.Id] = (save.碎片.TryGetValue(bean.Id, out int had) ? had : 0) + bean.Num;
        reply.领取结果列表.Add(new 领取结果 { 领取类型 = (int)领取类型.碎片, ID = bean.Id, 数量 = bean.Num });
    }
}
