// The game server's stand-in: a console program on loopback that answers the game's client.
// Settings: GAMESERVER_PORT (default 21717; 0 = any free port), GAMESERVER_HEARTBEAT_LIMIT (seconds
// a logged-in client may stay silent, default 90). The game data is read from
// Application.streamingAssetsPath, as the client reads it.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        LoadData();
        var server = new Server(Setting("GAMESERVER_PORT", 21717), TimeSpan.FromSeconds(Setting("GAMESERVER_HEARTBEAT_LIMIT", 90)));
        // Each job's handler class registers itself: a static Register(Server) method.
        foreach (Type t in typeof(Program).Assembly.GetTypes())
            t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Server) }, null)?.Invoke(null, new object[] { server });
        Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
        server.Run();
    }

    static int Setting(string name, int fallback)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? fallback : int.Parse(v, CultureInfo.InvariantCulture);
    }

    /// <summary>The tables, the game data and the sensitive words, with the game's own loaders.</summary>
    static void LoadData()
    {
        string from = Application.streamingAssetsPath;
        Load("tables", () => { SrcFactory.Instance.Load("/Datas/", ".bytes"); return true; });
        GameDatas.初始化();
        Load("game data", () => GameDatas.读取配置() == 结果.成功);
        GankTools.加载敏感字库(from + "/Datas/sensitiveWords.txt");
    }

    static void Load(string what, Func<bool> load)
    {
        string error;
        try
        {
            error = load() ? null : "";
        }
        catch (Exception e)
        {
            error = ": " + e.Message;
        }
        if (error != null)
            Console.WriteLine("warning: the " + what + " in " + Application.streamingAssetsPath + " did not load" + error);
    }
}
