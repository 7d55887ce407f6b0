/*
 * Tests the client's link class over a real loopback TCP pair, with no server process: message
 * order and framing, RPC round trips and how a close spreads. Each test builds its own pair with
 * 连接. It polls with 等到, because RecMsg returns null while nothing has arrived.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FistNet;
using ProtoBuf;
using Xunit;

public class LinkTests
{
    // Two links joined over loopback: a is the client's side, b the other end.
    static void 连接(out LinkInClient a, out LinkInClient b)
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // connect.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
        Socket server = listener.AcceptSocket();
        // The listener is needed only for this single accept, so it stops as soon as the pair
        // exists.
        listener.Stop();
        a = new LinkInClient(client, false);
        b = new LinkInClient(server);
        // Both ends start receiving before 连接 returns, so a test can send at once.
        a.StartReceive();
        b.StartReceive();
    }

    static void 等到(Func<bool> done)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done())
        {
            // The assert inside the loop turns a hang into a failure after 5 s; the condition is
            // polled every 5 ms.
            Assert.True(sw.ElapsedMilliseconds < 5000, "timed out");
            Thread.Sleep(5);
        }
    }

    static RecMsg 收(LinkInClient link)
    {
        RecMsg msg = null;
        // The lambda keeps the first non-null message, and 等到 stops at that moment.
        等到(() => (msg = link.RecMsg()) != null);
        return msg;
    }

    [Fact]
    public void MessagesArriveInOrderWithTypeAndBodyApart()
    {
        连接(out LinkInClient a, out LinkInClient b);
        a.SendMsg(MsgType.C2S_申请换牌, new List<int> { 7, 300, 2 });
        a.SendMsg(MsgType.C2S_结束部署, 1);
        a.SendMsg(MsgType.C2S_GM命令, "加钱 100");

        // The declarators run left to right, so m1, m2 and m3 take the messages in the order they
        // arrive.
        RecMsg m1 = 收(b), m2 = 收(b), m3 = 收(b);
        Assert.Equal(MsgType.C2S_申请换牌, (MsgType)m1.type);
        // Each body is decoded apart from its type, with the type it was sent as.
        Assert.Equal(new List<int> { 7, 300, 2 }, Serializer.Deserialize<List<int>>(m1.ms));
        Assert.Equal(MsgType.C2S_结束部署, (MsgType)m2.type);
        Assert.Equal(1, Serializer.Deserialize<int>(m2.ms));
        Assert.Equal(MsgType.C2S_GM命令, (MsgType)m3.type);
        Assert.Equal("加钱 100", Serializer.Deserialize<string>(m3.ms));
        // Three sends give exactly three messages; nothing is left over.
        Assert.Null(b.RecMsg());
    }

    [Fact]
    public void RpcIsAnsweredByTheOtherSidesHandler()
    {
        连接(out LinkInClient a, out LinkInClient b);
        // Only b's handler is set, so a's calls are answered by b: 21 becomes 42 and 50 becomes
        // 100.
        b.RPC事件列表.test = x => x * 2;

        RPC_Ret<int> r1 = a.Rpc(a.RPC事件列表.test, RPCTYPE.test, 21);
        RPC_Ret<int> r2 = a.Rpc(a.RPC事件列表.test, RPCTYPE.test, 50);
        // Both calls are in flight together, and each RPC_Ret gets its own answer.
        等到(() => !r1.keepWaiting && !r2.keepWaiting);
        Assert.Equal(42, r1.msg);
        Assert.Equal(100, r2.msg);
        // The RPC answers do not appear as ordinary messages on a.
        Assert.Null(a.RecMsg());
    }

    [Fact]
    public void ClosingOneSideDisconnectsBoth()
    {
        连接(out LinkInClient a, out LinkInClient b);
        Assert.True(a.已连接 && b.已连接);
        // a's flag drops at once, while b learns of the close only through the socket, so it is
        // polled.
        a.断开("test");
        Assert.False(a.已连接);
        等到(() => !b.已连接);
    }
}
