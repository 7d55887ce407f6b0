using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The welfare jobs from the program's start against the server: the daily sign-in, the
/// welfare panel (the month card's daily gift, the pack points exchange), the buff and energy pushes.</summary>
public class WelfareTests
{
    const string Boon = "GameMain/GameMainCanvasObj/UIBoonForm(Clone)";

    [Fact]
    public void A_player_signs_in_as_the_lobby_loads_once_a_day_and_the_next_day_brings_the_next_reward()
    {
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_DAY_SECONDS"] = "30" });
        using (var game = new Game(server, "signer").NewPlayer(server, "签到的玩家"))
        {
            Assert.Contains("Seven-day sign-in, round 1", game.Until("SignCanvas(Clone)", "+100"));
            server.WaitFor(@"^signin signer: round 1 day 1: 金钱 0 x100; gold 100 ");
            game.Do("call UISignControlForm.ShowSignAwardFace");
            server.WaitFor("^signin seen signer$");
            game.Do("call UISignControlForm.OnClose");
            game.UntilGone("SignCanvas(Clone)");
        }
        // Back in the lobby: the day's change brings the next day's sign-in.
        using var again = new Game(server, "signer").LogIn("GameMain");
        server.WaitFor(@"^signin signer: round 1 day 2: 粉尘 0 x50; gold 100 diamonds 0 dust 50 ", 70);
        again.Until("SignCanvas(Clone)", "+50");
    }

    [Fact]
    public void A_second_sign_in_the_same_day_the_month_card_without_its_buff_and_too_few_points_are_refused()
    {
        using var server = new GameServer();
        using (var first = new Game(server, "greedy").NewPlayer(server, "贪心的玩家"))
            first.Until("SignCanvas(Clone)", "+100");
        // Back the same day: no second sign-in.
        using var game = new Game(server, "greedy").LogIn("GameMain");
        game.Do("call GameMain.OpenUIBoonForm");
        Assert.Contains("未激活", game.Until(Boon + "/MonthCard", "MonthCardTipText"));
        game.Do("call UIMonthCardOfBoonForm.GetMonthCard");
        game.Message("message \"This gift is not unlocked\"");
        server.WaitFor("^gift 1 of greedy: refused -2$");

        // The points page's claim is disabled below its points; a client that claims anyway is refused.
        game.Do("click " + Boon + "/Toggle0");
        game.Do("click " + Boon + "/Toggle3");
        game.Do("call UIBoonForm.OnBtnChange");
        game.Until(Boon + "/InfoFaceTran", "UIIntegrationForm(Clone)");
        game.Do("call UIIntegrationForm.UpdateToogle 0");
        game.Do("call UIIntegrationForm.领取积分");
        // It asks first when the page's cards would turn to dust, as the starter deck's copies decide.
        if (!game.Do("tree MessageBoxPrefab(Clone)").StartsWith("! "))
            game.Do("click MessageBoxPrefab(Clone)/okBtn2");
        server.WaitFor("^points gift 1 of greedy: refused 2$");

        Assert.Single(Regex.Matches(server.Output, "(?m)^signin greedy: round"));
        Assert.StartsWith("! ", game.Do("tree SignCanvas(Clone)"));
    }
}
