// The game server's stand-in: character creation, lobby entry and the heartbeat.
using System;
using System.Linq;
using FistNet;
using ProtoBuf;

public static class LobbyHandlers
{
    // 消息_创建角色结果.创建结果: 0 is success, the client shows any other code as it is.
    const int 成功 = 0, 名称太短 = 1, 名称太长 = 2, 含系统字符 = 3, 含敏感词 = 4, 名称已被使用 = 5, 不能创建 = 6;

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_创建角色] = (s, ms) => 创建角色(server, s, Serializer.Deserialize<string>(ms) ?? "");
        server.Handlers[MsgType.C2S_客户端加载完毕进入大厅] = (s, ms) =>
        {
            if (s.LoggedIn && s.Account.玩家名称 != null)
                server.EnterLobby(s);
        };
        // The server notes the time of every message (Session.LastHeard): nothing more to do.
        server.Handlers[MsgType.C2S_心跳检测消息响应] = (s, ms) => { };
    }

    /// <summary>The name rules are CreatePlayer's; a name may be taken once.</summary>
    static void 创建角色(Server server, Session s, string name)
    {
        int len = GankTools.计算字符串显示长度(name);
        int res = 成功;
        if (!s.LoggedIn || s.Account.玩家名称 != null)
            res = 不能创建;
        else if (len < 4)
            res = 名称太短;
        else if (len > 13)
            res = 名称太长;
        else if (GankTools.检查是否含有系统字符(name))
            res = 含系统字符;
        else if (GankTools.检测是否含有敏感字符(name))
            res = 含敏感词;
        else if (server.Accounts.Values.Any(a => a.玩家名称 == name))
            res = 名称已被使用;
        if (res == 成功)
        {
            s.Account.玩家名称 = name;
            玩家存档数据 save = s.Account.存档;
            Console.WriteLine("character " + name + " of " + s.Account.账号 + ": " + save.拥有卡牌.Count + " cards, decks "
                + string.Join(", ", save.套牌列表.Select(d => d.名称 + " (" + d.Deck.Count + ")")));
        }
        s.Send(MsgType.S2C_创建角色结果, new 消息_创建角色结果 { 创建结果 = res, 玩家名称 = name });
    }
}
