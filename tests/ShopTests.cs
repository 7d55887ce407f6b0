/*
 * Plays the shop in a running game against a test server and checks each purchase both on screen
 * and in the server's log. Paid brings in gold, dust or diamonds: once the game's own buy has been
 * answered unpaid, it sends the server the delivery message on a separate connection. OpenPack,
 * Slot, Slots, Price and Text drive and read the screens by path, parsing the game's tree dumps
 * with regexes. Before an action the facts take the server's line count and wait from it, so a
 * line from an earlier action cannot satisfy a later wait.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using FistNet;
using Xunit;

/// <summary>The shop from the program's start against the server: card packs, the dust shop, the black
/// market and the diamond store. Gold and dust come from the diamond store, paid by the platform the
/// test plays.</summary>
public class ShopTests
{
    /// <summary>
    /// The product-id prefix. Paid appends the product name to it, both in the delivery message and
    /// in the line it waits for.
    /// </summary>
    const string 商品 = "com.selrifen.fistoftruth.";
    const string 开包 = "ShopControl/OpenPackCanvasObj/CardPaskCtPrefab(Clone)/";
    const string 粉尘商铺 = "ShopControl/ShopCanvas/DustShopArea/PrefabCardInShop(Clone)";
    const string 黑市 = "ShopControl/ShopCanvas/CardsOtherShop";
    const string 黑市摊位 = "ShopControl/ShopCanvas/BlackMarketArea/PrefabCardInShop(Clone)";

    /// <summary>
    /// The player buys the store's item (PayItem n, in t_gemStore's order): the store stand-in answers
    /// unpaid. Then the payment platform, played here and nowhere else, tells the server that the
    /// account has paid, as a paid store would; the server delivers. Returns the server's line.
    /// </summary>
    internal static string Paid(GameServer server, Game game, string account, int item, string product, string text)
    {
        // Shop section 2 holds the PayItem entries. The game's own buy runs first, before the
        // server is told of any payment.
        game.Do("call ShopControl.区域显示 2");
        game.Do("call PayItem[" + item + "].BuyOnClick");
        // The count is read after the game's buy, so only a delivery line written after it can
        // match.
        int from = server.LineCount;
        using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            socket.Connect(IPAddress.Loopback, server.Port);
            // A new link, not the game's, sends the delivery naming the account and the product.
            // Its socket closes when the using block ends, after the line has been seen.
            new LinkInClient(socket, false).SendMsg(MsgType.S2C_付费项目发货, new ProtoMsg<string, string>(account, 商品 + product));
            string line = server.WaitFor("^paid " + account + " " + 商品 + product + ": .*", 30, from).Value;
            // The game must then show the given message, which confirms the client received what
            // the server delivered.
            game.Message(text);
            return line;
        }
    }

    /// <summary>Buys the pack of tile n and turns its five cards; the server's line once OK has closed the opening.</summary>
    static string OpenPack(GameServer server, Game game, int tile)
    {
        int from = server.LineCount;
        game.Do("call ShopControl.区域显示 0");
        game.Do("click ShopControl/PackTab/Content/CardPackPrefab" + tile + "/BuyPackBtn");
        // The purchase line is taken as soon as the server writes it; the card clicks and OK only
        // close the opening screen.
        string line = server.WaitFor("^pack .*", 30, from).Value;
        game.Until(开包 + "Card0", "Card0");
        // After a three-second wait, Card0 through Card3 are clicked in turn.
        game.Do("wait 3");
        for (int i = 0; i < 4; i++)
            game.Do("click " + 开包 + "Card" + i);
        game.Until(开包 + "OK", "OK [button]");
        game.Do("click " + 开包 + "OK");
        // Waiting for the canvas to go keeps the next action from landing on the opening screen.
        game.UntilGone("ShopControl/OpenPackCanvasObj");
        return line;
    }

    /// <summary>The first slot of a shop whose buy button works and whose price is at most the most given.</summary>
    static int Slot(Game game, string shop, int most = int.MaxValue, bool discounted = false) =>
        System.Array.FindIndex(Slots(game, shop), s => s.Contains("BuyCardBtn [button]\n") && Price(s) <= most && (!discounted || s.Contains("% off")));

    /// <summary>
    /// Dumps the tree of the shop's parent and splits it at each slot's heading. The text before
    /// the first slot is dropped, so index n is the slot the paths call [n]. Slot's FindIndex gives
    /// -1 when no slot qualifies.
    /// </summary>
    static string[] Slots(Game game, string shop) =>
        game.Do("tree " + shop.Substring(0, shop.LastIndexOf('/'))).Split("\n  PrefabCardInShop(Clone)").Skip(1).ToArray();

    /// <summary>
    /// The greedy ".*" takes the last number between "&gt;" and "&lt;" in the CrystalText, so a
    /// tagged price such as "&lt;b&gt;35&lt;/b&gt;" yields 35.
    /// </summary>
    static int Price(string slot) => int.Parse(Regex.Match(slot, @"CrystalText "".*>(\d+)<").Groups[1].Value);

    /// <summary>
    /// Takes the first quoted string in the node's dump, so a 金币Text dump holding "1000" yields
    /// 1000.
    /// </summary>
    static string Text(Game game, string path) => Regex.Match(game.Do("tree " + path), "\"(.*)\"").Groups[1].Value;

    [Fact]
    public void A_pack_opens_free_then_for_gold_with_the_cards_and_dust_the_server_gave()
    {
        using var server = new GameServer();
        using var game = new Game(server, "opener").NewPlayer(server, "开包的人");
        game.Do("call GameMain.EnterShop");
        Assert.Matches(@"Restock in \d\d:\d\d:\d\d", game.Until("ShopControl/CardsShop/RefreshTime", "Restock in"));
        game.Until("ShopControl/PackTab/Content/CardPackPrefab0", "Free draws: 1");

        string free = OpenPack(server, game, 0);
        // The free pack's line must list five card ids, "paid 0" and the dust total at its end.
        // The screen's dust text must equal that total.
        Match m = Regex.Match(free, @"^pack opener 1: (\d+,){4}\d+ dust \+\d+, paid 0 .* dust (\d+)$");
        Assert.True(m.Success, free);
        Assert.Equal(m.Groups[2].Value, Text(game, "ShopControl/粉尘Text"));

        // After the free draw, the pack's price shows as 100.
        Assert.Contains("\"100\"", game.Do("tree ShopControl/PackTab/Content/CardPackPrefab0/CurrentPackCoinText"));
        Paid(server, game, "opener", 2, "gold1000", "You got 1000 gold");
        // with the day's sign-in's 100
        Assert.Matches(@"^pack opener 1: .* paid 100 金币, gold 1000 ", OpenPack(server, game, 0));
        // 1000 bought plus the sign-in's 100, less the 100 pack, leaves 1000.
        game.Until("ShopControl/金币Text", "\"1000\"");
    }

    [Fact]
    public void The_dust_shop_sells_a_card_once_and_restocks_free_then_for_gold()
    {
        using var server = new GameServer();
        using var game = new Game(server, "duster").NewPlayer(server, "买粉尘卡");
        game.Do("call GameMain.EnterShop");
        Paid(server, game, "duster", 3, "dust1000", "You got 1000 dust");
        game.Do("call ShopControl.区域显示 1");
        game.Do("call CardsShop.Show");
        game.Until("ShopControl/CardsShop/RefreshCount", "Free refreshes today: 1");

        // Picks the first slot whose buy button works; no price limit is passed.
        int slot = Slot(game, 粉尘商铺);
        game.Do("click " + 粉尘商铺 + "[" + slot + "]/BuyCardBtn");
        // The count is taken after the detail opens and before the buy, so only this purchase's
        // line matches.
        int from = server.LineCount;
        game.Do("call CardDetailShow.BuyProduct");
        Match bought = server.WaitFor(@"^shop duster 1 slot " + slot + @": card \d+ for \d+ 粉尘, dust (\d+)", 30, from);
        game.Until(粉尘商铺 + "[" + slot + "]/StateText", "Sold out");
        Assert.Equal(bought.Groups[1].Value, Text(game, "ShopControl/粉尘Text"));

        from = server.LineCount;
        game.Do("call CardsShop.RefreshCardsShop");
        // The day's first refresh is free (paid 0, count 1), and the next one is then priced at
        // 50. After the refresh, no slot still shows as sold out.
        server.WaitFor("^refresh duster shop 1: paid 0 金币, count 1", 30, from);
        game.Until("ShopControl/CardsShop/RefresMoneyText", "\"50\"");
        Assert.DoesNotContain(Slots(game, 粉尘商铺), s => s.Contains("SellOutMask") && s.Contains("Sold out"));

        Paid(server, game, "duster", 2, "gold1000", "You got 1000 gold");
        from = server.LineCount;
        game.Do("call CardsShop.RefreshCardsShop");
        game.Do("click ShopControl/RefreshConfirmBtn");
        // The second refresh goes through the confirmation and costs 50, and the next is priced at
        // 100. Gold: 1000 bought plus 100 from sign-in, less 50, is 1050.
        server.WaitFor("^refresh duster shop 1: paid 50 金币, count 2", 30, from);
        game.Until("ShopControl/CardsShop/RefresMoneyText", "\"100\"");
        game.Until("ShopControl/金币Text", "\"1050\"");
    }

    [Fact]
    public void The_black_market_opens_after_two_packs_and_sells_at_its_discount()
    {
        using var server = new GameServer();
        using var game = new Game(server, "marketeer").NewPlayer(server, "黑市常客");
        game.Do("call GameMain.EnterShop");
        string locked = game.Do("tree " + 黑市);
        // Before any pack, the black market's button is disabled. Two packs, the second paid with
        // the bought gold, open it, and the game offers to go there.
        Assert.Contains("_cardBtn [button disabled]", locked);
        Assert.Contains("Unlocks after 2 packs", locked);

        OpenPack(server, game, 0);
        Paid(server, game, "marketeer", 2, "gold1000", "You got 1000 gold");
        OpenPack(server, game, 0);
        game.Message("The black market is open! Go there now?", "okBtn");
        Assert.Contains("_cardBtn [button]", game.Do("tree " + 黑市));

        string paid = Paid(server, game, "marketeer", 3, "dust1000", "You got 1000 dust");
        // The dust total on the delivery line is the base for the exact dust expected after the
        // buy.
        int dust = int.Parse(Regex.Match(paid, @"dust (\d+)$").Groups[1].Value);
        game.Do("call ShopControl.区域显示 3");
        // The slot must be discounted and cost at most 1000, so the bought dust covers it.
        int slot = Slot(game, 黑市摊位, 1000, discounted: true);
        string shown = game.Do("tree " + 黑市摊位 + "[" + slot + "]");
        int was = int.Parse(Regex.Match(shown, @"Was (\d+)").Groups[1].Value), off = int.Parse(Regex.Match(shown, @"(\d+)% off").Groups[1].Value);
        // The old price less the discount, rounded up: 150 at 15% off gives (150*85+99)/100 = 128,
        // which is 127.5 rounded up.
        int price = (was * (100 - off) + 99) / 100;
        Assert.Equal(price, Price(shown));
        game.Do("click " + 黑市摊位 + "[" + slot + "]/BuyCardBtn");
        int from = server.LineCount;
        game.Do("call CardDetailShow.BuyProduct");
        // The server's line must show that price and the dust left after paying it.
        server.WaitFor(@"^shop marketeer 2 slot " + slot + @": card \d+ for " + price + " 粉尘, dust " + (dust - price), 30, from);
        game.Until(黑市摊位 + "[" + slot + "]/StateText", "Sold out");
    }

    [Fact]
    public void The_diamond_store_shows_the_platform_prices_delivers_nothing_unpaid_and_what_the_platform_reports_paid()
    {
        using var server = new GameServer();
        using var game = new Game(server, "payer").NewPlayer(server, "付费玩家");
        game.Do("call GameMain.EnterShop");
        game.Do("call ShopControl.区域显示 2");
        // Waiting for "$5.00" lets the platform prices load before the "$1.00" price is checked.
        string store = game.Until("ShopControl/PayShop/payRectTrans", "\"$5.00\"");
        Assert.Contains("payPrice \"$1.00\"", store);

        // With no delivery, the game's buy leaves diamonds at 0 and the server writes no "paid
        // payer" line.
        game.Do("call PayItem[0].BuyOnClick");
        game.Do("wait 1");
        Assert.Contains("[SelrifenSDK] payment of 1 for " + 商品 + "diamond60 (60钻石) not made: the store answers unpaid", game.Output);
        Assert.Equal("0", Text(game, "ShopControl/钻石Text"));
        Assert.DoesNotContain("paid payer", server.Output);

        // After the diamond60 delivery, the server's line ends at 120 diamonds, and the screen
        // must show the same.
        Assert.EndsWith("diamonds 120 dust 0", Paid(server, game, "payer", 0, "diamond60", "You got 60 diamonds"));
        Assert.Equal("120", Text(game, "ShopControl/钻石Text"));
        // The month card also logs a buff line for item 4 and raises diamonds from 120 to 420. The
        // item's tip then shows the time left.
        Paid(server, game, "payer", 4, "monthcard", "Month card active");
        Assert.Matches(@"^buff payer 4 until ", server.WaitFor("^buff payer .*").Value);
        game.Until("ShopControl/PayShop/payRectTrans/PayItemPrefab(Clone)[4]/payTipText", "Time left: 29");
        Assert.Equal("420", Text(game, "ShopControl/钻石Text"));
    }

    [Fact]
    public void Too_little_gold_or_dust_a_sold_out_slot_and_the_locked_black_market_are_refused()
    {
        using var server = new GameServer();
        using var game = new Game(server, "rejected").NewPlayer(server, "被拒的玩家");
        game.Do("call GameMain.EnterShop");
        game.Do("call ShopControl.区域显示 1");
        game.Do("click " + 粉尘商铺 + "[" + Slot(game, 粉尘商铺) + "]/BuyCardBtn");
        // With no dust, the detail's buy button is disabled. Calling the buy anyway gets a message
        // from the client, and the server writes no shop line.
        Assert.Contains("[button disabled]", game.Do("tree ShopControl/CardDetailShow/BuyBtn"));
        game.Do("call CardDetailShow.BuyProduct");
        game.Message("Not enough dust");
        Assert.DoesNotContain("shop rejected", server.Output);

        // the day's sign-in's 100 gold, less a paid refresh of the dust shop, is too little for a pack
        game.Do("call CardsShop.Show");
        game.Do("call CardsShop.RefreshCardsShop");
        server.WaitFor("^refresh rejected shop 1: paid 0 金币, count 1");
        game.Until("ShopControl/CardsShop/RefresMoneyText", "\"50\"");
        game.Do("call CardsShop.RefreshCardsShop");
        game.Do("click ShopControl/RefreshConfirmBtn");
        server.WaitFor("^refresh rejected shop 1: paid 50 金币, count 2");
        // OpenPack here uses the free draw. The paid draw then fails in the client, so the server
        // has only one pack line.
        OpenPack(server, game, 0);
        game.Do("click ShopControl/PackTab/Content/CardPackPrefab0/BuyPackBtn");
        game.Message("Not enough gold to open the pack");
        Assert.Single(Regex.Matches(server.Output, "^pack ", RegexOptions.Multiline));
        // a refresh the server refuses costs nothing and asks for nothing
        string gold = Text(game, "ShopControl/金币Text");
        game.Do("call CardsShop.RefreshCardsShop");
        game.Do("click ShopControl/RefreshConfirmBtn");
        // After the refusal the count stays at 2, a message box whose dump starts with "! "
        // appears, and the gold text is unchanged.
        server.WaitFor("^refresh rejected shop 1: refused -3, count 2");
        game.Do("wait 1");
        Assert.StartsWith("! ", game.Do("tree MessageBoxPrefab(Clone)"));
        Assert.Equal(gold, Text(game, "ShopControl/金币Text"));

        Paid(server, game, "rejected", 3, "dust1000", "You got 1000 dust");
        game.Do("call ShopControl.区域显示 3");
        game.Do("call CardsOtherShop.Show");
        // Only one pack has been opened, fewer than the two the black market needs. The server
        // therefore refuses this buy, and the game says the market is locked.
        int cheap = Slot(game, 黑市摊位, 1000);
        game.Do("click " + 黑市摊位 + "[" + cheap + "]/BuyCardBtn");
        int from = server.LineCount;
        game.Do("call CardDetailShow.BuyProduct");
        server.WaitFor("^shop rejected 2 slot " + cheap + ": refused -1", 30, from);
        game.Message("The black market is locked");

        game.Do("call ShopControl.区域显示 1");
        // The slot is bought once, then the same buy is sent again from the detail, which is still
        // open. The server refuses it, and the game says it was already bought.
        int slot = Slot(game, 粉尘商铺);
        game.Do("click " + 粉尘商铺 + "[" + slot + "]/BuyCardBtn");
        game.Do("call CardDetailShow.BuyProduct");
        game.Until(粉尘商铺 + "[" + slot + "]/StateText", "Sold out");
        from = server.LineCount;
        game.Do("call CardDetailShow.BuyProduct");
        server.WaitFor("^shop rejected 1 slot " + slot + ": refused -3", 30, from);
        game.Message("Already bought");
    }
}
