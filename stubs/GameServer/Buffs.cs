// The game server's stand-in: the player's buffs (t_toolsbuf) and energy. Buffs are added for the
// jobs that give them (Buffs.增加) and removed when they expire; energy comes back one point each
// 玩家活力恢复时间间隔 minutes up to 玩家活力值上限. The player's client is told by pushes. Settings:
// GAMESERVER_BUFF_MINUTE_SECONDS (a buff's minute in seconds, at most and by default 60), GAMESERVER_ENERGY_SECONDS
// (seconds a point of energy takes, default 玩家活力恢复时间间隔 minutes).
using System;
using System.Collections.Generic;
using System.Linq;
using FistNet;

public static class Buffs
{
    /// <summary>A setting may shorten a bought buff, never lengthen it.</summary>
    static readonly double 分钟 = Math.Min(60, Days.Setting("GAMESERVER_BUFF_MINUTE_SECONDS", 60));
    static readonly double 活力间隔 = Days.Setting("GAMESERVER_ENERGY_SECONDS", GameDatas.clientGameData.玩家活力恢复时间间隔 * 60.0);
    /// <summary>When each account's energy last came back (or was last full).</summary>
    static readonly Dictionary<Account, DateTime> 活力计时 = new Dictionary<Account, DateTime>();

    public static void Register(Server server)
    {
        server.Every(1, () =>
        {
            foreach (Account a in server.Accounts.Values.Where(x => x.存档 != null))
                过期(a);
        });
        server.Every(Math.Min(1, 活力间隔), () =>
        {
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
                恢复活力(s.Account);
        });
    }

    /// <summary>
    /// Adds a buff as the client's Player.增加BUFF does (a timed one lasts longer, a stacking one
    /// stacks), its minutes GAMESERVER_BUFF_MINUTE_SECONDS long, and tells the client.
    /// </summary>
    public static Buff 增加(Account a, int id, int num = 1)
    {
        Buff buff;
        DateTime from = a.存档.BUFFS.TryGetValue(id, out buff) ? buff.到期时间 : DateTime.UtcNow;
        Player.玩家数据 = a.存档;
        Player.增加BUFF(id, num);
        if (!a.存档.BUFFS.TryGetValue(id, out buff))
            return null;
        buff.到期时间 = from + (buff.到期时间 - from) * (分钟 / 60);
        Console.WriteLine("buff " + a.账号 + " " + id + " until " + buff.到期时间.ToString("u"));
        if (a.Session != null && a.Session.InLobby)
            a.Session.Send(MsgType.S2C_增加BUFF, buff);
        return buff;
    }

    static void 过期(Account a)
    {
        List<int> ids = a.存档.BUFFS.Values.Where(b => !b.永久 && b.到期时间 <= DateTime.UtcNow).Select(b => b.ID).ToList();
        if (ids.Count == 0)
            return;
        foreach (int id in ids)
            a.存档.BUFFS.Remove(id);
        Console.WriteLine("buff expired " + a.账号 + ": " + string.Join(", ", ids));
        if (a.Session != null && a.Session.InLobby)
            a.Session.Send(MsgType.S2C_移除BUFF, ids);
    }

    /// <summary>The points due since the last one came back; true when some did.</summary>
    public static bool 恢复活力(Account a)
    {
        玩家存档数据 save = a.存档;
        int cap = GameDatas.clientGameData.玩家活力值上限;
        DateTime now = DateTime.UtcNow, since;
        if (save.活力 >= cap || !活力计时.TryGetValue(a, out since))
        {
            活力计时[a] = now;
            return false;
        }
        int n = (int)((now - since).TotalSeconds / 活力间隔);
        if (n <= 0)
            return false;
        save.活力 = Math.Min(cap, save.活力 + n);
        活力计时[a] = since.AddSeconds(n * 活力间隔);
        Console.WriteLine("energy " + a.账号 + ": " + save.活力);
        if (a.Session != null && a.Session.InLobby)
            a.Session.Send(MsgType.S2C_更新活力值, save.活力);
        return true;
    }
}
