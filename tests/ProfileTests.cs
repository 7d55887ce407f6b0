using System.Collections.Generic;
using System.IO;
using FistNet;
using Xunit;

/// <summary>The profile, from the program's start against the server: head icons activated,
/// browsed, used and expired (H1), with the client's error log and its viewer (G4); the national flag and the
/// honours panel after the next login (H2, H3), the forum and the share (X3, X4); then the head rules.</summary>
public class ProfileTests
{
    const string Form = "GameMain/playerHeadIconForm";

    [Fact]
    public void Heads_of_owned_cards_are_activated_and_used_and_one_with_days_expires()
    {
        // A server day of a second: the Imperial Paladin's head (7 days) lasts 7 s.
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_DAY_SECONDS"] = "1" });
        using var game = new Game(server, "header").NewPlayer(server, "头像收藏家");
        server.WaitFor("^head header 1 for good$");
        server.WaitFor("^head header 7 until ");
        game.Do("call UIPlayerNameForm.OnOpenHeadIonc");
        // Sorted by race, rarity and cost: The Emperor, Imperial Paladin, Imperial Recruit, King of Stone, Wilds Scout.
        string Preview(int item)
        {
            game.Do("click " + Form + "/headList/headGrid/headItem" + item);
            return game.Do("tree " + Form + "/headPreview");
        }
        // The client is told of each head in turn: the preview offers its use once it has heard.
        string UntilPreview(int item, string text)
        {
            string preview;
            for (int i = 0; !(preview = Preview(item)).Contains(text); i++)
            {
                Assert.True(i < 40, "headItem" + item + " does not show " + text);
                game.Do("wait 0.5");
            }
            return preview;
        }
        Assert.Contains("Own Imperial Paladin", UntilPreview(2, "useButton [button]"));
        string locked = Preview(4);
        Assert.Contains("Own King of Stone", locked);
        Assert.Contains("useButton [button disabled]", locked);
        game.Do("click " + Form + "/haveHead");
        game.UntilGone(Form + "/headList/headGrid/headItem5");
        Assert.Contains("Own Wilds Scout", Preview(4));

        Preview(2);
        game.Do("call UIHeadPreview.OnUseHead");
        server.WaitFor("^head use header 7: ok$");
        game.Until(Form + "/headList/headGrid/headItem2", "checkBox");
        server.WaitFor("^head expired header 7$");
        UntilPreview(2, "useButton [button disabled]");
        game.Do("call UIHeadPreview.OnUseHead");
        server.WaitFor("^head use header 7: refused -1$");
        // G4: the client's errors are kept in outLog.txt.
        string log = Path.Combine(game.Folder, "PersistentData", "outLog.txt");
        for (int i = 0; !File.Exists(log) || !File.ReadAllText(log).Contains("头像过期"); i++)
        {
            Assert.True(i < 40, "the error is not in outLog.txt");
            game.Do("wait 0.5");
        }
        // and shown by the log viewer, which a touch of five fingers opens
        game.Do("touch 5");
        Assert.Contains("头像过期", game.Do("tree GameMain/DebugTool/DebugFace"));
    }

    [Fact]
    public void A_previewed_head_gives_way_to_each_filters_heads_and_a_head_is_still_used()
    {
        using var server = new GameServer();
        using var game = new Game(server, "filter").NewPlayer(server, "挑头像的人");
        game.Do("call UIPlayerNameForm.OnOpenHeadIonc");
        // the head with days (item 2) is told after the lobby has loaded: previewed once it is held
        string Preview()
        {
            game.Do("click " + Form + "/headList/headGrid/headItem2");
            return game.Do("tree " + Form + "/headPreview");
        }
        for (int i = 0; !Preview().Contains("useButton [button]"); i++)
            Assert.True(i < 40, "the head with days is not held");
        foreach (var (filter, heads, shown) in new[] { ("matchButton", 1, "Top ten of a weekly tournament"), ("specialButton", 1, "An event reward"),
            ("cardButton", 5, "Own "), ("allButton", 7, "Own ") })
        {
            game.Do("click " + Form + "/" + filter);
            string list = game.Do("tree " + Form + "/headList/headGrid");
            Assert.Equal(heads, list.Split("\n  headItem").Length - 1);
            Assert.Contains(shown, game.Do("tree " + Form + "/headPreview"));
        }
        game.Do("click " + Form + "/headList/headGrid/headItem3");
        game.Do("call UIHeadPreview.OnUseHead");
        server.WaitFor("^head use filter 1: ok$");
        game.Until(Form + "/headList/headGrid/headItem3", "checkBox");
        Assert.DoesNotContain("Exception", game.Output);
    }

    [Fact]
    public void The_flag_and_the_honours_are_shown_again_after_the_next_login_and_the_forum_and_share_use_the_SDKs()
    {
        using var server = new GameServer();
        using (var game = new Game(server, "patriot").NewPlayer(server, "爱国者"))
        {
            game.Do("click GameMain/GameMainCanvasObj/MainGroup/KTPlayBtn");
            game.WaitFor(@"^\[KTPlay\] community view shown");
            game.WaitFor(@"LoginWithGameUser, user\.userId = patriot$");
            game.WaitFor(@"UpdateProfile, user\.nickname = 爱国者$");
            game.Do("call GameMain.ShareFB");
            game.WaitFor(@"^\[SelrifenSDK\] share to facebook: imagePath = .*\.png$");

            game.Do("call UIPlayerNameForm.OnOpenNationalFlag");
            game.Do("click GameMain/国旗区域/国旗item(Clone)[2]/bu");
            game.Do("call GameMain.确定切换国家");
            server.WaitFor("^flag patriot 2$");
            game.Do("call BroadcastSys.打开邮件");
            game.Do("call UIEmail.Rec_Email");
            server.WaitFor("^mail claim patriot #.*cards 31$");
        }
        using var again = new Game(server, "patriot").LogIn("GameMain");
        Assert.Contains("hiLight", again.Until("GameMain/国旗区域/国旗item(Clone)[2]", "bu [button]"));
        Assert.DoesNotContain("hiLight", again.Do("tree GameMain/国旗区域/国旗item(Clone)[0]"));
        // confirming without picking a flag keeps the player's flag
        int from = server.LineCount;
        again.Do("call UIPlayerNameForm.OnOpenNationalFlag");
        again.Do("call GameMain.确定切换国家");
        server.WaitFor("^flag patriot 2$", 30, from);
        string honours = again.Do("tree GameMain/rongyu");
        Assert.Contains("名称 \"爱国者\"", honours);
        Assert.Contains("拥有卡牌 \"31 cards\"", honours);
        Assert.Contains("最高段位 \"Bronze\"", honours);
    }

    [Fact]
    public void A_head_not_held_is_refused()
    {
        using var server = new GameServer();
        using var client = new ProtocolClient(server, "rules", "规则检查者");
        int Use(int head)
        {
            client.Send(MsgType.C2S_更换头像, head);
            return client.Reply<int>(MsgType.S2C_更换头像结果);
        }
        Assert.Equal(-2, Use(4));
        Assert.Equal(-2, Use(99));
        client.Send(MsgType.C2S_客户端加载完毕进入大厅, 0);
        Assert.Equal(1, client.Reply<消息_激活头像>(MsgType.S2C_激活头像).头像ID);
        Assert.Equal(2, Use(2));
    }
}
