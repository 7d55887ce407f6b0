// The game server's stand-in: one client link, and the account logged in on it.
using System;
using System.Net.Sockets;
using FistNet;

public class Session
{
    public readonly LinkInClient Link;
    public Account Account;
    public bool InLobby;
    public bool Closed;
    public DateTime LastHeard = DateTime.UtcNow;

    public Session(Socket socket)
    {
        Link = new LinkInClient(socket);
    }

    /// <summary>A kicked or replaced session keeps its Account but is no longer logged in.</summary>
    public bool LoggedIn
    {
        get { return Account != null && Account.Session == this; }
    }

    public void Send<T>(MsgType type, T msg)
    {
        Link.SendMsg(type, msg);
    }
}
