// The game server's stand-in: the battle messages of a player in a room (Battle), for every mode.
using System;
using System.Collections.Generic;
using System.IO;
using FistNet;
using ProtoBuf;

public static class BattleHandlers
{
    public static readonly List<Battle> 进行中 = new List<Battle>();

    public static void Register(Server server)
    {
        // BattleState counts card statistics into the client's Player.玩家数据: a blank one here.
        Player.玩家数据 = new 玩家存档数据();
        int seconds;
        if (int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_COUNTDOWN"), out seconds))
            Battle.倒计时 = seconds;
        On(server, MsgType.C2S_进入房间, (b, side, ms) => b.进入(side));
        On(server, MsgType.C2S_申请换牌, (b, side, ms) => b.换牌(side, Serializer.Deserialize<List<int>>(ms)));
        On(server, MsgType.C2S_使用卡牌, (b, side, ms) => b.使用卡牌(side, Serializer.Deserialize<卡牌使用方案>(ms)));
        On(server, MsgType.C2S_申请烧卡, (b, side, ms) => b.烧卡(side, Serializer.Deserialize<ProtoMsg<int, int>>(ms).m1));
        On(server, MsgType.C2S_结束部署, (b, side, ms) => b.结束部署(side));
        On(server, MsgType.C2S_投降, (b, side, ms) => b.认输(side, BattleState.游戏结束原因.玩家投降));
        server.Closed += s =>
        {
            Battle b = 所在(s);
            if (b != null)
                b.认输(b.一方(s), BattleState.游戏结束原因.对方掉线);
        };
    }

    /// <summary>Starts a room: its sides' clients are told to enter the battle scene.</summary>
    public static void 开始(Battle b)
    {
        进行中.Add(b);
        b.Ended += x => 进行中.Remove(x);
        foreach (Battle.Side side in b.Sides)
            if (!side.是AI)
                side.Session.Send(MsgType.S2C_通知进入战场, 0);
    }

    public static Battle 所在(Session s)
    {
        return 进行中.Find(b => b.一方(s) != null);
    }

    /// <summary>A message from a player in a room; anything else (a replay's client, say) is ignored.</summary>
    static void On(Server server, MsgType type, Action<Battle, Battle.Side, MemoryStream> handle)
    {
        server.Handlers[type] = (s, ms) =>
        {
            Battle b = 所在(s);
            if (b != null)
                handle(b, b.一方(s), ms);
        };
    }
}
