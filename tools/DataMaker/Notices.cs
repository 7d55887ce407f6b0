/*
 * The server's notices (/Datas/Notices.pb, FistNet.Notice as S2C_公告更新 carries them), the mails a
 * new player finds in the mailbox (/Datas/Mails.pb, MailData with a table's reward list as 附件),
 * the login notices (language keys 系统公告标题N / 系统公告内容N) and the texts of the mail, notice,
 * profile and GM screens.
 */
using System;
using System.Collections.Generic;
using FistNet;

public static partial class DataMaker
{
    /// <summary>
    /// Builds a notice whose German, French and Russian titles and contents copy the English. The
    /// "Z" appended to 发布 makes Parse read the text as UTC and return local time, and
    /// ToUniversalTime turns it back, so the stored time is the written clock time in UTC. A string
    /// that Parse cannot read throws FormatException.
    /// </summary>
    static Notice 公告(int id, string 发布, string cn标题, string en标题, string cn内容, string en内容, 公告奖品类型 奖品, int 数量, bool 已失效 = false)
    {
        return new Notice
        {
            ID = id, 发布时间 = DateTime.Parse(发布 + "Z").ToUniversalTime(), 奖品类型 = 奖品, 奖品数量 = 数量, 已失效 = 已失效,
            中文标题 = cn标题, 中文内容 = cn内容, 英文标题 = en标题, 英文内容 = en内容,
            德文标题 = en标题, 德文内容 = en内容, 法文标题 = en标题, 法文内容 = en内容, 俄文标题 = en标题, 俄文内容 = en内容,
        };
    }

    /// <summary>A text in parseLanguage's form: [language name, text] pairs, English standing for the others.</summary>
    static string 多语言(string cn, string en)
    {
        // For ("欢迎礼物", "A welcome gift") this returns [["chinese","欢迎礼物"],["english","A welcome
        // gift"]]. The texts are inserted exactly as given.
        return "[[\"chinese\",\"" + cn + "\"],[\"english\",\"" + en + "\"]]";
    }

    static void 写公告和邮件()
    {
        // Three notices are written. The third is built already expired, and the second carries a
        // prize amount of 0.
        Proto("/Datas/Notices.pb", new List<Notice>
        {
            公告(1, "2024-01-01 08:00", "欢迎来到大陆", "Welcome to the continent", "开服礼：领取100金币。", "A gift for the opening: 100 gold.", 公告奖品类型.金币, 100),
            公告(2, "2024-01-02 08:00", "维护完成", "Maintenance done", "服务器维护已完成。", "The server maintenance is done.", 公告奖品类型.金币, 0),
            公告(3, "2023-12-01 08:00", "旧活动", "A past event", "活动已结束。", "The event is over.", 公告奖品类型.粉尘, 50, true),
        });
        Proto("/Datas/Mails.pb", new List<MailData>
        {
            new MailData
            {
                // 附件 is a string of nested arrays stored exactly as written. The title and body
                // are in 多语言 form.
                标题 = 多语言("欢迎礼物", "A welcome gift"), 发送者 = "System", 附件 = "[[1,200],[13,1,1108]]",
                主体 = 多语言("欢迎！请收下200金币和蛮石之王。", "Welcome! Here are 200 gold and the King of Stone. See <a href=https://localhost/guide>the guide</a>."),
            },
        });

        文本("系统公告标题1", "欢迎", "Welcome");
        // \\n puts a backslash and an n into the stored text, not a line break.
        文本("系统公告内容1", "祝你旅途愉快。\\n详见<a href=https://localhost/news>新闻</a>。", "Have a good journey.\\nSee <a href=https://localhost/news>the news</a>.");
        文本("系统公告标题2", "维护时间", "Maintenance");
        文本("系统公告内容2", "每周一凌晨维护一小时。", "The servers are down for an hour every Monday night.");

        L("发件人", "From");
        L("删除邮件", " (deleted then)");
        L("一键删除只能删除无附件邮件", "Only mails without attachments or with claimed ones are deleted");
        L("恭喜你获得如下奖励", "You got these rewards");
        L("恭喜你获得{0}", "You got {0}");
        L("公告信息", "Notices");
        L("领取", "Claim");
        L("确定", "OK");
        L("已读", "Read");
        L("未读", "Unread");
        L("该公告已被删除", "This notice was removed");
        L("该公告已失效", "This notice has expired");
        // Marquee templates are keyed by enum member names. {0} and {1} are filled in when the
        // text is shown.
        文本(走马灯模板枚举.临时公告.ToString(), "公告：{0}", "Notice: {0}");
        文本(走马灯模板枚举.跑马灯抽卡.ToString(), "{0}抽到了{1}！", "{0} opened {1}!");
        L("新手世界", "The newbie world");
        文本("新玩家提示", "你还将在新手世界停留{0}。", "You are in the newbie world for {0} more.");
        L("真理世界", "The world of truth");
        文本("老玩家提示", "你已离开新手世界。", "You have left the newbie world.");
        文本("新老玩家转化提示", "新手世界已结束：欢迎来到真理世界。", "Your newbie world is over: welcome to the world of truth.");
        // The English units carry spaces so that numbers placed before and after them stay spaced.
        L("天", " days ");
        L("小时", " h ");
        L("分", " min ");
        L("秒", " s");
        L("使用期限", "Lasts");
        L("永久", "for good");
        文本("获取条件", "获取条件：{0}", "To get it:{0}");
        L("{0}场", "{0} wins");
        L("{0}名", "#{0}");
        L("{0}次", "{0} times");
        L("{0}关", "{0} stages");
        L("{0}通", "{0} clears");
        L("{0}包", "{0} packs");
        L("{0}张", "{0} cards");
        文本("月卡购买结果第一次弹窗", "月卡已激活", "Month card active");
    }
}
