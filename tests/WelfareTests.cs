using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The welfare jobs from the program's start against the server: the daily sign-in, the
/// welfare panel (the month card's daily gift, the pack points exchange), the buff and energy pushes.</summary>
public class WelfareTests
{
    const string Boon = "GameMain/GameMainCanvasObj/UIBoonForm(Clone)";

    /// <summary>The welfare panel on its tab (BoonBtnType): the tab shown is toggled off, the other on.</summary>
    static void Tab(Game game, int from, int to)
    {
        game.Do("click " + Boon + "/Toggle" + from);
        game.Do("click " + Boon + "/Toggle" + to);
        game.Do("call UIBoonForm.OnBtnChange");
    }

    [Fact]
    public void A_player_signs_in_as_the_lobby_loads_once_a_day_and_the_next_day_brings_the_next_reward()
    {
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_DAY_SECONDS"] = "25" });
        // From a day's start, the new player's first lobbies (NewPlayer's two) fall in that day; the
        // next day's sign-in comes to the lobby.
        server.WaitFor("^day ", 30);
        using var game = new Game(server, "signer").NewPlayer(server, "签到的玩家");
        server.WaitFor(@"^signin signer: round 1 day 1: 金钱 0 x100; gold 100 ");
        server.WaitFor(@"^signin signer: round 1 day 2: 粉尘 0 x50; gold 100 diamonds 0 dust 50 ", 30);
        Assert.Contains("Seven-day sign-in, round 1", game.Until("SignCanvas(Clone)", "+50"));
        game.Do("call UISignControlForm.ShowSignAwardFace");
        server.WaitFor("^signin seen signer$");
        game.Do("call UISignControlForm.OnClose");
        game.UntilGone("SignCanvas(Clone)");
    }

    [Fact]
    public void A_bought_month_card_gives_its_gift_once_a_day_until_its_buff_expires()
    {
        // The month card's 43200 minutes last 21.6 s.
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_BUFF_MINUTE_SECONDS"] = "0.0005" });
        using var game = new Game(server, "carded").NewPlayer(server, "月卡玩家");
        game.Do("call GameMain.EnterShop");
        // The payment platform, played by the tests alone, tells the server the month card is paid.
        ShopTests.Paid(server, game, "carded", 4, "monthcard", "Month card active");
        server.WaitFor("^buff carded 4 until ");
        game.Do("call ShopControl.BackOnClick");
        game.Do("call GameMain.OpenUIBoonForm");
        game.Until(Boon + "/MonthCard", "GetMonthCardBtn [button]");
        game.Do("click " + Boon + "/MonthCard/GetMonthCardBtn");
        server.WaitFor("^gift 1 of carded: 钻石 0 x10$");
        game.UntilGone(Boon + "/MonthCard/GetMonthCardBtn");
        game.Do("call UIMonthCardOfBoonForm.GetMonthCard");
        server.WaitFor("^gift 1 of carded: refused -4$");
        server.WaitFor("^buff expired carded: 4$", 40);
        // Shown again, the tab reads the buffs anew.
        Tab(game, 0, 1);
        Tab(game, 1, 0);
        game.Until(Boon + "/MonthCard", "Not active");
    }

    [Fact]
    public void The_point_of_a_first_pack_buys_the_first_points_page_once()
    {
        using var server = new GameServer();
        using var game = new Game(server, "collector").NewPlayer(server, "积分玩家");
        game.Do("call GameMain.EnterShop");
        game.Do("click ShopControl/PackTab/Content/CardPackPrefab0/BuyPackBtn");
        server.WaitFor("^pack collector 1: ");
        game.Until("ShopControl/OpenPackCanvasObj", "CardPaskCtPrefab(Clone)");
        game.Do("call ShopControl.FinishOpenPack");
        game.Do("call ShopControl.BackOnClick");
        game.Do("call GameMain.OpenUIBoonForm");
        Tab(game, 0, 3);
        game.Until(Boon + "/InfoFaceTran/UIIntegrationForm(Clone)", "领取按钮 [button]");
        game.Do("call UIIntegrationForm.领取积分");
        // It asks first when the page's cards would turn to dust, as the starter deck's copies decide.
        if (!game.Do("tree MessageBoxPrefab(Clone)").StartsWith("! "))
            game.Do("click MessageBoxPrefab(Clone)/okBtn2");
        server.WaitFor(@"^points gift 1 of collector: 卡牌 1005 x1; ");
        game.Until(Boon + "/InfoFaceTran/UIIntegrationForm(Clone)", "已领取");
    }

    [Fact]
    public void Energy_spent_on_a_stage_comes_back_a_point_at_a_time_up_to_the_cap()
    {
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_ENERGY_SECONDS"] = "1" });
        // The tutorial's first stage costs 5 of the 100 energy.
        using var game = new Game(server, "tired").NewPlayer(server, "疲惫的玩家", firstBattle: true);
        server.WaitFor("^energy tired: 96$", 30);
        server.WaitFor("^energy tired: 100$", 10);
        BattleScreen.Deploying(game);
        game.Do("call BattleUI_Sys.发起投降");
        game.Until(BattleScreen.B, "\n  失败画面\n");
        BattleScreen.Leave(game);
        game.Do("call GameMain.EnterPVE");
        game.Until("ScenePVE/Canvas/goWarMap/textPlayerMP", "\"100/100\"");
        Assert.DoesNotContain("energy tired: 101", server.Output);
    }

    [Fact]
    public void A_second_sign_in_the_same_day_the_month_card_without_its_buff_and_too_few_points_are_refused()
    {
        using var server = new GameServer();
        // The new player signs in on the first lobby; back the same day, no second sign-in.
        using var game = new Game(server, "greedy").NewPlayer(server, "贪心的玩家");
        game.Do("call GameMain.OpenUIBoonForm");
        Assert.Contains("Not active", game.Until(Boon + "/MonthCard", "MonthCardTipText"));
        game.Do("call UIMonthCardOfBoonForm.GetMonthCard");
        game.Message("message \"This gift is not unlocked\"");
        server.WaitFor("^gift 1 of greedy: refused -2$");

        // The points page's claim is disabled below its points; a client that claims anyway is refused.
        Tab(game, 0, 3);
        game.Until(Boon + "/InfoFaceTran", "UIIntegrationForm(Clone)");
        game.Do("call UIIntegrationForm.UpdateToogle 0");
        game.Do("call UIIntegrationForm.领取积分");
        if (!game.Do("tree MessageBoxPrefab(Clone)").StartsWith("! "))
            game.Do("click MessageBoxPrefab(Clone)/okBtn2");
        server.WaitFor("^points gift 1 of greedy: refused 2$");

        Assert.Single(Regex.Matches(server.Output, "(?m)^signin greedy: round"));
        Assert.StartsWith("! ", game.Do("tree SignCanvas(Clone)"));
    }
}
