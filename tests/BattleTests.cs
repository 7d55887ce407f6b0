/*
 * Plays battles through the client's battle screen and checks the results against the server's log
 * lines and its protocol. BattleScreen reads the text tree of the battle scene: two spaces per
 * depth, a quoted value after a node's name and tags such as [button]. It plays a turn by dragging
 * hand cards onto free cells, then ends the turn. PveWinFixture plays one first battle to a win,
 * and the three PveBattleTests share that battle. The other classes each start their own server.
 * BattleRuleTests speaks the game's messages over a raw socket instead of using a client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FistNet;
using Xunit;

/// <summary>A battle on the host's screen, played with its commands.</summary>
public static class BattleScreen
{
    /// <summary>
    /// The name of the battle scene's root object; every path into the battle starts with it.
    /// </summary>
    public const string B = "BattleScene(Clone)";
    // the player's cells, front column first (Cell i is row i / 3, column i % 3)
    static readonly int[] 前排优先 = { 2, 5, 8, 1, 4, 7, 0, 3, 6 };

    /// <summary>
    /// Plays as the server's own player does: each round the cards it can pay for, in hand order, on
    /// the free cells front first (none in the first idle rounds), then ends the turn with its button,
    /// answering yes when it asks; until the win or lose screen shows.
    /// </summary>
    public static string PlayToTheEnd(Game game, int idleRounds = 0)
    {
        // A 240 s bound for the whole battle; past it, the TimeoutException below is thrown.
        DateTime end = DateTime.UtcNow.AddSeconds(240);
        while (DateTime.UtcNow < end)
        {
            string screen = game.Do("tree " + B);
            // The end screens are direct children (depth one) with no value.
            if (screen.Contains("\n  获胜画面\n") || screen.Contains("\n  失败画面\n"))
                return screen;
            // The mana value may begin with one rich-text tag, which is skipped: ManaNum "<b>3"
            // gives 3.
            Match mana = Regex.Match(screen, @"\n  ManaNum ""(?:<[^>]+>)?(\d+)");
            // With no end-turn button or no mana, it is not the player's turn. The loop ends any
            // tutorial, waits and reads again.
            if (!screen.Contains("\n  EndTurnButton [button]") || !mana.Success)
            {
                game.Do("call BattleUI_Sys.结束教学");
                game.Do("wait 0.5");
                continue;
            }
            int left = int.Parse(mana.Groups[1].Value);
            string hand = Section(screen, "HandCardsZone");
            // The costs of the hand cards, in hand order, read from the Cost lines at depth three.
            List<int> costs = Regex.Matches(hand, @"\n      Cost ""(\d+)""").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            string arm = Section(screen, "P1Arm");
            // A cell is taken when an HPUI node sits directly under it. The queue keeps the
            // front-first order of the free cells.
            var free = new Queue<int>(前排优先.Where(i => !Regex.IsMatch(arm, @"\n    Cell" + i + @"\n(      .*\n)*?      HPUI\n")));
            // Greedy in hand order: with 5 mana and costs [3, 4, 2], it plays the 3 (2 left),
            // skips the 4 and plays the 2. Nothing is played while idleRounds is above 0.
            for (int i = 0; i < costs.Count && free.Count > 0 && idleRounds <= 0; i++)
                if (costs[i] <= left)
                {
                    left -= costs[i];
                    game.Do("drag " + B + "/HandCardsZone/Card_inHand(Clone)[" + i + "] " + B + "/P1Arm/Cell" + free.Dequeue());
                    // Waits for the wait mask to go before the next drag.
                    game.UntilGone(B + "/WaitMask");
                }
            // Counts down once per round, so idleRounds = 2 leaves the first two rounds without
            // cards.
            idleRounds--;
            game.Do("click " + B + "/EndTurnButton");
            // The confirmation window is answered only when its OK button is in the tree.
            if (game.Do("tree " + B + "/确认回合结束窗口").Contains("确定按钮 [button]"))
                game.Do("click " + B + "/确认回合结束窗口/确定按钮");
            // The end-turn button going away marks the end of the player's turn.
            game.UntilGone(B + "/EndTurnButton");
        }
        throw new TimeoutException("the battle did not end");
    }

    /// <summary>Waits for the player's deployment: the end-turn button with the round's mana (the scene shows its button until the battle is set up).</summary>
    public static void Deploying(Game game)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(60);
        // Until returns the tree once the button shows. The loop goes on until ManaNum also has a
        // digit, with its own 60 s bound.
        while (!Regex.IsMatch(game.Until(B, "EndTurnButton [button]", 60), @"\n  ManaNum ""(?:<[^>]+>)?\d"))
        {
            if (DateTime.UtcNow > end)
                throw new TimeoutException("no deployment");
            game.Do("wait 0.3");
        }
    }

    /// <summary>The lines of a direct child of the battle scene and everything under it.</summary>
    static string Section(string screen, string name)
    {
        // The named depth-one line and every following line indented four or more spaces, ending
        // at the next depth-one line. When the name is missing, Value is the empty string.
        return Regex.Match(screen, @"\n  " + name + @"\n(    .*\n)*").Value;
    }

    public static (int, int) Life(string screen)
    {
        // Both life values may be negative. When a bar is missing, int.Parse gets an empty string
        // and throws FormatException.
        return (int.Parse(Regex.Match(screen, @"P1BloodBar ""(-?\d+)""").Groups[1].Value), int.Parse(Regex.Match(screen, @"P2BloodBar ""(-?\d+)""").Groups[1].Value));
    }

    /// <summary>From the battle's end screen back to the lobby.</summary>
    public static void Leave(Game game)
    {
        // Goes back to the lobby and waits until the battle scene has left the tree.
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
    /// <summary>
    /// From the server's end line: 1 the battle id, 2 the winner, 3 the reason, 4 and 5 the two
    /// life values.
    /// </summary>
    public readonly Match ServerEnd;

    /// <summary>
    /// xUnit builds this once for PveBattleTests, so its tests read one finished battle and its
    /// server output.
    /// </summary>
    public PveWinFixture()
    {
        Game = new Game(Server, "victor").NewPlayer(Server, "胜利者", firstBattle: true);
        // Plays only after the server has logged the battle's start.
        Server.WaitFor("^battle \\d+ PVE: 胜利者 vs 新兵训练");
        EndScreen = BattleScreen.PlayToTheEnd(Game);
        ServerEnd = Server.WaitFor(@"^battle (\d+) ends: (\S+) wins \((\S+)\) round \d+ life (-?\d+):(-?\d+)");
        // Waits for the campaign record so the rewards are stored before any test reads them.
        Server.WaitFor("^pve victor ");
    }

    public void Dispose()
    {
        // The client is disposed before its server.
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
        // The life values the client shows at the end equal the server's, so both sides computed
        // the same battle.
        Assert.Equal((int.Parse(f.ServerEnd.Groups[4].Value), int.Parse(f.ServerEnd.Groups[5].Value)), BattleScreen.Life(f.EndScreen));
    }

    [Fact]
    public void A_PvE_win_stores_the_stages_first_win_rewards()
    {
        // stage 1: 100 gold (and the day's sign-in's 100)
        Assert.Matches(@"pve victor 1-1: win money 100 cards \[\] 金钱 200 总挑战次数 1", f.Server.Output);
        // Reads only lines after this point, so only the new login's lobby line counts.
        int from = f.Server.LineCount;
        using var again = new Game(f.Server, "victor").LogIn("GameMain");
        f.Server.WaitFor("^lobby victor$", 60, from);
        again.Do("call GameMain.EnterPVE");
        // Waits for the stored gold, 200, on the war map.
        again.Until("ScenePVE/Canvas/goWarMap/textPlayerGold", "\"200\"");
        // The stage's count on the map reads 1/3 after the one win.
        Assert.Contains("完成次数 \"1/3\"", again.Do("tree ScenePVE/Canvas/goWarMap/goMap"));
    }

    [Fact]
    public void A_replay_of_the_battle_plays_back_to_the_recorded_result()
    {
        int from = f.Server.LineCount;
        using var viewer = new Game(f.Server, "victor").LogIn("GameMain");
        f.Server.WaitFor("^lobby victor$", 60, from);
        viewer.Do("call GameMain.EnterReplay");
        Assert.Contains("p1name \"新兵训练\"", viewer.Until("ReplayControl/content", "p0name \"胜利者\""));
        viewer.Do("click ReplayControl/content/prefabVideo(Clone)/button");
        // The server's final life values as two adjacent depth-one lines, the text the replay must
        // reach.
        string life = "P1BloodBar \"" + f.ServerEnd.Groups[4].Value + "\"\n  P2BloodBar \"" + f.ServerEnd.Groups[5].Value + "\"";
        DateTime end = DateTime.UtcNow.AddSeconds(180);
        // Polls every second, ending tutorials, until the replay shows that life or 180 s pass.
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
        using var game = new Game(server, "quitter").NewPlayer(server, "认输者", firstBattle: true);
        server.WaitFor("^battle \\d+ PVE: 认输者");
        BattleScreen.Deploying(game);
        // The test treats "! call" in the output as a failed call.
        Assert.DoesNotContain("! call", game.Do("call BattleUI_Sys.发起投降"));
        server.WaitFor(@"^battle \d+ ends: 新兵训练 wins \(玩家投降\)");
        // The loss brings no money. The total of 100 is the day's sign-in gold.
        server.WaitFor("^pve quitter 1-1: loss money 0 cards \\[\\] 金钱 100 总挑战次数 1");
        game.Until(BattleScreen.B, "\n  失败画面\n");
        BattleScreen.Leave(game);
        // stage 1 cost 5 of the 100 energy; this period's balloon gives 20
        game.Do("call GameMain.EnterPVE");
        game.Until("ScenePVE/Canvas/goWarMap/textPlayerMP", "\"95/100\"");
        game.Do("call Balloon.OnClick");
        // 115 is above the cap of 100, and the map shows 115/100.
        server.WaitFor("^balloon quitter: 活力 115");
        game.Until("ScenePVE/Canvas/goWarMap/textPlayerMP", "\"115/100\"");
    }
}

public class BattleSoundTests
{
    [Fact]
    public void Sound_off_and_the_volume_set_in_a_battle_are_kept_for_the_next_battle()
    {
        using var server = new GameServer();
        using var game = new Game(server, "hearer").NewPlayer(server, "战斗听众", firstBattle: true);
        BattleScreen.Deploying(game);
        // Turns sound off and sets the volume to 0.4 inside the battle. Surrendering then ends the
        // battle quickly.
        game.Do("click " + BattleScreen.B + "/audioTogle");
        game.Do("type " + BattleScreen.B + "/audioSlider 0.4");
        game.Do("call BattleUI_Sys.发起投降");
        game.Until(BattleScreen.B, "\n  失败画面\n");
        BattleScreen.Leave(game);
        game.Do("call GameMain.EnterPVE");
        // Starts stage 1 again from the war map.
        game.Do("call ScenePVE/Canvas/goWarMap/goMap/PrefabWarMapItem(Clone)/PrefabBattle(Clone)[0] BattleItem.OnClick");
        game.Do("call WarMap.ChallengeBattle");
        // In the next battle the toggle shows unchecked ("[ ]") and the slider still reads 0.4.
        Assert.Contains("audioTogle [ ]", game.Until(BattleScreen.B, "audioSlider [slider 0.4]"));
    }
}

/// <summary>The server's battle and campaign rules, through the game's own link and messages.</summary>
public class BattleRuleTests
{
    /// <summary>
    /// Polls the link until a message of the given type comes, dropping any other type on the way.
    /// It sleeps 5 ms only when nothing is queued and fails after 20 s.
    /// </summary>
    static RecMsg 收(LinkInClient link, MsgType type)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(20);
        while (true)
        {
            RecMsg m = link.RecMsg();
            if (m != null && (MsgType)m.type == type)
                return m;
            Assert.True(DateTime.UtcNow < end, "no " + type);
            if (m == null)
                System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Waits as above, then reads the message body with protobuf.
    /// </summary>
    static T 收<T>(LinkInClient link, MsgType type) => ProtoBuf.Serializer.Deserialize<T>(收(link, type).ms);

    [Fact]
    public void The_server_refuses_a_locked_stage_a_card_on_the_enemy_side_a_second_balloon_and_an_unknown_replay()
    {
        using var server = new GameServer();
        // A bare socket to the server on loopback; LinkInClient frames the messages.
        var socket = new System.Net.Sockets.Socket(System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
        socket.Connect(System.Net.IPAddress.Loopback, server.Port);
        var link = new LinkInClient(socket);
        link.StartReceive();
        MiscGameData misc;
        // The client's own data file gives the config version for login and the energy values
        // checked below.
        using (var fs = System.IO.File.OpenRead(UnityEngine.Application.streamingAssetsPath + "/Datas/MiscDatas.pb"))
            misc = ProtoBuf.Serializer.Deserialize<MiscGameData>(fs);
        // The game and config versions have to match what the server expects for the login to go
        // through.
        link.SendMsg(MsgType.C2S_账号登录, new 消息_账号登录
        {
            账号 = "rules", 密码 = "selrifen:rules", 游戏大版本号 = Global.游戏大版本号, 游戏中版本号 = Global.游戏中版本号, 游戏小版本号 = misc.配置版本号,
        });
        Assert.Equal(账号登录结果.新玩家, 收<GS登录结果>(link, MsgType.S2C_账号登录结果).结果);
        link.SendMsg(MsgType.C2S_创建角色, "规则检查员");
        收(link, MsgType.S2C_创建角色结果);
        link.SendMsg(MsgType.C2S_客户端加载完毕进入大厅, 0);
        // Waits for the balloon refresh before claiming: the first claim succeeds and the second
        // fails.
        收(link, MsgType.S2C_活力气球刷新);
        link.SendMsg(MsgType.C2S_领取活力气球, 1);
        Assert.Equal(结果.成功, 收<结果>(link, MsgType.S2C_领取活力气球结果));
        link.SendMsg(MsgType.C2S_领取活力气球, 1);
        Assert.Equal(结果.失败, 收<结果>(link, MsgType.S2C_领取活力气球结果));
        link.SendMsg(MsgType.C2S_请求录像数据, 99);
        // An unknown replay id comes back as a record with a negative ID.
        Assert.True(收<战斗录像存档>(link, MsgType.S2C_请求录像数据结果).ID < 0);

        // stage 2 opens after three island wins
        link.SendMsg(MsgType.C2S_请求挑战关卡, new 消息_请求挑战关卡(1, 2, 0));
        // Stage 2 is refused as not open, and stage 1 is accepted.
        Assert.Equal(请求挑战关卡结果枚举.关卡未开放, 收<请求挑战关卡结果枚举>(link, MsgType.S2C_请求挑战关卡结果));
        link.SendMsg(MsgType.C2S_请求挑战关卡, new 消息_请求挑战关卡(1, 1, 0));
        Assert.Equal(请求挑战关卡结果枚举.成功, 收<请求挑战关卡结果枚举>(link, MsgType.S2C_请求挑战关卡结果));
        // Energy after the stage: the cap plus the balloon's amount minus the stage's 5. With the
        // 100 and 20 that SurrenderTests uses, that is 115.
        Assert.Equal(misc.玩家活力值上限 + misc.活力气球回复量 - 5, 收<int>(link, MsgType.S2C_更新活力值));
        收(link, MsgType.S2C_通知进入战场);
        link.SendMsg(MsgType.C2S_进入房间, 1);
        Assert.Equal(0, 收<ProtoMsg<int, 玩家状态>>(link, MsgType.S2C_双方都已进入房间_战斗开始).m1);
        Assert.Equal(游戏阶段.战斗开始阶段, 收<战场状态>(link, MsgType.S2C_初始部署通知).阶段);
        // card GUIDs count from 1, the player's four first: one of them on the enemy's side
        link.SendMsg(MsgType.C2S_使用卡牌, new 卡牌使用方案(0, 1, 1, 3, 0, true));
        // The refused card is answered with a message of type none.
        收(link, MsgType.none);
        link.SendMsg(MsgType.C2S_结束部署, 1);
        // A message carrying the type C2S_结束部署 comes back before the round's record.
        收(link, MsgType.C2S_结束部署);
        回合部署记录 record = 收<回合部署记录>(link, MsgType.S2C_部署阶段结束);
        Assert.Equal(1, record.回合数);
        // Player 1 has no recorded card, so the refused card was not played. A null list counts as
        // empty.
        Assert.Empty(record.玩家1卡使用 ?? new List<卡牌使用方案>());
        Assert.NotEmpty(record.玩家2卡使用);
        link.SendMsg(MsgType.C2S_投降, 1);
        // Surrendering ends the battle with the reason 玩家投降 and a lost stage result.
        Assert.Equal(BattleState.游戏结束原因.玩家投降, 收<BattleState.游戏结束原因>(link, MsgType.S2C_游戏失败));
        Assert.False(收<PVE关卡结果>(link, MsgType.S2C_PVE关卡战斗结果).是否获胜);
        link.断开("done");
    }
}

public class PveRewardTests
{
    [Fact]
    public void A_stages_card_reward_shows_the_card_and_is_given_once()
    {
        using var server = new GameServer();
        using var game = new Game(server, "collector").NewPlayer(server, "收藏者");
        game.Do("call GameMain.EnterPVE");
        // stage 1 gives gold for the first win, then its card (1101) for the second; a lost battle is played again
        for (int battles = 0; battles < 3 && Regex.Matches(server.Output, "pve collector 1-1: win").Count < 2; battles++)
        {
            // Closes any reward window left from the battle before.
            game.Do("call WarMap.CloseBattleBonus");
            game.Do("call ScenePVE/Canvas/goWarMap/goMap/PrefabWarMapItem(Clone)/PrefabBattle(Clone)[0] BattleItem.OnClick");
            game.Do("call WarMap.ChallengeBattle");
            BattleScreen.PlayToTheEnd(game);
            BattleScreen.Leave(game);
        }
        // The second win gives no money and card 1101.
        server.WaitFor(@"^pve collector 1-1: win money 0 cards \[1101\]");
        // The reward window shows the card by its name.
        Assert.Contains("Wilds Scout", game.Until("ScenePVE/Canvas/goWarMap/imageBonusWindow", "CardCommon(Clone)"));
        // the starter deck holds the three allowed: the card becomes dust, once
        game.Do("call GameMain.EnterShop");
        // The shop shows 5 dust from the converted card.
        game.Until("ShopControl/粉尘Text", "\"5\"");
    }
}
