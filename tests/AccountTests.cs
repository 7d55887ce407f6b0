/*
 * Tests that start a GameServer and one or more Game clients against it, drive the client's
 * screens with text commands ("call", "type", "click", "key", "tree") and check the messages it
 * shows and the lines the server prints. Each test owns its server and disposes it with using.
 * Clients made in one test share that server, so an account registered through one client can sign
 * in through another. A client's Folder can be handed to a later Game so that what the first one
 * saved is read at the next start.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>The account jobs, from the program's start against the server: register, recover a
/// password, sign in, create the character, heartbeat, reconnect, another login, log out, settings.</summary>
public class AccountTests
{
    /// <summary>
    /// Builds the values handed to a Game from name/value pairs; a repeated name keeps its last
    /// value. The tests pass only SELRIFEN_PASSWORD, set to the right or a wrong password.
    /// </summary>
    static Dictionary<string, string> Env(params (string, string)[] pairs)
    {
        var env = new Dictionary<string, string>();
        foreach (var (k, v) in pairs) env[k] = v;
        return env;
    }

    /// <summary>
    /// Fills in and sends the register form, typing the password twice so the confirmation always
    /// matches. It checks nothing; each caller reads the reply with game.Message.
    /// </summary>
    static void Register(Game game, string account, string password, string email)
    {
        game.Do("call Title.ShowRegister");
        game.Do("type Title/inputRegisterAccount " + account);
        game.Do("type Title/inputRegisterPassword " + password);
        game.Do("type Title/inputRegisterPassword2 " + password);
        game.Do("type Title/inputRegisterEmail " + email);
        game.Do("call Title.DoRegister");
    }

    [Fact]
    public void Registering_an_account_refuses_a_taken_or_malformed_one_and_its_password_then_signs_in()
    {
        using var server = new GameServer();
        using (var game = new Game(server, "someone").ToTitle())
        {
            // The first registration succeeds. The same name is then refused even with another
            // password, and "ab" has 2 characters, below the 4 to 16 rule.
            Register(game, "tester01", "secret12", "t@example.com");
            game.Message("message \"Account registered\"");
            Register(game, "tester01", "secret34", "t@example.com");
            game.Message("message \"This account already exists\"");
            Register(game, "ab", "secret12", "t@example.com");
            game.Message("message \"The account name must be 4 to 16 characters\"");
        }
        // The first client's block has already ended. The registered password reaches CreatePlayer
        // because the account has no character yet.
        using var signedIn = new Game(server, "tester01", Env(("SELRIFEN_PASSWORD", "secret12")));
        signedIn.LogIn("CreatePlayer");
        // secret34 comes from the refused second registration, so this shows that refusal did not
        // change the stored password.
        using var wrong = new Game(server, "tester01", Env(("SELRIFEN_PASSWORD", "secret34"))).ToTitle();
        wrong.Do("call Title.好玩登陆");
        wrong.Message("message \"Verification failed\"");
    }

    [Fact]
    public void A_password_is_recovered_with_the_mailed_code_and_the_new_one_signs_in()
    {
        using var server = new GameServer();
        using (var game = new Game(server, "someone").ToTitle())
        {
            Register(game, "tester02", "secret12", "t@example.com");
            game.Message("message \"Account registered\"");
            game.Do("call Title.ShowPwFind");
            game.Do("type Title/密码找回账号输入 tester02");
            game.Do("call Title.请求验证邮件");
            // The server prints the mailed code. WaitFor returns the regex match, and group 1
            // holds its digits.
            string code = server.WaitFor(@"验证码 tester02: (\d+)").Groups[1].Value;
            Assert.True(int.Parse(code) >= 100000);
            game.Message("message \"A verification code was sent to your e-mail address");
            // Sends a code that is surely wrong: one more than the real code, with 999999 wrapping
            // to 100000 so it keeps six digits (123456 gives 123457).
            game.Do("type Title/密码找回验证码 " + (int.Parse(code) == 999999 ? 100000 : int.Parse(code) + 1));
            game.Do("type Title/密码找回新密码 newpass99");
            game.Do("type Title/密码找回新密码2 newpass99");
            game.Do("call Title.修改密码");
            game.Message("message \"Wrong verification code\"");
            game.Do("type Title/密码找回验证码 " + code);
            game.Do("call Title.修改密码");
            game.Message("message \"Password changed\"");
        }
        // Only the changed password is tried; it reaches CreatePlayer.
        using var signedIn = new Game(server, "tester02", Env(("SELRIFEN_PASSWORD", "newpass99")));
        signedIn.LogIn("CreatePlayer");
    }

    [Fact]
    public void A_new_player_creates_a_character_with_a_starter_deck_and_enters_the_lobby()
    {
        using var server = new GameServer();
        // A first player takes 先来的玩家 so that the second can be refused that name below.
        using (var other = new Game(server, "first"))
            other.NewPlayer(server, "先来的玩家");
        using var game = new Game(server, "second").LogIn("CreatePlayer");
        game.Do("type CreatePlayer/inputName ab");
        game.Do("call CreatePlayer.点击创建角色按钮");
        game.Message("message \"The name is too short\"");
        game.Do("type CreatePlayer/inputName 先来的玩家");
        game.Do("call CreatePlayer.点击创建角色按钮");
        game.Message("message \"5\"");
        game.CreateCharacter(server, "后来的玩家");
        // The server reports the new character's cards and decks, one of which holds 30 cards.
        Assert.Matches(@"character 后来的玩家 of second: \d+ cards, decks .* \(30\)", server.Output);
        // Entering the lobby loads each of these scenes additively.
        foreach (string scene in new[] { "Tournament", "PVE", "Shop", "Achievement", "RankList", "Task", "Replay" })
            Assert.Contains("[Scene] load " + scene + " (Additive)", game.Output);
        // Known now: the next sign-in goes straight to the lobby.
        using var again = new Game(server, "second");
        again.LogIn("GameMain");
    }
}

/// <summary>What keeps or ends a session: the heartbeat, a dropped link, another login, logging out.</summary>
public class SessionTests
{
    [Fact]
    public void The_heartbeat_keeps_a_client_in_and_a_silent_one_returns_to_Title()
    {
        // The client beats every 30 s of real time: a 40 s limit keeps it, a 3 s one does not.
        using var patient = new GameServer(new Dictionary<string, string> { ["GAMESERVER_HEARTBEAT_LIMIT"] = "40" });
        // The 3 s limit is far below the 30 s beat, so this server drops the quiet client.
        using var strict = new GameServer(new Dictionary<string, string> { ["GAMESERVER_HEARTBEAT_LIMIT"] = "3" });
        using var lively = new Game(patient, "lively").NewPlayer(patient, "活跃的玩家", firstBattle: true);
        using var quiet = new Game(strict, "quiet").NewPlayer(strict, "安静的玩家", firstBattle: true);
        // Waits up to 30 s for the kick line, then checks that the client shows the message and
        // returns to Title.
        strict.WaitFor("^kicked quiet: 客户端无心跳", 30);
        quiet.Message("message \"Idle too long; please log in again\"");
        quiet.Until("Title", "LoginBtnObj");
        // 45 s spans at least one 30 s beat and outlasts the 40 s limit, so a missing beat would
        // have shown a kick. This makes the test take more than 45 s.
        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(45));
        Assert.DoesNotContain("kicked lively", patient.Output);
        Assert.Contains("GameMain", lively.Do("tree GameMain/GameMainCanvasObj"));
    }

    [Fact]
    public void A_dropped_link_reconnects_with_its_token_and_stays_in_the_lobby()
    {
        using var server = new GameServer();
        using var game = new Game(server, "roamer").NewPlayer(server, "流浪的玩家");
        // The server's line count before the drop; WaitFor reads only from it, so the first
        // login's lines don't count.
        int from = server.LineCount;
        game.Do("call Network.断开连接");
        // The logout has to come first, then a new login by the same account.
        server.WaitFor("^logout roamer", 30, from);
        server.WaitFor("^login roamer", 30, from);
        Assert.Contains("GameMain", game.Do("tree GameMain/GameMainCanvasObj"));
    }

    [Fact]
    public void Signing_in_elsewhere_sends_the_older_client_back_to_Title()
    {
        using var server = new GameServer();
        using var first = new Game(server, "twice").NewPlayer(server, "两处登录");
        // A second client with the same account, signed straight into the lobby, pushes out the
        // first.
        using var second = new Game(server, "twice").LogIn("GameMain");
        first.Message("message \"Your account logged in on another device\"");
        first.Until("Title", "LoginBtnObj");
    }

    [Fact]
    public void Logging_out_from_the_settings_returns_to_Title_and_ends_the_login()
    {
        using var server = new GameServer();
        using var game = new Game(server, "leaver").NewPlayer(server, "离开的玩家");
        // Marks where to start reading, as in the reconnect test, so only this logout matches.
        int from = server.LineCount;
        game.Do("call GameSetting.QuitLoginOnClick");
        game.Message("message \"You will leave the game for the login screen\"", "okBtn");
        server.WaitFor("^logout leaver", 30, from);
        game.Until("Title", "LoginBtnObj");
    }

    [Fact]
    public void Escape_in_the_lobby_asks_before_quitting_the_game()
    {
        using var server = new GameServer();
        using var game = new Game(server, "escaper").NewPlayer(server, "逃离者");
        game.Do("key Escape");
        // The first Escape is cancelled and the lobby stays. The second is confirmed, Ends is
        // asserted true for that click, and the server logs the logout.
        game.Until("MessageBoxPrefab(Clone)", "cancelBtn [button]");
        game.Do("click MessageBoxPrefab(Clone)/cancelBtn");
        game.UntilGone("MessageBoxPrefab(Clone)");
        Assert.Contains("GameMain", game.Do("tree GameMain"));
        int from = server.LineCount;
        game.Do("key Escape");
        game.Until("MessageBoxPrefab(Clone)", "okBtn [button]");
        Assert.True(game.Ends("click MessageBoxPrefab(Clone)/okBtn"));
        server.WaitFor("^logout escaper", 30, from);
    }
}

/// <summary>The settings the client keeps: the language for the next start, music and volume.</summary>
public class SettingsTests
{
    [Fact]
    public void A_new_language_is_used_from_the_next_start()
    {
        using var server = new GameServer();
        string folder;
        using (var game = new Game(server, "linguist").NewPlayer(server, "语言学家"))
        {
            // Picks dropdown entry 0. The confirmation that follows is in Chinese while the
            // earlier messages were in English.
            game.Do("type GameMain/LanguageDropDown 0");
            game.Do("call GameMain.切换语言");
            game.Message("message \"修改语言需重启后生效\"", "okBtn");
            game.Until("Title", "LoginBtnObj");
            // Kept after the client is disposed and reused below, so the next start reads the
            // saved language.
            folder = game.Folder;
        }
        using var again = new Game(server, "linguist", folder: folder);
        // The Title reminder text is now in Chinese.
        Assert.Contains("首页登录成功", again.ToTitle().Do("tree Title/登陆提醒"));
    }

    [Fact]
    public void Music_off_and_the_volume_are_kept_for_the_battle()
    {
        using var server = new GameServer();
        using var game = new Game(server, "listener").NewPlayer(server, "听众");
        game.Do("click GameMain/BgmToggle");
        game.Do("call GameSetting.BgmToggleChange");
        game.Do("type GameMain/BgmSlider 0.25");
        game.Do("call GameSetting.BgmSliderChange");
        // The settings are saved to PlayerPrefs.json in the client's folder, with int values
        // prefixed "i:" and float values "f:".
        string prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(game.Folder, "PersistentData", "PlayerPrefs.json"));
        Assert.Contains("\"mute\":\"i:1\"", prefs);
        Assert.Contains("\"volume\":\"f:0.25\"", prefs);
    }
}
