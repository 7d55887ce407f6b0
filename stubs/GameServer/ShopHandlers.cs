// The game server's stand-in: the shop. Card packs (t_cardshop, t_lotter), the dust shop (type 1)
// and the black market (type 2) stocked from t_library and refreshed by t_refresh and at the hours
// of t_storeRefreshTime, and the delivery of the diamond store's products once the payment
// platform reports them paid. The game's own rules run on the player's save: Player's statics
// point at it for the call (the server runs one handler at a time).
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;
using UnityEngine;

public static class ShopHandlers
{
    const int 摊位数 = 7;
    const string 月卡 = "com.selrifen.fistoftruth.monthcard";
    static readonly System.Random 随机 = new System.Random();

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_请求商店刷新时间] = (s, ms) =>
        {
            if (s.LoggedIn)
                s.Send(MsgType.S2C_商店按时自动刷新, DateTime.FromBinary(s.Account.存档.商店自动刷新时间));
        };
        server.Handlers[MsgType.C2S_请求购买卡包次数] = (s, ms) =>
        {
            if (s.LoggedIn)
                s.Send(MsgType.S2C_购买卡包次数, s.Account.存档.每天卡包付费抽取次数);
        };
        server.Handlers[MsgType.C2S_购买卡包] = (s, ms) => 购买卡包(s, Serializer.Deserialize<消息_购买卡包请求>(ms));
        server.Handlers[MsgType.C2C_请求商店刷新次数] = (s, ms) =>
        {
            int 类型 = Serializer.Deserialize<int>(ms);
            if (s.LoggedIn)
                s.Send(MsgType.S2C_刷新商店次数, new 消息_商店刷新次数 { 商店类型 = 类型, 刷新次数 = 刷新次数(s.Account.存档, 类型) });
        };
        server.Handlers[MsgType.C2S_刷新商店商品] = (s, ms) => 刷新商店(s, Serializer.Deserialize<消息_刷新商店商品>(ms));
        server.Handlers[MsgType.C2S_购买商店商品] = (s, ms) => 购买商品(s, Serializer.Deserialize<消息_购买商店商品>(ms));
        // The payment platform's order to deliver: (account, product id), on a link of its own.
        server.Handlers[MsgType.S2C_付费项目发货] = (s, ms) => 付费发货(server, s, Serializer.Deserialize<ProtoMsg<string, string>>(ms));
        server.Every(1, () => 按时补货(server));
    }

    /// <summary>A new save's shops: stocked, with no refresh used, and the time of the next restock.</summary>
    public static void 开张(玩家存档数据 save)
    {
        进货(save, 1);
        进货(save, 2);
        save.商店刷新信息[1] = new 商店刷新数据();
        save.商店刷新信息[2] = new 商店刷新数据();
        save.商店自动刷新时间 = 下次补货时间(DateTime.UtcNow).ToBinary();
    }

    static 玩家存档数据 以玩家(Session s)
    {
        Player.玩家数据 = s.Account.存档;
        Player.重新计算玩家BUFF属性();
        return Player.玩家数据;
    }

    static int 刷新次数(玩家存档数据 save, int 类型)
    {
        商店刷新数据 info;
        return save.商店刷新信息.TryGetValue(类型, out info) ? info.刷新次数 : 0;
    }

    /// <summary>
    /// Free draws first (t_cardshop Free), then the price t_lotter gives for today's paid draws. The
    /// cards are drawn from the pack's races less its excluded cards; a card the player holds as many
    /// copies of as the client keeps turns into dust, as Player.获得卡牌 does.
    /// </summary>
    static void 购买卡包(Session s, 消息_购买卡包请求 msg)
    {
        if (!s.LoggedIn)
            return;
        玩家存档数据 save = 以玩家(s);
        T_cardshopBean pack = SrcFactory.t_cardshopContainer.GetBean(msg.购买卡包ID);
        int 抽取次数, 付费次数;
        save.卡包抽取次数.TryGetValue(msg.购买卡包ID, out 抽取次数);
        save.每天卡包付费抽取次数.TryGetValue(msg.购买卡包ID, out 付费次数);
        var reply = new 消息_购买卡包结果 { 购买卡包ID = msg.购买卡包ID, 本日付费购买此卡包次数 = 付费次数 };
        int 货币 = 0, 价格 = 0;
        bool 付费 = pack != null && 抽取次数 >= pack.Free;
        if (付费)
            CurrencyUtil.GetCardCurrencyOrPrice(pack.Id, 付费次数, out 货币, out 价格);
        if (pack == null || msg.本日付费购买此卡包次数 != 付费次数)
            reply.结果 = 购买卡包结果枚举.次数不正确;
        else if (pack.Num > 0 && 抽取次数 >= pack.Num)
            reply.结果 = 购买卡包结果枚举.该卡包已卖完;
        else if (!Player.判断是否满足解锁条件(pack.Unlock))
            reply.结果 = 购买卡包结果枚举.该卡包未解锁;
        else if (CurrencyUtil.GetPlayerCurrency(货币) < 价格)
            reply.结果 = 货币 == (int)奖励类型.钻石 ? 购买卡包结果枚举.钻石不足 : 购买卡包结果枚举.金币不足;
        if (reply.结果 != 购买卡包结果枚举.成功抽包)
        {
            Console.WriteLine("pack refused " + s.Account.账号 + " " + msg.购买卡包ID + ": " + reply.结果);
            s.Send(MsgType.S2C_购买卡包结果, reply);
            return;
        }
        if (付费)
        {
            CurrencyUtil.UsePlayerCurrent(货币, 价格);
            reply.本日付费购买此卡包次数 = save.每天卡包付费抽取次数[pack.Id] = 付费次数 + 1;
        }
        save.卡包抽取次数[pack.Id] = 抽取次数 + 1;
        save.开包数量++;
        save.卡包抽取积分 += pack.Mark;
        List<int> races = 数列(pack.Race), 除外 = 数列(pack.NoneCard);
        List<dCard> 卡池 = GameDatas.Cards_Dic.Values.Where(c => races.Contains((int)c.种族) && !除外.Contains(c.ID)).ToList();
        int 粉尘 = save.粉尘;
        for (int i = 0; i < pack.Max; i++)
        {
            dCard card = 卡池[随机.Next(卡池.Count)];
            reply.cardPack.Add(card.ID);
            Player.获得卡牌(card.ID);
        }
        Console.WriteLine("pack " + s.Account.账号 + " " + pack.Id + ": " + string.Join(",", reply.cardPack) + " dust +" + (save.粉尘 - 粉尘)
            + ", paid " + 价格 + " " + (奖励类型)货币 + ", gold " + save.金钱 + " diamonds " + save.钻石 + " dust " + save.粉尘);
        s.Send(MsgType.S2C_购买卡包结果, reply);
    }

    static List<int> 数列(string json)
    {
        JSONNode array = JSON.Parse(json);
        return Enumerable.Range(0, array == null ? 0 : array.Count).Select(i => array[i].AsInt).ToList();
    }

    /// <summary>Seven products of the shop's library, none bought; the black market discounts some of them.</summary>
    static void 进货(玩家存档数据 save, int 类型)
    {
        int[] 商品 = SrcFactory.t_libraryContainer.GetList.Where(b => b.Library == 类型).Select(b => b.Id)
            .OrderBy(id => 随机.Next()).Take(摊位数).ToArray();
        int[] 折扣 = new int[商品.Length];
        if (类型 == (int)购买位置.粉尘秘店)
        {
            var 数量表 = SrcFactory.t_storeDiscountNumContainer.GetList;
            var 折扣表 = SrcFactory.t_storeDiscountRateContainer.GetList;
            int 打折数 = 数量表[随机.Next(数量表.Count)].Id;
            foreach (int i in Enumerable.Range(0, 折扣.Length).OrderBy(i => 随机.Next()).Take(打折数))
                折扣[i] = 折扣表[随机.Next(折扣表.Count)].Id;
        }
        save.商店商品[类型] = 商品;
        save.商店商品折扣[类型] = 折扣;
        save.商店商品购买记录[类型] = new bool[摊位数];
    }

    static void 发送商品列表(Session s, int 类型)
    {
        玩家存档数据 save = s.Account.存档;
        s.Send(MsgType.S2C_刷新商店商品列表, new 消息_刷新商店商品列表 { 商店类型 = 类型, 商品列表 = save.商店商品[类型], 商品折扣列表 = save.商店商品折扣[类型] });
    }

    /// <summary>
    /// The refresh numbered one past today's count costs what its t_refresh row says (0 = free).
    /// The new list goes first: the client counts a refresh when it arrives, and then takes the
    /// count of the result.
    /// </summary>
    static void 刷新商店(Session s, 消息_刷新商店商品 msg)
    {
        if (!s.LoggedIn || !s.Account.存档.商店商品.ContainsKey(msg.商店类型))
            return;
        玩家存档数据 save = 以玩家(s);
        int 次数 = 刷新次数(save, msg.商店类型);
        T_refreshBean row = SrcFactory.t_refreshContainer.GetList.Find(r => r.Type == msg.商店类型 && r.Time == 次数 + 1);
        var reply = new 消息_刷新商店商品结果 { 商店类型 = msg.商店类型, 次数 = 次数 };
        if (msg.次数 != 次数)
            reply.结果 = -1;
        else if (row == null)
            reply.结果 = -2;
        else if (CurrencyUtil.GetPlayerCurrency(row.Currency) < row.Number)
            reply.结果 = -3;
        else
        {
            CurrencyUtil.UsePlayerCurrent(row.Currency, row.Number);
            reply.次数 = save.商店刷新信息[msg.商店类型].刷新次数 = 次数 + 1;
            进货(save, msg.商店类型);
            发送商品列表(s, msg.商店类型);
        }
        Console.WriteLine("refresh " + s.Account.账号 + " shop " + msg.商店类型 + ": " + (reply.结果 < 0 ? "refused " + reply.结果 : "paid " + row.Number + " " + (奖励类型)row.Currency) + ", count " + reply.次数);
        s.Send(MsgType.S2C_刷新商店商品结果, reply);
    }

    /// <summary>
    /// The price is CardInShop's: the first price until the product has been bought once, less the
    /// slot's discount. Codes are CardDetailShow's: -1 black market locked, -2 no such product, -3
    /// bought, -4 card collected, -5 too little currency, -6 not the slot's product.
    /// </summary>
    static void 购买商品(Session s, 消息_购买商店商品 msg)
    {
        if (!s.LoggedIn)
            return;
        玩家存档数据 save = 以玩家(s);
        var reply = new 消息_购买商店商品结果 { 商店类型 = msg.商店类型, 摊位Index = msg.摊位Index };
        T_libraryBean product = SrcFactory.t_libraryContainer.GetBean(msg.物品ID);
        int[] 商品;
        bool 首次 = product != null && !save.库商品购买次数.ContainsKey(product.Id);
        int 价格 = product == null ? 0 : 首次 ? product.N_price : product.Price;
        int 卡牌 = product == null ? 0 : JSON.Parse(首次 ? product.First_random : product.Subsequent_random)[2].AsInt;
        dCard card = DBtools.GetCardMod(卡牌);
        if (msg.商店类型 == (int)购买位置.粉尘秘店 && !Player.判断是否满足解锁条件((int)功能枚举.粉尘黑市))
            reply.结果 = -1;
        else if (product == null || card == null || !save.商店商品.TryGetValue(msg.商店类型, out 商品))
            reply.结果 = -2;
        else if (msg.摊位Index < 0 || msg.摊位Index >= 商品.Length || 商品[msg.摊位Index] != product.Id)
            reply.结果 = -6;
        else if (save.商店商品购买记录[msg.商店类型][msg.摊位Index])
            reply.结果 = -3;
        else if (save.拥有卡牌.Count(c => c == 卡牌) >= 3 || card.稀有度 == 卡牌稀有度.传说 && save.拥有卡牌.Contains(卡牌))
            reply.结果 = -4;
        else
        {
            int 折扣 = save.商店商品折扣[msg.商店类型][msg.摊位Index];
            if (折扣 > 0)
                价格 = Mathf.CeilToInt(价格 * 折扣 / 100f);
            if (CurrencyUtil.GetPlayerCurrency(product.Price_type) < 价格)
                reply.结果 = -5;
            else
            {
                CurrencyUtil.UsePlayerCurrent(product.Price_type, 价格);
                save.库商品购买次数[product.Id] = save.库商品购买次数.GetValueOrDefault(product.Id) + 1;
                save.商店商品购买记录[msg.商店类型][msg.摊位Index] = true;
                reply.购买结果列表.Add(new 领取结果 { 领取类型 = (int)领取类型.卡牌, ID = 卡牌, 数量 = 1 });
                Player.获得卡牌(卡牌);
            }
        }
        Console.WriteLine("shop " + s.Account.账号 + " " + msg.商店类型 + " slot " + msg.摊位Index + ": "
            + (reply.结果 < 0 ? "refused " + reply.结果 : "card " + 卡牌 + " for " + 价格 + " " + (奖励类型)product.Price_type + ", dust " + save.粉尘));
        s.Send(MsgType.S2C_购买商店商品结果, reply);
    }

    static DateTime 下次补货时间(DateTime now)
    {
        return SrcFactory.t_storeRefreshTimeContainer.GetList
            .SelectMany(t => new[] { now.Date.AddHours(t.RefreshTime), now.Date.AddDays(1).AddHours(t.RefreshTime) })
            .Where(t => t > now).Min();
    }

    /// <summary>
    /// At each restock hour both shops get new stock; the first restock of a day also starts the
    /// day's counts of paid packs and refreshes. A player in the lobby is told at once.
    /// </summary>
    static void 按时补货(Server server)
    {
        DateTime now = DateTime.UtcNow;
        foreach (Account a in server.Accounts.Values)
        {
            玩家存档数据 save = a.存档;
            DateTime due = save == null ? DateTime.MaxValue : DateTime.FromBinary(save.商店自动刷新时间);
            if (due > now)
                continue;
            if (due.Date < now.Date || due.Hour == SrcFactory.t_storeRefreshTimeContainer.GetList.Min(t => t.RefreshTime))
            {
                save.每天卡包付费抽取次数.Clear();
                save.商店刷新信息[1] = new 商店刷新数据();
                save.商店刷新信息[2] = new 商店刷新数据();
            }
            进货(save, 1);
            进货(save, 2);
            save.商店自动刷新时间 = 下次补货时间(now).ToBinary();
            Console.WriteLine("restock " + a.账号);
            Session s = a.Session;
            if (s == null || !s.InLobby)
                continue;
            foreach (int 类型 in new[] { 1, 2 })
            {
                发送商品列表(s, 类型);
                s.Send(MsgType.S2C_刷新商店次数, new 消息_商店刷新次数 { 商店类型 = 类型, 刷新次数 = 刷新次数(save, 类型) });
            }
            s.Send(MsgType.S2C_购买卡包次数, save.每天卡包付费抽取次数);
            s.Send(MsgType.S2C_商店按时自动刷新, DateTime.FromBinary(save.商店自动刷新时间));
        }
    }

    /// <summary>
    /// The platform's link is not a player's: it names the account and the product it has been
    /// paid for. The save gets what PayShop.SendHasBuyProduct gives (the reward, the first purchase's
    /// bonus diamonds, the paid amount; the month card's buff), and the player's client is told.
    /// </summary>
    static void 付费发货(Server server, Session s, ProtoMsg<string, string> order)
    {
        Account a = server.FindAccount(order.m1);
        T_gemStoreBean product = SrcFactory.t_gemStoreContainer.GetBean(order.m2 ?? "");
        string refused = s.Account != null ? "not from the platform" : a == null || a.玩家名称 == null ? "no such player"
            : product == null || product.On != 1 ? "no such product"
            : product.Limit == 0 && a.存档.钻石付费次数.ContainsKey(product.Id) ? "bought once already" : null;
        if (refused != null)
        {
            Console.WriteLine("payment refused " + order.m1 + " " + order.m2 + ": " + refused);
            return;
        }
        玩家存档数据 save = Player.玩家数据 = a.存档;
        switch ((奖励类型)product.Type)
        {
            case 奖励类型.金币:
                save.金钱 += product.Reward;
                break;
            case 奖励类型.钻石:
                save.钻石 += product.Reward;
                if (product.TherReaward == 0)
                    save.充值钻石 += product.Reward;
                break;
            case 奖励类型.粉尘:
                save.粉尘 += product.Reward;
                break;
        }
        save.付费金额 += product.Price;
        if (!save.钻石付费次数.ContainsKey(product.Id))
            save.钻石 += product.AddDiamond;
        save.钻石付费次数[product.Id] = save.钻石付费次数.GetValueOrDefault(product.Id) + 1;
        Console.WriteLine("paid " + a.账号 + " " + product.Id + ": gold " + save.金钱 + " diamonds " + save.钻石 + " dust " + save.粉尘);
        // The buff goes first: the delivery redraws the month card's item, with its time left.
        if (product.Id == 月卡)
        {
            Buffs.增加(a, (int)BUFF类型.海魔免死);
        }
        if (a.Session != null)
            a.Session.Send(MsgType.S2C_付费项目发货, product.Id);
    }
}
