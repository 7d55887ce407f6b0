// Test helper: a client of the game's protocol without the game (the game's LinkInClient and
// messages), for the server's rules that the game's screens never let a player break.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FistNet;
using ProtoBuf;
using Xunit;

public sealed class ProtocolClient : IDisposable
{
    readonly LinkInClient link;

    /// <summary>Signs a new account in with the SDK's token and creates its character.</summary>
    public ProtocolClient(GameServer server, string account, string name)
    {
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.Connect(IPAddress.Loopback, server.Port);
        link = new LinkInClient(socket, false);
        link.StartReceive();
        int config;
        using (FileStream fs = File.OpenRead(Path.Combine(Repo.Root, "StreamingAssets", "Datas", "MiscDatas.pb")))
            config = Serializer.Deserialize<MiscGameData>(fs).配置版本号;
        Send(MsgType.C2S_账号登录, new 消息_账号登录
        {
            账号 = account, 密码 = "selrifen:" + account, 游戏大版本号 = Global.游戏大版本号, 游戏中版本号 = Global.游戏中版本号, 游戏小版本号 = config,
        });
        Assert.Equal(账号登录结果.新玩家, Reply<GS登录结果>(MsgType.S2C_账号登录结果).结果);
        Send(MsgType.C2S_创建角色, name);
        Assert.Equal(0, Reply<消息_创建角色结果>(MsgType.S2C_创建角色结果).创建结果);
    }

    public void Send<T>(MsgType type, T msg) => link.SendMsg(type, msg);

    /// <summary>The next message of the type (others are passed over).</summary>
    public T Reply<T>(MsgType type, double seconds = 10)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (true)
        {
            RecMsg m = link.RecMsg();
            if (m != null && (MsgType)m.type == type) return Serializer.Deserialize<T>(m.ms);
            Assert.True(sw.Elapsed < TimeSpan.FromSeconds(seconds), "no " + type);
            if (m == null) Thread.Sleep(5);
        }
    }

    /// <summary>An RPC (the server's RPC事件列表) and its result.</summary>
    public TRet Call<TArg, TRet>(RPCTYPE type, TArg arg)
    {
        RPC_Ret<TRet> ret = link.Rpc<TArg, TRet>(null, type, arg);
        Stopwatch sw = Stopwatch.StartNew();
        while (ret.keepWaiting)
        {
            Assert.True(sw.Elapsed < TimeSpan.FromSeconds(10), "no reply to " + type);
            Thread.Sleep(5);
        }
        return ret.msg;
    }

    public void Dispose() => link.断开("test over");
}
