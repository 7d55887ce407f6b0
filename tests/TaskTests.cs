/*
 * These tests start a GameServer and drive either the game client (Game) or a BareClient against
 * it, then check two things: the lines the server writes to its log, matched by WaitFor with a
 * regex, and the client's UI tree, read with Do and Until. They cover the daily race task and how
 * it renews each day, claiming its reward, the activity chests, and achievements kept in the save
 * across logins. BareClient connects over TCP, logs in as a new player and creates a character.
 * After that, each Ask sends one request and polls the link until a reply of the expected type
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FistNet;
using ProtoBuf;
using Xunit;

/// <summary>The daily tasks, the activity chests and the achievements, from the program's start against the server.</summary>
public class TaskTests
{
    [Fact]
    public void The_days_race_task_shows_from_the_first_lobby_and_each_new_day_brings_the_days_tasks()
    {
        // GAMESERVER_DAY_SECONDS makes the server's day short, so the next day's log line arrives
        // within the 70-second wait below.
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_DAY_SECONDS"] = "30" });
        using var game = new Game(server, "tasker").NewPlayer(server, "做任务的玩家");
        // The current day number is read from the server's own log, so the test can wait for day +
        // 1 wherever the server's count started.
        int day = int.Parse(server.WaitFor(@"^daily tasks tasker: day (\d+), race ").Groups[1].Value);
        game.Do("call GameMain.EnterTask");
        // Until returns the subtree's text once it contains "0 / 1", and the task's wording is
        // checked in that same text.
        Assert.Contains("Win 1 battles with a", game.Until("TaskControl/scrollTrans", "0 / 1"));
        Assert.Contains("mDailyValue \"0\"", game.Do("tree TaskControl"));
        // Once the server logs the next day's tasks, the list still reads "0 / 1": the new day
        // brings a fresh, unprogressed task.
        server.WaitFor(@"^daily tasks tasker: day " + (day + 1) + ", race ", 70);
        game.Until("TaskControl/scrollTrans", "0 / 1");
    }

    [Fact]
    public void A_won_battle_of_the_days_race_completes_the_days_task_whose_reward_opens_an_activity_chest()
    {
        using var server = new GameServer();
        // The tutorial's first stage, with the starter deck, whose races the day's race is one of.
        using var game = new Game(server, "winner").NewPlayer(server, "赢家", firstBattle: true);
        BattleScreen.PlayToTheEnd(game);
        // The won battle moves the day's race task to progress 1 on the server before the player
        // leaves the battle screen.
        server.WaitFor("^task winner 每日随机种族任务: 1$");
        BattleScreen.Leave(game);
        game.Do("call GameMain.EnterTask");
        game.Until("TaskControl/scrollTrans", "1 / 1");
        game.Do("call TaskDetail.taskBtnOnClick");
        // The claim pays 100 gold and 20 activity, stage 0 of the task.
        server.WaitFor(@"^task reward winner 每日随机种族任务: stage 0, 金钱 0 x100, 活跃度 0 x20; ");
        game.Until("TaskControl/scrollTrans", "1 / 3");
        // The activity shown has to reach 20, the amount just paid, before chest 1 is tapped.
        game.Until("TaskControl", "mDailyValue \"20\"");
        game.Do("call TaskBoxItem.DailyBoxButton 1");
        // Chest 1 pays 50 gold.
        server.WaitFor(@"^chest winner 1: 金钱 0 x50; ");
    }

    [Fact]
    public void A_chest_tapped_before_the_activity_reaches_it_shows_its_rewards()
    {
        using var server = new GameServer();
        using var game = new Game(server, "early").NewPlayer(server, "心急的玩家");
        game.Do("call GameMain.EnterTask");
        // Chest 7 is tapped with no activity at all, so it cannot be claimed; instead its tip box
        // opens with the rewards it holds.
        game.Do("call TaskControl/TaskCanvas/Box7 TaskBoxItem.DailyBoxButton 7");
        string tip = game.Do("tree TaskControl/TaskCanvas/Box7/Tipsbox");
        // The check expects Num to be the first child indented under each icon in the tree dump.
        Assert.Contains("Icon0\n      Num \"x30\"", tip);
        Assert.Contains("Icon1\n      Num \"x200\"", tip);
        Assert.DoesNotContain("Exception", game.Output);
    }

    [Fact]
    public void Achievements_show_their_progress_from_the_save_and_a_reached_stage_is_claimed()
    {
        using var server = new GameServer();
        using (var game = new Game(server, "achiever").NewPlayer(server, "有成就的玩家"))
        {
            game.Do("call GameMain.EnterAchievement");
            // The starter deck's power reaches the first stage (300).
            Assert.Contains("Deck Power I:", game.Until("AchievementControl/scrollTrans", "progressText \"300/300\""));
            game.Do("call AchievementItem.AchievementBtnOnClick");
            server.WaitFor(@"^achievement reward achiever 卡组战力: stage 0, 金钱 0 x200; gold \d+");
            game.Until("AchievementControl/scrollTrans", "Deck Power II:");
        }
        // The progress and the claimed stage are kept in the save: the next login shows them.
        using var again = new Game(server, "achiever").LogIn("GameMain");
        again.Do("call GameMain.EnterAchievement");
        again.Until("AchievementControl/scrollTrans", "Deck Power II:");
    }

    [Fact]
    public void An_unfinished_task_or_achievement_and_a_chest_short_of_activity_are_refused()
    {
        using var server = new GameServer();
        using var client = new BareClient(server, "cheater", "作弊的玩家");
        // The request carries the task's enum value as an int, and the server answers 任务未完成
        // because the starter player has not won any battle.
        Assert.Equal(领取任务结果枚举.任务未完成, client.Ask<int, 消息_领取任务结果>(MsgType.C2S_领取任务奖励, (int)任务枚举.每日随机种族任务, MsgType.S2C_领取任务结果).结果);
        server.WaitFor("^task reward cheater 每日随机种族任务: refused 任务未完成$");
        // No card of the Inferno Abyss in the starter deck.
        Assert.Equal(领取任务结果枚举.任务未完成, client.Ask<int, 消息_领取任务结果>(MsgType.C2S_领取成就奖励, (int)任务枚举.拥有深渊卡牌, MsgType.S2C_领取成就奖励结果).结果);
        // Chest 1 asked for with zero activity comes back with 领奖结果 1, and the server logs it as
        // "refused 1".
        Assert.Equal(1, client.Ask<int, 消息_返回活跃领奖信息>(MsgType.C2S_领取活跃度奖励, 1, MsgType.S2C_返回活跃领奖结果).领奖结果);
        server.WaitFor("^chest cheater 1: refused 1$");
    }
}

/// <summary>A bare link that signs in and asks as a changed client could: what the game's screens never send.</summary>
sealed class BareClient : IDisposable
{
    readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    readonly LinkInClient link;

    public BareClient(GameServer server, string account, string name)
    {
        socket.Connect(IPAddress.Loopback, server.Port);
        // The link is built over the socket that is already connected.
        link = new LinkInClient(socket, false);
        // Receiving starts before the first send, so replies are queued for the RecMsg polling in
        // Ask.
        link.StartReceive();
        // The login's 游戏小版本号 is the 配置版本号 read from the repository's MiscDatas.pb; the major and
        // middle versions come from Global.
        using (FileStream data = File.OpenRead(Path.Combine(Repo.Root, "StreamingAssets", "Datas", "MiscDatas.pb")))
        {
            var login = new 消息_账号登录 { 账号 = account, 密码 = "selrifen:" + account, 游戏大版本号 = Global.游戏大版本号, 游戏中版本号 = Global.游戏中版本号,
                游戏小版本号 = Serializer.Deserialize<MiscGameData>(data).配置版本号 };
            // A fresh account's first login must come back as 新玩家, which is what lets the
            // character be created next.
            Assert.Equal(账号登录结果.新玩家, Ask<消息_账号登录, GS登录结果>(MsgType.C2S_账号登录, login, MsgType.S2C_账号登录结果).结果);
        }
        // A 创建结果 of 0 is the only result the constructor accepts.
        Assert.Equal(0, Ask<string, 消息_创建角色结果>(MsgType.C2S_创建角色, name, MsgType.S2C_创建角色结果).创建结果);
    }

    /// <summary>Sends the request and returns the reply of its type, past any push.</summary>
    public TReply Ask<TRequest, TReply>(MsgType type, TRequest request, MsgType replyType)
    {
        link.SendMsg(type, request);
        Stopwatch sw = Stopwatch.StartNew();
        // The link is polled for up to 10 s. Any message of another type is read and dropped, so a
        // later Ask never sees it.
        while (sw.Elapsed < TimeSpan.FromSeconds(10))
        {
            RecMsg m = link.RecMsg();
            // A null result means nothing is queued yet; the loop sleeps 5 ms before polling
            // again.
            if (m == null)
                Thread.Sleep(5);
            else if ((MsgType)m.type == replyType)
                return Serializer.Deserialize<TReply>(m.ms);
        }
        throw new TimeoutException("no " + replyType);
    }

    public void Dispose()
    {
        // The link is told to disconnect before the socket under it is disposed.
        link.断开("done");
        socket.Dispose();
    }
}
