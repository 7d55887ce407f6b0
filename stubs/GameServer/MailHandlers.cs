// The game server's stand-in: each player's mailbox. Other jobs put rewards in it with Mail.Send; a
// player's first mailbox holds the welcome mails of /Datas/Mails.pb. The client lists, reads, claims
// and deletes; a mail is gone after its 过期时间.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;
using UnityEngine;

public static class Mail
{
    /// <summary>How long a mail is kept, in server days.</summary>
    const int 保存天数 = 30;
    static readonly Dictionary<Account, List<MailData>> 邮箱 = new Dictionary<Account, List<MailData>>();
    static readonly List<MailData> 欢迎邮件 = new List<MailData>();
    static long 上个邮件id;

    public static void Register(Server server)
    {
        using (FileStream fs = File.OpenRead(Application.streamingAssetsPath + "/Datas/Mails.pb"))
            欢迎邮件.AddRange(Serializer.Deserialize<List<MailData>>(fs));
        server.Handlers[MsgType.C2S_请求邮件列表] = (s, ms) => 发送列表(s);
        server.Handlers[MsgType.C2S_查看邮件] = (s, ms) => 查看(s, Serializer.Deserialize<long>(ms));
        server.Handlers[MsgType.C2S_领取邮件] = (s, ms) => 领取(s, Serializer.Deserialize<long>(ms));
        server.Handlers[MsgType.C2S_删除邮件] = (s, ms) => 删除(s, Serializer.Deserialize<long>(ms));
        server.EnteredLobby += s => 提醒(s.Account);
    }

    /// <summary>
    /// Puts a mail in the player's mailbox. 标题 and 主体 are plain text or parseLanguage's
    /// [[language, text]...]; 附件 is a reward list as the tables write them ([[奖励类型, count],
    /// [奖励类型, count, card id]...]) or null. A player in the lobby sees it at once.
    /// </summary>
    public static void Send(Account a, string 标题, string 主体, string 附件, string 发送者 = "System")
    {
        DateTime now = DateTime.UtcNow;
        var mail = new MailData
        {
            邮件id = ++上个邮件id, 标题 = 标题, 主体 = 主体, 附件 = 附件, 发送者 = 发送者,
            创建时间 = now, 过期时间 = now + NoticeHandlers.一天 * 保存天数,
        };
        邮件(a).Add(mail);
        Console.WriteLine("mail to " + a.账号 + " #" + mail.邮件id + ": " + 附件);
        if (a.Session != null && a.Session.InLobby)
        {
            a.Session.Send(MsgType.S2C_发送邮件列表, 邮件(a));
            提醒(a);
        }
    }

    /// <summary>The mailbox, made with the welcome mails the first time; expired mails are dropped.</summary>
    static List<MailData> 邮件(Account a)
    {
        List<MailData> box;
        if (!邮箱.TryGetValue(a, out box))
        {
            邮箱[a] = box = new List<MailData>();
            foreach (MailData m in 欢迎邮件)
                Send(a, m.标题, m.主体, m.附件, m.发送者);
        }
        box.RemoveAll(m => m.过期时间 <= DateTime.UtcNow);
        return box;
    }

    static List<MailData> 邮件(Session s)
    {
        return s.LoggedIn && s.Account.玩家名称 != null ? 邮件(s.Account) : null;
    }

    static bool 有附件(MailData m)
    {
        return JSON.Parse(m.附件) != null;
    }

    static void 提醒(Account a)
    {
        if (a.玩家名称 != null && 邮件(a).Any(m => !m.已读 || 有附件(m) && !m.已领取))
            a.Session.Send(MsgType.S2C_新邮件提醒, true);
    }

    static void 发送列表(Session s)
    {
        List<MailData> box = 邮件(s);
        if (box != null)
            s.Send(MsgType.S2C_发送邮件列表, box);
    }

    static void 查看(Session s, long id)
    {
        MailData mail = 邮件(s)?.Find(m => m.邮件id == id);
        if (mail != null && !mail.已读)
        {
            mail.已读 = true;
            Console.WriteLine("mail read " + s.Account.账号 + " #" + id);
        }
    }

    /// <summary>One mail's attachment, or (id 0) those of every mail; nothing to claim is a failure.</summary>
    static void 领取(Session s, long id)
    {
        var reply = new 消息_领取邮件附件结果 { 结果 = GetAttachtResult.Failed_Unknown };
        List<MailData> mails = 邮件(s)?.Where(m => (id == 0 || m.邮件id == id) && 有附件(m) && !m.已领取).ToList();
        if (mails != null && mails.Count > 0)
        {
            foreach (MailData m in mails)
            {
                m.已领取 = m.已读 = true;
                reply.领取结果列表.AddRange(发放(s.Account, m.附件));
            }
            reply.结果 = GetAttachtResult.Suc;
        }
        Console.WriteLine("mail claim " + s.Account?.账号 + " #" + id + ": " + (reply.结果 == GetAttachtResult.Suc
            ? string.Join(", ", reply.领取结果列表.Select(r => (领取类型)r.领取类型 + " " + r.ID + " x" + r.数量))
                + "; gold " + s.Account.存档.金钱 + ", cards " + s.Account.存档.拥有卡牌.Count : "refused"));
        s.Send(MsgType.S2C_领取附件结果, reply);
    }

    /// <summary>One mail, or (id 0) all; as the client's one-key delete, a mail whose attachment is unclaimed stays.</summary>
    static void 删除(Session s, long id)
    {
        List<MailData> box = 邮件(s);
        if (box == null)
            return;
        int n = box.RemoveAll(m => (id == 0 || m.邮件id == id) && (!有附件(m) || m.已领取));
        Console.WriteLine("mail delete " + s.Account.账号 + " #" + id + ": " + n + " deleted, " + box.Count + " left");
    }

    /// <summary>
    /// A table's reward list as the client's 领取结果, added to the player's save with the client's
    /// own Player.获取奖励 (the buffs' gold and dust bonus included), as the client adds it.
    /// </summary>
    static List<领取结果> 发放(Account a, string 奖励)
    {
        var results = new List<领取结果>();
        JSONArray list = JSON.Parse(奖励).AsArray;
        for (int i = 0; i < list.Count; i++)
        {
            JSONNode r = list[i];
            results.Add(new 领取结果 { 领取类型 = (int)领取类型Of((奖励类型)r[0].AsInt), 数量 = r[1].AsInt, ID = r.Count > 2 ? r[2].AsInt : 0 });
        }
        Player.玩家数据 = a.存档;
        Player.重新计算玩家BUFF属性();
        Player.获取奖励(results);
        return results;
    }

    public static 领取类型 领取类型Of(奖励类型 type)
    {
        switch (type)
        {
            case 奖励类型.金币: return 领取类型.金钱;
            case 奖励类型.粉尘: return 领取类型.粉尘;
            case 奖励类型.体力: return 领取类型.体力;
            case 奖励类型.钻石: return 领取类型.钻石;
            case 奖励类型.卡牌: return 领取类型.卡牌;
            case 奖励类型.固定卡牌碎片: return 领取类型.碎片;
            default: throw new NotSupportedException("reward type " + type);
        }
    }
}
