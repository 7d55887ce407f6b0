/*
 * The first test drives a host program through the mailbox UI, and the server's log lines confirm
 * each step: list, read, claim and delete. The welcome mail's id is taken from the server's first
 * mail line and reused in every later expected line, so neither test hard-codes it. The second
 * test uses a protocol client to probe claim and delete rules by id, including id 0.
 */
using System.Collections.Generic;
using FistNet;
using Xunit;

/// <summary>The mailbox, from the program's start against the server: the welcome mail is listed,
/// read, claimed into the save and deleted (M1); then the mailbox's rules.</summary>
public class MailTests
{
    /// <summary>
    /// Root path for the tree and click commands aimed at the mailbox.
    /// </summary>
    const string Mail = "GameMain/UIEmail";

    [Fact]
    public void The_welcome_mail_is_listed_read_claimed_into_the_save_and_deleted()
    {
        using var server = new GameServer();
        using var game = new Game(server, "mailer").NewPlayer(server, "收信人");
        // The server's line gives the mail id together with its attachments; every later wait is
        // keyed to that id.
        string id = server.WaitFor(@"^mail to mailer #(\d+): \[\[1,200\],\[13,1,1108\]\]$").Groups[1].Value;
        game.Until("GameMain/EmailTipScale", "EmailTipScale");
        game.Do("call BroadcastSys.打开邮件");
        // Opening the mailbox clears the new-mail tip.
        game.UntilGone("GameMain/EmailTipScale");
        // The client shows the newest mail, which reads it.
        string box = game.Until(Mail, "mEmail_Title \"A welcome gift\"");
        server.WaitFor("^mail read mailer #" + id + "$");
        Assert.Contains("mEmail_Addresser \"From:System\"", box);
        Assert.Contains("Num \"X200\"", box);
        Assert.Contains("Name \"King of Stone\"", game.Do("tree " + Mail + "/Card1"));
        game.Do("click " + Mail + "/mEmail_Content");
        // The host prints Application.OpenURL calls, so the link in the content is checked in its
        // output.
        Assert.Contains("[Application.OpenURL] https://localhost/guide", game.Output);

        game.Do("call UIEmail.Rec_Email");
        // with the day's sign-in's 100 gold
        server.WaitFor("^mail claim mailer #" + id + ": 金钱 0 x200, 卡牌 1108 x1; gold 300, cards 31$");
        game.Until("MessageAwardPrefab(Clone)", "You got these rewards");
        game.Do("click MessageAwardPrefab(Clone)/OkBtn1");
        // After the claim, the row shows the claimed icon and offers delete in place of claim.
        Assert.Contains("DelectBtn", game.Until(Mail, "已领取图标"));
        Assert.DoesNotContain("RecBtn", game.Do("tree " + Mail));
        // 300 is the sign-in's 100 plus the mail's 200, the same total the server logged.
        Assert.Contains("金币Text \"300\"", game.Do("tree ShopControl"));

        game.Do("call UIEmail.Delect_Email");
        server.WaitFor("^mail delete mailer #" + id + ": 1 deleted, 0 left$");
        game.Until(Mail, "UnEmailTitle");
    }

    [Fact]
    public void A_mail_is_claimed_once_and_kept_until_its_attachment_is_claimed()
    {
        using var server = new GameServer();
        using var client = new ProtocolClient(server, "rules", "规则检查者");
        client.Send(MsgType.C2S_请求邮件列表, 0);
        // A fresh protocol account has exactly one mail; Assert.Single fails on any other count.
        long id = Assert.Single(client.Reply<List<MailData>>(MsgType.S2C_发送邮件列表)).邮件id;
        GetAttachtResult Claim(long mail)
        {
            client.Send(MsgType.C2S_领取邮件, mail);
            return client.Reply<消息_领取邮件附件结果>(MsgType.S2C_领取附件结果).结果;
        }
        // Deleting by 0 and then by the unclaimed mail's id both leave it in place: 0 deleted, 1
        // left.
        client.Send(MsgType.C2S_删除邮件, 0L);
        server.WaitFor("^mail delete rules #0: 0 deleted, 1 left$");
        client.Send(MsgType.C2S_删除邮件, id);
        server.WaitFor("^mail delete rules #" + id + ": 0 deleted, 1 left$");
        // An unknown id fails and Claim(0) succeeds; after that, neither the id nor 0 can claim
        // again.
        Assert.Equal(GetAttachtResult.Failed_Unknown, Claim(id + 1));
        Assert.Equal(GetAttachtResult.Suc, Claim(0));
        Assert.Equal(GetAttachtResult.Failed_Unknown, Claim(id));
        Assert.Equal(GetAttachtResult.Failed_Unknown, Claim(0));
        // The repeat claim by id is logged as refused.
        server.WaitFor("^mail claim rules #" + id + ": refused$");
        client.Send(MsgType.C2S_删除邮件, 0L);
        // Once claimed, deleting by 0 removes it: 1 deleted, 0 left.
        server.WaitFor("^mail delete rules #0: 1 deleted, 0 left$");
    }
}
