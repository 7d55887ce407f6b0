// The game server's stand-in: the player's profile. Head icons (t_head) are activated when their
// condition holds ([1, card]: the card is owned) or when a job awards one (ProfileHandlers.激活头像);
// one with days (LimitTime) expires, and its condition does not activate it again. The national flag
// (t_flag) chosen is kept in the save.
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;
using ProtoBuf;
using SimpleJSON;

public static class ProfileHandlers
{
    // S2C_更换头像结果 for a refusal, as UIPlayerNameForm tells them apart.
    const int 头像过期 = -1, 头像未解锁 = -2;
    /// <summary>Each account's heads with days: when each runs out (DateTime.MinValue once it has).</summary>
    static readonly Dictionary<Account, Dictionary<int, DateTime>> 限时头像 = new Dictionary<Account, Dictionary<int, DateTime>>();

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_更换头像] = (s, ms) => 更换头像(s, Serializer.Deserialize<int>(ms));
        server.Handlers[MsgType.C2S_选择国旗] = (s, ms) => 选择国旗(s, Serializer.Deserialize<int>(ms));
        // The client learns the heads with days only by the push.
        server.EnteredLobby += s =>
        {
            foreach (KeyValuePair<int, DateTime> h in 限时(s.Account).Where(h => h.Value > DateTime.UtcNow))
                s.Send(MsgType.S2C_激活头像, new 消息_激活头像 { 头像ID = h.Key, 到期时间 = h.Value });
            检查头像(s.Account);
        };
        server.Every(1, () =>
        {
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
                检查头像(s.Account);
        });
    }

    static Dictionary<int, DateTime> 限时(Account a)
    {
        Dictionary<int, DateTime> heads;
        if (!限时头像.TryGetValue(a, out heads))
            限时头像[a] = heads = new Dictionary<int, DateTime>();
        return heads;
    }

    /// <summary>Activates a head the player does not hold (again once its days ran out), and tells a player in the lobby.</summary>
    public static void 激活头像(Account a, int id)
    {
        T_headBean bean = SrcFactory.t_headContainer.GetBean(id);
        DateTime until;
        if (bean == null || a.存档.永久头像激活.Contains(id) || 限时(a).TryGetValue(id, out until) && until > DateTime.UtcNow)
            return;
        var msg = new 消息_激活头像 { 头像ID = id, 永久 = bean.LimitTime < 0 };
        if (msg.永久)
            a.存档.永久头像激活.Add(id);
        else
            限时(a)[id] = msg.到期时间 = DateTime.UtcNow + NoticeHandlers.一天 * bean.LimitTime;
        Console.WriteLine("head " + a.账号 + " " + id + (msg.永久 ? " for good" : " until " + msg.到期时间.ToString("u")));
        if (a.Session != null && a.Session.InLobby)
            a.Session.Send(MsgType.S2C_激活头像, msg);
    }

    /// <summary>The heads whose condition now holds are activated; those whose days ran out expire.</summary>
    static void 检查头像(Account a)
    {
        foreach (T_headBean bean in SrcFactory.t_headContainer.GetList)
        {
            JSONNode unlock = JSON.Parse(bean.Unlock);
            if (unlock != null && unlock[0].AsInt == 1 && a.存档.拥有卡牌.Contains(unlock[1].AsInt)
                && !a.存档.永久头像激活.Contains(bean.Id) && !限时(a).ContainsKey(bean.Id))
                激活头像(a, bean.Id);
        }
        foreach (int id in 限时(a).Where(h => h.Value != DateTime.MinValue && h.Value <= DateTime.UtcNow).Select(h => h.Key).ToList())
        {
            限时(a)[id] = DateTime.MinValue;
            if (a.存档.头像 == id)
                a.存档.头像 = 0;
            Console.WriteLine("head expired " + a.账号 + " " + id);
            a.Session.Send(MsgType.S2C_头像过期, id);
        }
    }

    static void 更换头像(Session s, int id)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        DateTime until;
        int res = id;
        if (限时(s.Account).TryGetValue(id, out until))
            res = until > DateTime.UtcNow ? id : 头像过期;
        else if (!s.Account.存档.永久头像激活.Contains(id))
            res = 头像未解锁;
        if (res == id)
            s.Account.存档.头像 = id;
        Console.WriteLine("head use " + s.Account.账号 + " " + id + ": " + (res == id ? "ok" : "refused " + res));
        s.Send(MsgType.S2C_更换头像结果, res);
    }

    static void 选择国旗(Session s, int index)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null || index < 0 || index >= SrcFactory.t_flagContainer.GetList.Count)
            return;
        s.Account.存档.国家 = index;
        Console.WriteLine("flag " + s.Account.账号 + " " + index);
    }
}
