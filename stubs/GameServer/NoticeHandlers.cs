// The game server's stand-in: the notices of /Datas/Notices.pb, pushed after the lobby loads and read
// once for their reward; the marquee; the end of a player's newbie world. A server day lasts
// GAMESERVER_DAY_SECONDS seconds (default a day).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FistNet;
using ProtoBuf;
using UnityEngine;

public static class NoticeHandlers
{
    public static readonly TimeSpan 一天 = TimeSpan.FromSeconds(double.Parse(Environment.GetEnvironmentVariable("GAMESERVER_DAY_SECONDS") ?? "86400", CultureInfo.InvariantCulture));
    /// <summary>The newbie world's days from the character's start, as UINewPlayerBuffForm counts them (720 hours).</summary>
    const int 新手天数 = 30;
    static readonly List<Notice> 公告 = new List<Notice>();
    static Server 服务器;

    public static void Register(Server server)
    {
        服务器 = server;
        using (FileStream fs = File.OpenRead(Application.streamingAssetsPath + "/Datas/Notices.pb"))
            公告.AddRange(Serializer.Deserialize<List<Notice>>(fs));
        server.Handlers[MsgType.C2S_查看公告] = (s, ms) => 查看(s, Serializer.Deserialize<int>(ms));
        server.EnteredLobby += 进入大厅;
        server.Every(1, () =>
        {
            foreach (Session s in server.Sessions.Where(x => x.LoggedIn && x.InLobby))
                新手检查(s);
        });
    }

    /// <summary>The notices in force; the newest one the player has not read is also called out on the marquee.</summary>
    static void 进入大厅(Session s)
    {
        List<Notice> live = 公告.Where(n => !n.已失效).ToList();
        s.Send(MsgType.S2C_公告更新, live);
        Notice 新 = live.Where(n => !s.Account.存档.已查看公告.Contains(n.ID)).OrderByDescending(n => n.发布时间).FirstOrDefault();
        if (新 != null)
            走马灯(s, 走马灯模板枚举.临时公告, "[[\"chinese\",\"" + 新.中文标题 + "\"],[\"english\",\"" + 新.英文标题 + "\"],[\"german\",\""
                + 新.德文标题 + "\"],[\"french\",\"" + 新.法文标题 + "\"],[\"russian\",\"" + 新.俄文标题 + "\"]]");
    }

    /// <summary>A notice read the first time gives its prize, as BroadcastSys adds it.</summary>
    static void 查看(Session s, int id)
    {
        if (!s.LoggedIn || s.Account.玩家名称 == null)
            return;
        玩家存档数据 save = s.Account.存档;
        Notice n = 公告.Find(x => x.ID == id);
        公告查看结果 res = n == null ? 公告查看结果.无该公告ID : n.已失效 ? 公告查看结果.该公告已失效
            : save.已查看公告.Contains(id) ? 公告查看结果.已查看过该公告 : 公告查看结果.成功;
        if (res == 公告查看结果.成功)
        {
            save.已查看公告.Add(id);
            switch (n.奖品类型)
            {
                case 公告奖品类型.体力: save.活力 += n.奖品数量; break;
                case 公告奖品类型.粉尘: save.粉尘 += n.奖品数量; break;
                case 公告奖品类型.金币: save.金钱 += n.奖品数量; break;
                case 公告奖品类型.卡牌:
                    Player.玩家数据 = save;
                    Player.获得卡牌(n.奖品数量);
                    break;
            }
        }
        Console.WriteLine("notice " + s.Account.账号 + " " + id + ": " + res + (res == 公告查看结果.成功 ? " " + n.奖品类型 + " " + n.奖品数量 : ""));
        s.Send(MsgType.S2C_查看公告结果, res);
    }

    /// <summary>A marquee line for every player in the lobby.</summary>
    public static void 走马灯(走马灯模板枚举 类型, params string[] 参数)
    {
        foreach (Session s in 服务器.Sessions.Where(x => x.LoggedIn && x.InLobby))
            走马灯(s, 类型, 参数);
    }

    static void 走马灯(Session s, 走马灯模板枚举 类型, params string[] 参数)
    {
        Console.WriteLine("lamp " + s.Account.账号 + " " + 类型 + ": " + string.Join(" ", 参数));
        s.Send(MsgType.S2C_推送走马灯信息, new LampMsg { 类型 = 类型, 参数 = 参数 });
    }

    /// <summary>For the shop: a legendary card opened from a pack of t_cardshop is called out to everyone.</summary>
    public static void 开出卡牌(Account a, int 卡包ID, int 卡牌ID)
    {
        dCard card;
        if (GameDatas.Cards_Dic.TryGetValue(卡牌ID, out card) && card.稀有度 == 卡牌稀有度.传说)
            走马灯(走马灯模板枚举.跑马灯抽卡, a.玩家名称, 卡包ID.ToString(), 卡牌ID.ToString());
    }

    /// <summary>The newbie world ends 新手天数 after the character's start: the save and the client are told.</summary>
    static void 新手检查(Session s)
    {
        玩家存档数据 save = s.Account.存档;
        if (save == null || !save.新手账号 || DateTime.UtcNow < save.角色创建时间 + 一天 * 新手天数)
            return;
        save.新手账号 = false;
        Console.WriteLine("newbie world over " + s.Account.账号);
        s.Send(MsgType.G2C_新手玩家结束, false);
    }
}
