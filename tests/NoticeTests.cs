/*
 * The first test shortens the server day through GAMESERVER_DAY_SECONDS, so the end of the newbie
 * world happens within the test. It goes from Title's login notice through character creation to
 * the lobby's notices, marquee and notice prize. The second test checks the server's answers to
 * 查看公告 for a first read, a repeat, an expired id and an unknown one.
 */
using System.Collections.Generic;
using FistNet;
using Xunit;

/// <summary>The notices, from the program's start against the server: the login notice on Title
/// (N2); the lobby's notices, one read for its prize, the marquee and the end of the newbie world
/// (N1); then the reading rules.</summary>
public class NoticeTests
{
    [Fact]
    public void Notices_are_shown_at_login_and_in_the_lobby_read_for_their_prize_and_the_newbie_world_ends()
    {
        // A server day of 0.3 s: the newbie world's 30 days last 9 s.
        using var server = new GameServer(new Dictionary<string, string> { ["GAMESERVER_DAY_SECONDS"] = "0.3" });
        // ToTitle stops before login, so the login notice on Title can be checked.
        using var game = new Game(server, "reader").ToTitle();
        const string Login = "Title/LoginNoticeUI(Clone)";
        Assert.Contains("text \"Maintenance\"", game.Do("tree " + Login + "/noticeList"));
        // The notice text's link shows up as the host's printed Application.OpenURL line.
        game.Do("click " + Login + "/NoticeDesc/Bg/Scroll View/Viewport/Content/Text");
        Assert.Contains("[Application.OpenURL] https://localhost/news", game.Output);
        // Selecting row 1 of the list changes the description text.
        game.Do("click " + Login + "/noticeList/mask/Content/1");
        Assert.Contains("down for an hour", game.Do("tree " + Login + "/NoticeDesc"));

        // Unlike NewPlayer, this keeps the same program in the lobby instead of restarting it.
        game.LogIn("CreatePlayer").CreateCharacter(server, "读者");
        game.Do("call BroadcastSys.OpenGoBuff");
        Assert.Contains("The newbie world", game.Do("tree GameMain/GameMainCanvasObj/UINewPlayerBuffForm(Clone)"));
        // The server's marquee line is awaited before the client's marquee text is checked.
        server.WaitFor("^lamp reader 临时公告: ");
        game.Until("GameMain/走马灯内容", "Notice: Maintenance done");
        game.Until("GameMain/NoticeTipScale", "NoticeTipScale");
        game.Do("call BroadcastSys.打开公告");
        string rows = game.Until("GameMain/content", "Welcome to the continent");
        // Only current notices are listed; the past one is left out.
        Assert.DoesNotContain("A past event", rows);
        game.Do("click GameMain/content/PrefabNoticeItem(Clone)[1]");
        Assert.Contains("\"Claim\"", game.Do("tree GameMain/公告按钮文本"));
        game.Do("call BroadcastSys.领取公告奖励");
        // Notice 1 carries 100 gold, and its row turns to Read once the server has answered.
        server.WaitFor("^notice reader 1: 成功 金币 100$");
        game.Until("GameMain/content/PrefabNoticeItem(Clone)[1]", "读取状态 \"Read\"");
        // and the day's sign-in's 100
        Assert.Contains("金币Text \"200\"", game.Do("tree ShopControl"));
        game.Do("click GameMain/content/PrefabNoticeItem(Clone)[0]");
        game.Do("call BroadcastSys.领取公告奖励");
        // Notice 2 is read for no gold, and once both notices are read the tip goes away.
        server.WaitFor("^notice reader 2: 成功 金币 0$");
        game.UntilGone("GameMain/NoticeTipScale");

        // With a 0.3 s day the newbie world ends during the test; the server's line comes first,
        // then the client's message and state name.
        server.WaitFor("^newbie world over reader$");
        game.Until("GameMain/MessBox文本", "Your newbie world is over");
        Assert.Contains("StateName \"Truth\"", game.Do("tree GameMain/StateName"));
    }

    [Fact]
    public void A_notice_gives_its_prize_once_and_none_when_unknown_or_expired()
    {
        using var server = new GameServer();
        using var client = new ProtocolClient(server, "rules", "规则检查者");
        client.Send(MsgType.C2S_客户端加载完毕进入大厅, 0);
        // Entering the lobby makes the server send the notices: ids 1 and 2 only.
        Assert.Equal(new[] { 1, 2 }, client.Reply<List<Notice>>(MsgType.S2C_公告更新).ConvertAll(n => n.ID));
        公告查看结果 Read(int id)
        {
            client.Send(MsgType.C2S_查看公告, id);
            return client.Reply<公告查看结果>(MsgType.S2C_查看公告结果);
        }
        Assert.Equal(公告查看结果.成功, Read(1));
        Assert.Equal(公告查看结果.已查看过该公告, Read(1));
        // Id 3 gets 该公告已失效 and id 9 gets 无该公告ID; only the unknown case is checked in the server
        // log.
        Assert.Equal(公告查看结果.该公告已失效, Read(3));
        Assert.Equal(公告查看结果.无该公告ID, Read(9));
        server.WaitFor("^notice rules 9: 无该公告ID$");
    }
}
