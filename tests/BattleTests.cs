using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A battle on the host's screen, played with its commands.</summary>
public static class BattleScreen
{
    public const string B = "BattleScene(Clone)";
    // the player's cells, front column first (Cell i is row i / 3, column i % 3)
    static readonly int[] 前排优先 = { 2, 5, 8, 1, 4, 7, 0, 3, 6 };

    /// <summary>
    /// Plays as the server's own player does: each round the cards it can pay for, in hand order, on
    /// the free cells front first, then ends the turn; until the win or lose screen shows.
    /// </summary>
    public static string PlayToTheEnd(Game game)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(240);
        while (DateTime.UtcNow < end)
        {
            string screen = game.Do("tree " + B);
            if (screen.Contains("\n  获胜画面\n") || screen.Contains("\n  失败画面\n"))
                return screen;
            if (!screen.Contains("\n  EndTurnButton [button]"))
            {
                game.Do("call BattleUI_Sys.结束教学");
                game.Do("wait 0.5");
                continue;
            }
            int mana = int.Parse(Regex.Match(screen, @"\n  ManaNum ""(?:<[^>]+>)?(\d+)").Groups[1].Value);
            string hand = Section(screen, "HandCardsZone");
            List<int> costs = Regex.Matches(hand, @"\n      Cost ""(\d+)""").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            string arm = Section(screen, "P1Arm");
            var free = new Queue<int>(前排优先.Where(i => !Regex.IsMatch(arm, @"\n    Cell" + i + @"\n(      .*\n)*?      HPUI\n")));
            for (int i = 0; i < costs.Count && free.Count > 0; i++)
                if (costs[i] <= mana)
                {
                    mana -= costs[i];
                    game.Do("drag " + B + "/HandCardsZone/Card_inHand(Clone)[" + i + "] " + B + "/P1Arm/Cell" + free.Dequeue());
                    game.UntilGone(B + "/WaitMask");
                }
            game.Do("call BattleUI_Sys.EndTrun");
            game.UntilGone(B + "/EndTurnButton");
        }
        throw new TimeoutException("the battle did not end");
    }

    /// <summary>The lines of a direct child of the battle scene and everything under it.</summary>
    static string Section(string screen, string name)
    {
        return Regex.Match(screen, @"\n  " + name + @"\n(    .*\n)*").Value;
    }

    public static (int, int) Life(string screen)
    {
        return (int.Parse(Regex.Match(screen, @"P1BloodBar ""(-?\d+)""").Groups[1].Value), int.Parse(Regex.Match(screen, @"P2BloodBar ""(-?\d+)""").Groups[1].Value));
    }

    /// <summary>From the battle's end screen back to the lobby.</summary>
    public static void Leave(Game game)
    {
        game.Do("call BattleUI_Sys.返回菜单");
        game.UntilGone(B);
    }
}

/// <summary>A new player's first battle (stage 1 of the campaign), won by a plain play.</summary>
public class PveWinFixture : IDisposable
{
    public readonly GameServer Server = new GameServer();
    public readonly Game Game;
    public readonly string EndScreen;
    public readonly Match ServerEnd;

    public PveWinFixture()
    {
        Game = new Game(Server, "victor").NewPlayer(Server, "胜利者");
        Server.WaitFor("^battle \\d+ PVE: 胜利者 vs 新兵训练");
        EndScreen = BattleScreen.PlayToTheEnd(Game);
        ServerEnd = Server.WaitFor(@"^battle (\d+) ends: (\S+) wins \((\S+)\) round \d+ life (-?\d+):(-?\d+)");
        Server.WaitFor("^pve victor ");
    }

    public void Dispose()
    {
        Game.Dispose();
        Server.Dispose();
    }
}

public class PveBattleTests : IClassFixture<PveWinFixture>
{
    readonly PveWinFixture f;

    public PveBattleTests(PveWinFixture fixture)
    {
        f = fixture;
    }

    [Fact]
    public void From_the_same_seeds_and_records_the_client_reaches_the_servers_result()
    {
        Assert.Equal("胜利者", f.ServerEnd.Groups[2].Value);
        Assert.Equal("玩家生命为0", f.ServerEnd.Groups[3].Value);
        Assert.Equal((int.Parse(f.ServerEnd.Groups[4].Value), int.Parse(f.ServerEnd.Groups[5].Value)), BattleScreen.Life(f.EndScreen));
    }

    [Fact]
    public void A_PvE_win_stores_the_stages_first_win_rewards()
    {
        // stage 1: 100 gold and card 1101, of which the starter deck already holds the three allowed: dust
        Assert.Matches(@"pve victor 1-1: win money 100 cards \[1101\] 金钱 100 总挑战次数 1", f.Server.Output);
        using var again = new Game(f.Server, "victor").LogIn("GameMain");
        again.Do("call GameMain.EnterPVE");
        again.Until("ScenePVE/Canvas/goWarMap/textPlayerGold", "\"100\"");
        Assert.Contains("完成次数 \"1/3\"", again.Do("tree ScenePVE/Canvas/goWarMap/goMap"));
    }

    [Fact]
    public void A_replay_of_the_battle_plays_back_to_the_recorded_result()
    {
        using var viewer = new Game(f.Server, "victor").LogIn("GameMain");
        viewer.Do("call GameMain.EnterReplay");
        Assert.Contains("p1name \"新兵训练\"", viewer.Until("ReplayControl/content", "p0name \"胜利者\""));
        viewer.Do("click ReplayControl/content/prefabVideo(Clone)/button");
        string life = "P1BloodBar \"" + f.ServerEnd.Groups[4].Value + "\"\n  P2BloodBar \"" + f.ServerEnd.Groups[5].Value + "\"";
        DateTime end = DateTime.UtcNow.AddSeconds(180);
        while (!viewer.Do("tree " + BattleScreen.B).Contains(life))
        {
            Assert.True(DateTime.UtcNow < end, "the replay did not reach " + life);
            viewer.Do("call BattleUI_Sys.结束教学");
            viewer.Do("wait 1");
        }
        viewer.Do("call BattleUI_Sys.RepStop");
        viewer.UntilGone(BattleScreen.B);
    }
}

public class SurrenderTests
{
    [Fact]
    public void Surrender_ends_the_battle_as_a_loss_and_the_energy_balloon_gives_energy_back()
    {
        using var server = new GameServer();
        using var game = new Game(server, "quitter").NewPlayer(server, "认输者");
        server.WaitFor("^battle \\d+ PVE: 认输者");
        game.Until(BattleScreen.B, "EndTurnButton [button]");
        game.Do("call BattleUI_Sys.发起投降");
        server.WaitFor(@"^battle \d+ ends: 新兵训练 wins \(玩家投降\)");
        server.WaitFor("^pve quitter 1-1: loss money 0 cards \\[\\] 金钱 0 总挑战次数 1");
        game.Until(BattleScreen.B, "\n  失败画面\n");
        BattleScreen.Leave(game);
        // stage 1 cost 5 of the 100 energy; this period's balloon gives 20
        game.Do("call GameMain.EnterPVE");
        game.Until("ScenePVE/Canvas/goWarMap/textPlayerMP", "\"95/100\"");
        game.Do("call Balloon.OnClick");
        server.WaitFor("^balloon quitter: 活力 115");
        game.Until("ScenePVE/Canvas/goWarMap/textPlayerMP", "\"115/100\"");
    }
}
