/*
 * Drives PvP through the server, both from running games and from bare protocol clients. The
 * Events helpers build servers with a fixed clock, walk clients through entering a room and
 * surrendering, and bring an account into the lobby. RankedMatchFixture plays one ranked match
 * between two new players, and RankedMatchTests reads what that match left in the server's log and
 * on the winner's screens. PvpTests checks the season reward and the server's refusals to match,
 * and ServerPlayerTests plays a casual match against the server's player. Most checks wait for
 * server log lines by regex, so the order of the waits follows the order in which the server
 * writes them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FistNet;
using Xunit;

/// <summary>What the PvP and event tests share: settings, a player who gives up in a room, a game for an account made over the link.</summary>
public static class Events
{
    /// <summary>A Saturday, 12:30 UTC: ranked, casual, the vault, the weekly tournament and the limited event are open.</summary>
    public const string 周六午后 = "2024-01-06T12:30:00";

    /// <summary>
    /// ToDictionary throws on a duplicate key. A caller of Server that also passes GAMESERVER_CLOCK
    /// therefore fails, instead of overriding the clock that Server appends after the caller's
    /// pairs.
    /// </summary>
    public static Dictionary<string, string> Env(params (string, string)[] pairs) => pairs.ToDictionary(p => p.Item1, p => p.Item2);

    /// <summary>
    /// The tests rely on this setting to fix the time the server sees, which decides opening hours,
    /// the day's sign-in and season ends.
    /// </summary>
    public static GameServer Server(string clock, params (string, string)[] more) =>
        new GameServer(Env(more.Append(("GAMESERVER_CLOCK", clock)).ToArray()));

    /// <summary>Clients put in a room (told to enter the battle): all enter, then the loser gives up.</summary>
    public static void Surrender(ProtocolClient loser, params ProtocolClient[] others)
    {
        // Every client sends its entry before any of them waits for the battle-start message, so
        // no client's wait comes ahead of another client's entry.
        foreach (ProtocolClient c in others.Prepend(loser))
        {
            c.Reply<int>(MsgType.S2C_通知进入战场);
            c.Send(MsgType.C2S_进入房间, 1);
        }
        foreach (ProtocolClient c in others.Prepend(loser))
            c.Reply<ProtoMsg<int, 玩家状态>>(MsgType.S2C_双方都已进入房间_战斗开始, 60);
        // The surrender goes out only after every side has seen the start. Each caller then reads
        // its own result message.
        loser.Send(MsgType.C2S_投降, 1);
    }

    /// <summary>The game of an account made over the link, its tutorial done, in the lobby.</summary>
    public static Game Veteran(GameServer server, string account)
    {
        // The game gets its own folder, with the account's NewPlayerStep already written to
        // PlayerPrefs. An account made over the protocol never played the tutorial in a client,
        // and this entry is what lets it come up past the tutorial.
        string folder = Repo.NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "PersistentData"));
        File.WriteAllText(Path.Combine(folder, "PersistentData", "PlayerPrefs.json"),
            System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { [account + "NewPlayerStep"] = "i:19" }));
        // The count is read before the game starts, so WaitFor looks only at later lines and a
        // lobby line from an earlier login of the same account cannot satisfy it.
        int from = server.LineCount;
        Game game = new Game(server, account, folder: folder).LogIn("GameMain");
        server.WaitFor("^lobby " + account + "$", 60, from);
        return game;
    }
}

/// <summary>Two new players meet in a ranked match (积分赛): one gives up, the other scores.</summary>
public class RankedMatchFixture : System.IDisposable
{
    /// <summary>
    /// The path of the PvP form under the lobby canvas. The other test classes build their clicks
    /// and waits on it too.
    /// </summary>
    public const string Pvp = "GameMain/GameMainCanvasObj/UIPVPForm(Clone)";
    /// <summary>
    /// The Saturday afternoon clock keeps ranked open when the constructor clicks into it.
    /// </summary>
    public readonly GameServer Server = Events.Server(Events.周六午后);
    public readonly Game Winner, Loser;

    public RankedMatchFixture()
    {
        // The loser's new player is made on a worker thread while the winner's is made here, so
        // the two logins run at once. Result then waits for it and rethrows any failure wrapped in
        // an AggregateException.
        Task<Game> loser = Task.Run(() => new Game(Server, "duelist2").NewPlayer(Server, "决斗者乙"));
        Winner = new Game(Server, "duelist1").NewPlayer(Server, "决斗者甲");
        Loser = loser.Result;
        foreach (Game game in new[] { Winner, Loser })
        {
            game.Do("call GameMain.EnterPvp");
            game.Until(Pvp, "积分赛_倒计时标题 \"Open\"");
            game.Do("click " + Pvp + "/RankFrameBtn");
            game.Do("click " + Pvp + "/matching");
        }
        // The battle line names 决斗者甲 first. WaitFor here has no start count, so it can match
        // anything the server has written.
        Server.WaitFor("^battle \\d+ 积分赛: 决斗者甲 vs 决斗者乙");
        BattleScreen.Deploying(Loser);
        // A reply without "! call" is the test's sign that the game made the surrender call.
        Assert.DoesNotContain("! call", Loser.Do("call BattleUI_Sys.发起投降"));
        Server.WaitFor("^battle \\d+ ends: 决斗者甲 wins \\(玩家投降\\)");
        // The winner leaves the battle only after its victory screen has shown.
        Winner.Until(BattleScreen.B, "\n  获胜画面\n", 60);
        BattleScreen.Leave(Winner);
    }

    public void Dispose()
    {
        // The games are disposed before the server they are connected to.
        Winner.Dispose();
        Loser.Dispose();
        Server.Dispose();
    }
}

/// <summary>
/// Both facts share one fixture instance, so the match is played once and each fact only reads the
/// server lines and winner's screens it left.
/// </summary>
public class RankedMatchTests : IClassFixture<RankedMatchFixture>
{
    readonly RankedMatchFixture f;

    public RankedMatchTests(RankedMatchFixture fixture)
    {
        f = fixture;
    }

    [Fact]
    public void The_winner_of_a_ranked_match_gets_the_ranks_score_and_gold_and_the_loser_the_losers_gold()
    {
        // With no start count, these waits match lines the fixture's match wrote before the fact
        // ran.
        f.Server.WaitFor(@"^pvp match duelist1 积分赛: 成功进入匹配");
        f.Server.WaitFor(@"^matching duelist2 pvp 积分赛: meets duelist1");
        // gold: 100 of it the day's sign-in's
        f.Server.WaitFor(@"^pvp duelist1 积分赛: win, score \+30 = 30, rank 1 \(青铜 1 stars\), wins 1 of 1, gold 120");
        // Taking off the sign-in's 100, the win paid 20, which matches the +20 the reward screen
        // shows below, and the loss paid 5.
        f.Server.WaitFor(@"^pvp duelist2 积分赛: loss, score \+0 = 0, rank 1 \(青铜 1 stars\), wins 0 of 1, gold 105");
        Assert.Contains("textBonusCount \"+20\"", f.Winner.Until("GameMain", "textBonusCount"));
        f.Winner.Do("call GameMain.关闭奖励界面");
        // After one win of +30, the score reads "30/ 100".
        string screen = f.Winner.Until(RankedMatchFixture.Pvp, "TextRankScore \"30/ 100\"");
        Assert.Contains("累计获胜 \"1 wins\"", screen);
    }

    [Fact]
    public void The_novices_ranked_list_shows_the_players_who_scored_best_first()
    {
        f.Server.WaitFor(@"^pvp duelist1 积分赛: win");
        f.Winner.Do("call GameMain.EnterRankList");
        // The novices' list holds the winner with 30; the loser, with 0, is not on it.
        string list = f.Winner.Until("RankListControl/Canvas/Bg/RankDetail", "NameText \"决斗者甲\"");
        Assert.Contains("段位分 \"30\"", list);
        Assert.DoesNotContain("决斗者乙", list);
    }
}

public class PvpTests
{
    [Fact]
    public void A_seasons_reward_is_claimed_once_for_the_rank_the_player_reached_in_it()
    {
        // ranked is open until midnight, when season 1 ends
        using var server = Events.Server("2024-01-28T23:59:45");
        // The clock starts 15 seconds before midnight, so the match, its result and both list
        // queries happen in season 1. The server writes each player's season rank once the season
        // ends.
        using (var veteran = new ProtocolClient(server, "veteran", "老兵甲甲"))
        using (var rival = new ProtocolClient(server, "rival", "对手乙乙"))
        {
            foreach (ProtocolClient c in new[] { veteran, rival })
            {
                // Deck 0 is one a new account has; the next test shows deck 1 refused as 套牌不合法.
                c.Send(MsgType.C2S_匹配对手, new 消息_匹配对手(匹配类型枚举.积分赛) { 套牌编号 = 0 });
                Assert.Equal(匹配对手结果.成功进入匹配, c.Reply<匹配对手结果>(MsgType.S2C_匹配对手结果));
            }
            Events.Surrender(rival, veteran);
            // The win scores +30, the same as the ranked fixture's winner.
            Assert.Equal(30, veteran.Reply<消息_积分赛结果>(MsgType.S2C_积分赛结果).积分变化);
            veteran.Send(MsgType.C2S_查询PVP排行榜新手, -1);
            // The veteran appears on the novices' list with 30, while the general list comes back
            // empty.
            Assert.Equal("老兵甲甲 30", string.Join(",", veteran.Reply<消息_排行榜>(MsgType.S2C_查询PVP排行榜新手结果).排行榜数据.Select(r => r.名称 + " " + r.分数)));
            veteran.Send(MsgType.C2S_查询PVP排行榜, -1);
            Assert.Empty(veteran.Reply<消息_排行榜>(MsgType.S2C_查询PVP排行榜结果).排行榜数据);
            // The 30-second wait covers the time past midnight. The rival, who lost, ends the
            // season at rank 0.
            server.WaitFor("^season 1 over for veteran: rank 1$", 30);
            server.WaitFor("^season 1 over for rival: rank 0$");
        }
        // The veteran returns in a real game, after both protocol clients are disposed, and claims
        // the reward through the screens.
        using var game = Events.Veteran(server, "veteran");
        game.Do("call GameMain.EnterPvp");
        game.Until(RankedMatchFixture.Pvp + "/m_showAwardBtn", "m_showAwardBtn [button]");
        game.Do("click " + RankedMatchFixture.Pvp + "/m_getAwardBtn");
        // 金钱 100 and 粉尘 20 are the reward. The gold, dust and diamonds that follow are the
        // account's totals after it.
        server.WaitFor("^season reward veteran season 1 rank 1: 金钱 100, 粉尘 20, gold 220 dust 20 diamonds 0$");
        game.Until("MessageAwardPrefab(Clone)", "AwardNumText1 \"X100\"");
        // the client asks again: this season's reward is claimed
        game.UntilGone(RankedMatchFixture.Pvp + "/m_showAwardBtn");
    }

    [Fact]
    public void The_server_refuses_a_match_out_of_hours_with_no_full_deck_or_twice_and_after_the_days_battles()
    {
        // 05:00: casual is open all day, ranked from 08:00
        using var server = Events.Server("2024-01-06T05:00:00");
        using var a = new ProtocolClient(server, "rules", "规则检查者");
        using var b = new ProtocolClient(server, "rules2", "规则检查乙");
        // Sends a match request and reads the next match result. Refusals and entering the queue
        // come back on the same reply type.
        匹配对手结果 Match(ProtocolClient c, 匹配类型枚举 type, int deck = 0)
        {
            c.Send(MsgType.C2S_匹配对手, new 消息_匹配对手(type) { 套牌编号 = deck });
            return c.Reply<匹配对手结果>(MsgType.S2C_匹配对手结果);
        }
        a.Send(MsgType.C2S_查询PVP开放时间, 1);
        // At 05:00 the hours query answers closed and ranked is refused with 未到开放时间, while casual
        // requests go on to the deck check.
        Assert.False(a.Reply<消息_PVP开放时间>(MsgType.S2C_查询PVP开放时间结果).为PVP开启时间);
        Assert.Equal(匹配对手结果.未到开放时间, Match(a, 匹配类型枚举.积分赛));
        // Deck 1 is refused as 套牌不合法 and deck 0 enters the queue. A second request while queued is
        // refused as 已经在匹配中.
        Assert.Equal(匹配对手结果.套牌不合法, Match(a, 匹配类型枚举.娱乐赛, 1));
        Assert.Equal(匹配对手结果.成功进入匹配, Match(a, 匹配类型枚举.娱乐赛));
        Assert.Equal(匹配对手结果.已经在匹配中, Match(a, 匹配类型枚举.娱乐赛));
        // The cancel is answered with 匹配取消 on the same reply type, and it lets the player queue
        // again in the loop below.
        a.Send(MsgType.C2S_放弃匹配, 0);
        Assert.Equal(匹配对手结果.匹配取消, a.Reply<匹配对手结果>(MsgType.S2C_匹配对手结果));
        // Twenty casual rounds: both clients queue, both read 成功 when paired, b surrenders and a
        // reads its win. The log then shows wins 20 of 20, and a 21st request is refused at the
        // day's limit.
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(匹配对手结果.成功进入匹配, Match(a, 匹配类型枚举.娱乐赛));
            Assert.Equal(匹配对手结果.成功进入匹配, Match(b, 匹配类型枚举.娱乐赛));
            foreach (ProtocolClient c in new[] { a, b })
                Assert.Equal(匹配对手结果.成功, c.Reply<匹配对手结果>(MsgType.S2C_匹配对手结果));
            Events.Surrender(b, a);
            Assert.True(a.Reply<bool>(MsgType.S2C_娱乐赛结果));
        }
        server.WaitFor("^pvp rules 娱乐赛: win, wins 20 of 20, gold 200$");
        Assert.Equal(匹配对手结果.每日PVP次数到上限, Match(a, 匹配类型枚举.娱乐赛));
    }
}

public class ServerPlayerTests
{
    [Fact]
    public void A_casual_match_against_the_servers_player_played_round_by_round_ends_with_the_servers_result()
    {
        // No second client queues; with the extra GAMESERVER_MATCH_WAIT setting, the battle line
        // names 挑战者 as the lone player's opponent.
        using var server = Events.Server(Events.周六午后, ("GAMESERVER_MATCH_WAIT", "2"));
        using var game = new Game(server, "casual").NewPlayer(server, "娱乐玩家");
        game.Do("call GameMain.EnterPvp");
        game.Until(RankedMatchFixture.Pvp, "matching [button]");
        game.Do("click " + RankedMatchFixture.Pvp + "/NewbieFrameBtn");
        game.Do("click " + RankedMatchFixture.Pvp + "/matching");
        server.WaitFor("^battle \\d+ 娱乐赛: 娱乐玩家 vs 挑战者", 60);
        // two rounds ended with nothing played (the second asks first), then cards every round
        string end = BattleScreen.PlayToTheEnd(game, idleRounds: 2);
        // The end line's two captures are the sides' life at the end and may be negative. They
        // must equal the life the client's battle screen shows at the end.
        var last = server.WaitFor(@"^battle \d+ ends: \S+ wins \(\S+\) round \d+ life (-?\d+):(-?\d+)");
        Assert.Equal((int.Parse(last.Groups[1].Value), int.Parse(last.Groups[2].Value)), BattleScreen.Life(end));
        // Any exception the game logged during the match fails the fact, even when the result
        // agrees.
        Assert.DoesNotContain("Exception", game.Output);
    }
}
