// The game server's stand-in: the account jobs (register, password recovery, login, reconnect).
using System;
using FistNet;
using ProtoBuf;

public static class AccountHandlers
{
    /// <summary>The sign-in SDK's stand-in signs an account in with this token prefix + the account.</summary>
    const string SDK令牌前缀 = "selrifen:";
    static readonly Random 随机 = new Random();

    public static void Register(Server server)
    {
        server.Handlers[MsgType.C2S_账号注册] = (s, ms) => 注册(server, s, Serializer.Deserialize<消息_账号注册>(ms));
        server.Handlers[MsgType.C2S_密码找回验证码] = (s, ms) => 发送验证码(server, s, Serializer.Deserialize<string>(ms));
        server.Handlers[MsgType.C2S_密码修改] = (s, ms) => 修改密码(server, s, Serializer.Deserialize<消息_密码修改请求>(ms));
        server.Handlers[MsgType.C2S_账号登录] = (s, ms) => 登录(server, s, Serializer.Deserialize<消息_账号登录>(ms));
        server.Handlers[MsgType.C2S_重连握手] = (s, ms) => 重连握手(server, s, Serializer.Deserialize<消息_重连握手数据>(ms));
    }

    /// <summary>The side links read the first reply whatever its type: it goes back under the request's.</summary>
    static void 注册(Server server, Session s, 消息_账号注册 msg)
    {
        var res = (账号注册结果)GankTools.本地注册验证过程(msg.账号, msg.密码, msg.电子邮件);
        if (res == 账号注册结果.成功 && server.FindAccount(msg.账号) != null)
            res = 账号注册结果.账号已存在;
        if (res == 账号注册结果.成功)
            server.Accounts.Add(msg.账号, new Account(msg.账号) { 密码 = msg.密码, 电子邮件 = msg.电子邮件 });
        s.Send(MsgType.C2S_账号注册, res);
    }

    /// <summary>There is no mail: the code is printed on the console.</summary>
    static void 发送验证码(Server server, Session s, string 账号)
    {
        Account a = server.FindAccount(账号);
        密保验证结果 res = 密保验证结果.成功;
        if (a == null)
            res = 密保验证结果.账号不存在;
        else if (string.IsNullOrEmpty(a.电子邮件))
            res = 密保验证结果.未绑定邮箱;
        else if (a.验证码 != 0)
            res = 密保验证结果.已发送验证码;
        else
        {
            a.验证码 = 随机.Next(100000, 1000000);
            Console.WriteLine("验证码 " + a.账号 + ": " + a.验证码);
        }
        s.Send(MsgType.C2S_密码找回验证码, res);
    }

    static void 修改密码(Server server, Session s, 消息_密码修改请求 msg)
    {
        Account a = server.FindAccount(msg.账号);
        密码修改结果 res = 密码修改结果.成功;
        if (a == null)
            res = 密码修改结果.账号不存在;
        else if (a.验证码 == 0 || msg.验证码 != a.验证码)
            res = 密码修改结果.验证码错误;
        else
        {
            a.密码 = msg.新密码;
            a.验证码 = 0;
        }
        s.Send(MsgType.C2S_密码修改, res);
    }

    /// <summary>
    /// 密码 is the sign-in SDK's token for the account (an unknown account is then a new one) or the
    /// account's registered password. The account's other login is kicked.
    /// </summary>
    static void 登录(Server server, Session s, 消息_账号登录 msg)
    {
        var reply = new GS登录结果 { 账号 = msg.账号, 结果 = 检查版本(msg.游戏大版本号, msg.游戏中版本号, msg.游戏小版本号) };
        Account a = server.FindAccount(msg.账号);
        bool sdk = msg.账号 != null && msg.密码 == SDK令牌前缀 + msg.账号;
        if (reply.结果 == 账号登录结果.成功 && a == null && sdk)
        {
            a = new Account(msg.账号);
            server.Accounts.Add(a.账号, a);
        }
        if (reply.结果 == 账号登录结果.成功 && (a == null || !(sdk || a.密码 != null && msg.密码 == a.密码)))
            reply.结果 = 账号登录结果.验证失败;
        if (reply.结果 == 账号登录结果.成功)
        {
            if (a.Session != null && a.Session != s)
                server.Kick(a.Session, 账号注销结果.账号其他地方登录);
            a.Token = Guid.NewGuid().ToString("N");
            进入(s, a, reply);
        }
        s.Send(MsgType.S2C_账号登录结果, reply);
    }

    /// <summary>The client's new link after a drop: the token of the account's current login is needed.</summary>
    static void 重连握手(Server server, Session s, 消息_重连握手数据 msg)
    {
        var reply = new GS登录结果 { 账号 = msg.账号, 结果 = 检查版本(msg.游戏大版本号, msg.游戏中版本号, msg.游戏小版本号) };
        Account a = server.FindAccount(msg.账号);
        if (reply.结果 == 账号登录结果.成功 && (a == null || a.Token == null || msg.会话令牌 != a.Token))
            reply.结果 = 账号登录结果.验证失败;
        if (reply.结果 == 账号登录结果.成功)
        {
            if (a.Session != null && a.Session != s)
                server.Close(a.Session);
            进入(s, a, reply);
            // the client stays in the scene it was in: a player with a character is back in the lobby
            s.InLobby = a.玩家名称 != null;
        }
        s.Send(MsgType.S2C_重连握手, reply);
    }

    static 账号登录结果 检查版本(int 大版本, int 中版本, int 配置版本)
    {
        if (大版本 != Global.游戏大版本号 || 中版本 != Global.游戏中版本号)
            return 账号登录结果.版本过期;
        if (配置版本 != GameDatas.clientGameData.配置版本号)
            return 账号登录结果.需更新配置;
        return 账号登录结果.成功;
    }

    /// <summary>Logs the account in on s and puts its player in the reply; a first login makes the save.</summary>
    static void 进入(Session s, Account a, GS登录结果 reply)
    {
        a.Session = s;
        s.Account = a;
        Console.WriteLine("login " + a.账号);
        s.LastHeard = DateTime.UtcNow;
        if (a.存档 == null)
            a.存档 = StarterSave.Create();
        reply.结果 = a.玩家名称 == null ? 账号登录结果.新玩家 : 账号登录结果.成功;
        reply.数据 = a.存档;
        reply.玩家名称 = a.玩家名称;
        reply.TOKEN = a.Token;
    }
}
