using System.Collections.Generic;
using FistNet;
using Xunit;

/// <summary>The GM console (G1) and the test cheat panel (G2), from the program's start against the
/// server, for an account GAMESERVER_GM_ACCOUNTS names; then the commands refused.</summary>
public class GmTests
{
    /// <summary>
    /// A new dictionary on each read; GameServer merges it into a copy with its port setting, so no
    /// test's settings reach another's.
    /// </summary>
    static Dictionary<string, string> Gms => new Dictionary<string, string> { ["GAMESERVER_GM_ACCOUNTS"] = "gm1" };

    [Fact]
    public void A_GM_adds_to_the_save_with_commands_the_client_applies_and_with_the_cheat_panel()
    {
        using var server = new GameServer(Gms);
        // NewPlayer quits the first program and returns a second one in the same folder, already
        // in the plain lobby past the tutorial; game holds that second program.
        using var game = new Game(server, "gm1").NewPlayer(server, "测试员甲");
        game.Do("call UIGM.ActiveBtn");
        // Types into the console's input field and then sends; each Do waits for the host's done
        // mark, so the send sees the typed text.
        void Gm(string command)
        {
            game.Do("type GameMain/UIGM/mChatInput " + command);
            game.Do("call UIGM.SendMsg");
        }
        Gm("加钱 500");
        // Waiting on the server's result line first means the screen check below is made against a
        // change the server has applied.
        server.WaitFor("^gm gm1 加钱 500: 加钱成功$");
        // with the day's sign-in's 100
        game.Until("ShopControl/金币Text", "600");
        Gm("加钻石 30");
        game.Until("ShopControl/钻石Text", "30");
        Gm("加卡牌 1205");
        server.WaitFor("^gm gm1 加卡牌 1205: 加卡牌成功$");
        Gm("加月卡");
        server.WaitFor("^gm gm1 加月卡: 加月卡成功$");
        // The month card has no counter on screen, so it is checked through the award popup's
        // text.
        game.Until("MessageAwardPrefab(Clone)", "Month card active");

        game.Do("type GameMain/playerProperty/TempAddCoinInput 10");
        game.Do("type GameMain/playerProperty/TempAddDiamondInput 20");
        game.Do("type GameMain/playerProperty/TempAddCrystalInput 30");
        game.Do("call playerProperty.AddMoney");
        // Gold 600 + 10 = 610, diamonds 30 + 20 = 50, dust 0 + 30 = 30: the cheat panel adds to
        // the totals the GM commands left.
        server.WaitFor("^cheat money gm1: gold 610 diamonds 50 dust 30$");
        game.Do("click GameMain/playerProperty/AddAllBtn");
        server.WaitFor("^cheat all cards gm1: 131 cards$");
        game.Do("click GameMain/playerProperty/UnlockBtn");
        server.WaitFor(@"^cheat unlock packs gm1: level 5, draws \[1, 1\]$");

        // the next login's lobby counts every card under its race
        game.Quit();
        // Server lines are counted before the new program starts, so the lobby wait below cannot
        // match the earlier login's lobby line.
        int from = server.LineCount;
        // The same folder keeps the saved PlayerPrefs, so this login comes back as a player past
        // the tutorial.
        using var again = new Game(server, "gm1", folder: game.Folder).LogIn("GameMain");
        server.WaitFor("^lobby gm1$", 60, from);
        again.Do("call GameMain.EnterDeckManager");
        string filters = again.Do("tree GameMain/GameMainCanvasObj/UICardManagerForm(Clone)/RaceFilterTrans");
        // all, and the seven races that the data has cards of
        Assert.Equal(8, filters.Split("RaceItem [button]\n").Length - 1);
        // Only the second program's output is checked here.
        Assert.DoesNotContain("Exception", again.Output);
    }

    [Fact]
    public void GM_commands_and_cheats_are_refused_to_other_accounts_and_in_other_forms()
    {
        using var server = new GameServer(Gms);
        // The unlisted account's connection is closed at the end of this block, before the GM
        // account connects.
        using (var player = new ProtocolClient(server, "rules", "规则检查者"))
        {
            player.Send(MsgType.C2S_GM命令, "加钱 100");
            // A non-GM account gets the same 命令无效 result as a malformed command, and the server
            // logs the refusal with the command text.
            Assert.Equal(GM命令执行结果枚举.命令无效, player.Reply<GM命令执行结果>(MsgType.S2C_GM命令执行结果).GM执行类型);
            server.WaitFor("^gm refused rules: 加钱 100$");
            player.Send(MsgType.C2S_临时加钱, new 消息_临时加钱(100, 100, 100));
            // The refused 临时加钱 is answered with 0 money rather than with an error code.
            Assert.Equal(0, player.Reply<消息_临时加钱>(MsgType.S2C_临时加钱结果).金钱);
            // No reply is awaited for this cheat; only the server's refusal line is checked.
            player.Send(MsgType.C2S_临时添加所有卡, new 消息_进入卡包购买(1));
            server.WaitFor("^gm refused rules: add all cards$");
        }
        using var gm = new ProtocolClient(server, "gm1", "测试员乙");
        GM命令执行结果 Gm(string command)
        {
            gm.Send(MsgType.C2S_GM命令, command);
            return gm.Reply<GM命令执行结果>(MsgType.S2C_GM命令执行结果);
        }
        // Empty input, missing, non-numeric or extra arguments, an unknown card id, an argument to
        // 加月卡 and two further names are each refused.
        foreach (string command in new[] { "", "加钱", "加钱 abc", "加钱 1 2", "加卡牌 9999", "加月卡 1", "加经验 5", "命令无效" })
            Assert.Equal(GM命令执行结果枚举.命令无效, Gm(command).GM执行类型);
        // 加卡牌 takes an optional count, and the result's 数量 reports the 2 copies added.
        GM命令执行结果 card = Gm("加卡牌 1101 2");
        Assert.Equal(GM命令执行结果枚举.加卡牌成功, card.GM执行类型);
        Assert.Equal(2, card.结果.数量);
        // both copies are the player's (the starter deck holds three of 1101): 30 and 2 in the lobby
        Gm("加卡牌 1106 2");
        // The protocol connection is closed before the host logs in as the same account.
        gm.Dispose();
        using var game = new Game(server, "gm1").LogIn("GameMain");
        // Until polls the honours panel until the count field has text, then the whole value is
        // checked.
        Assert.Contains("拥有卡牌 \"32 cards\"", game.Until("GameMain/rongyu", "拥有卡牌 \""));
    }
}
