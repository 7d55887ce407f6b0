// The game server's stand-in: the core. It accepts links on loopback (127.0.0.1, and ::1 where the
// machine has it, so that "localhost" reaches it either way), keeps one Session per link,
// and runs every handler and timer on its one main thread while holding Lock; code called on
// other threads (the links' RPC handlers) takes Lock too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FistNet;

public class Server
{
    public readonly object Lock = new object();
    /// <summary>Filled at start-up by the handler classes' Register(Server).</summary>
    public readonly Dictionary<MsgType, Action<Session, MemoryStream>> Handlers = new Dictionary<MsgType, Action<Session, MemoryStream>>();
    public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
    public readonly List<Session> Sessions = new List<Session>();
    public readonly TimeSpan HeartbeatLimit;

    /// <summary>A new link: the place to set its RPC事件列表.</summary>
    public event Action<Session> Opened;
    /// <summary>A logged-in client has loaded the lobby: lobby pushes start here.</summary>
    public event Action<Session> EnteredLobby;
    public event Action<Session> Closed;

    class Scheduled
    {
        public DateTime Due;
        public double Period;
        public Action Action;
    }

    readonly TcpListener listener;
    readonly TcpListener listener6;
    readonly List<Scheduled> timers = new List<Scheduled>();
    readonly HashSet<int> unknownTypes = new HashSet<int>();

    public Server(int port, TimeSpan heartbeatLimit)
    {
        HeartbeatLimit = heartbeatLimit;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        try
        {
            listener6 = new TcpListener(IPAddress.IPv6Loopback, Port);
            listener6.Start();
        }
        catch (SocketException)
        {
            listener6 = null;
        }
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public void Run()
    {
        new Thread(() => AcceptLoop(listener)) { IsBackground = true }.Start();
        if (listener6 != null)
            new Thread(() => AcceptLoop(listener6)) { IsBackground = true }.Start();
        Every(1, CheckHeartbeats);
        while (true)
        {
            lock (Lock)
            {
                Step();
            }
            Thread.Sleep(5);
        }
    }

    /// <summary>Runs action once, seconds from now, on the main loop.</summary>
    public void After(double seconds, Action action)
    {
        timers.Add(new Scheduled { Due = DateTime.UtcNow.AddSeconds(seconds), Action = action });
    }

    public void Every(double seconds, Action action)
    {
        timers.Add(new Scheduled { Due = DateTime.UtcNow.AddSeconds(seconds), Period = seconds, Action = action });
    }

    public Account FindAccount(string 账号)
    {
        Account a;
        return 账号 != null && Accounts.TryGetValue(账号, out a) ? a : null;
    }

    public void EnterLobby(Session s)
    {
        if (s.InLobby)
            return;
        s.InLobby = true;
        Console.WriteLine("lobby " + s.Account.账号);
        EnteredLobby?.Invoke(s);
    }

    /// <summary>Tells the client why, logs its account out, and closes the link a moment later.</summary>
    public void Kick(Session s, 账号注销结果 reason)
    {
        s.Send(MsgType.S2C_账号注销结果, (int)reason);
        if (s.LoggedIn)
        {
            Console.WriteLine("kicked " + s.Account.账号 + ": " + reason);
            s.Account.Session = null;
            s.Account.Token = null;
        }
        After(1, () => Close(s));
    }

    public void Close(Session s)
    {
        if (s.Closed)
            return;
        s.Closed = true;
        Sessions.Remove(s);
        if (s.Link.已连接)
            s.Link.断开("closed by the server");
        if (s.LoggedIn)
        {
            Console.WriteLine("logout " + s.Account.账号);
            s.Account.Session = null;
        }
        Closed?.Invoke(s);
    }

    void AcceptLoop(TcpListener from)
    {
        while (true)
        {
            Socket socket = from.AcceptSocket();
            var s = new Session(socket);
            lock (Lock)
            {
                Sessions.Add(s);
                Opened?.Invoke(s);
            }
            s.Link.StartReceive();
        }
    }

    void Step()
    {
        foreach (Session s in Sessions.ToArray())
        {
            bool alive = s.Link.已连接;
            RecMsg m;
            while (!s.Closed && (m = s.Link.RecMsg()) != null)
                Dispatch(s, m);
            if (!alive)
                Close(s);
        }
        DateTime now = DateTime.UtcNow;
        foreach (Scheduled t in timers.ToArray())
        {
            if (t.Due > now)
                continue;
            if (t.Period > 0)
                t.Due = now.AddSeconds(t.Period);
            else
                timers.Remove(t);
            Run(t.Action, "timer");
        }
    }

    void Dispatch(Session s, RecMsg m)
    {
        s.LastHeard = DateTime.UtcNow;
        MsgType type = (MsgType)m.type;
        Action<Session, MemoryStream> handler;
        if (Handlers.TryGetValue(type, out handler))
            Run(() => handler(s, m.ms), type.ToString());
        else if (unknownTypes.Add(m.type))
            Console.WriteLine("no handler for " + type + ": ignored");
    }

    static void Run(Action action, string what)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine("error in " + what + ": " + e);
        }
    }

    /// <summary>Any message counts as a sign of life.</summary>
    void CheckHeartbeats()
    {
        DateTime now = DateTime.UtcNow;
        foreach (Session s in Sessions.ToArray())
            if (s.LoggedIn && now - s.LastHeard > HeartbeatLimit)
                Kick(s, 账号注销结果.客户端无心跳);
    }
}
