// Test helpers: the game's server stand-in and the host program as child processes, started as the
// start command starts them, on a free loopback port; the host is driven with its own commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public static class Repo
{
    public static readonly string Root = FindRoot();
    static string FindRoot()
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Game.slnx"))) d = d.Parent;
        return d.FullName;
    }
    static readonly string Config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
    public static string Dll(string project) => Path.Combine(Root, "stubs", project, "bin", Config, "net10.0", project + ".dll");
    public static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}

/// <summary>A console program whose output lines are kept and can be waited for.</summary>
public class ChildProcess : IDisposable
{
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    readonly List<string> seen = new List<string>();

    public ChildProcess(string dll, string workDir, Dictionary<string, string> env)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + dll + "\"")
        {
            WorkingDirectory = workDir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        info.Environment["UNITY_STREAMING_ASSETS_PATH"] = Path.Combine(Repo.Root, "StreamingAssets");
        info.Environment["UNITY_PERSISTENT_DATA_PATH"] = Path.Combine(workDir, "PersistentData");
        foreach (var pair in env) info.Environment[pair.Key] = pair.Value;
        process = Process.Start(info);
        process.StandardInput.AutoFlush = true;
        new Thread(() => Pump(process.StandardOutput)) { IsBackground = true }.Start();
        new Thread(() => Pump(process.StandardError)) { IsBackground = true }.Start();
    }

    void Pump(StreamReader from)
    {
        string line;
        while ((line = from.ReadLine()) != null) lines.Add(line);
    }

    /// <summary>Every line the program has printed so far.</summary>
    public string Output
    {
        get
        {
            lock (seen)
            {
                while (lines.TryTake(out string l)) seen.Add(l);
                return string.Join("\n", seen);
            }
        }
    }

    /// <summary>Waits for a line matching the pattern, printed at or after line number from.</summary>
    public Match WaitFor(string pattern, double seconds = 30, int from = 0)
    {
        var regex = new Regex(pattern);
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        int next = from;
        while (true)
        {
            lock (seen)
            {
                for (; next < seen.Count; next++)
                {
                    Match m = regex.Match(seen[next]);
                    if (m.Success) return m;
                }
            }
            TimeSpan left = end - DateTime.UtcNow;
            if (left <= TimeSpan.Zero) throw new TimeoutException("no line matching " + pattern + " in:\n" + Tail());
            if (lines.TryTake(out string line, left)) lock (seen) seen.Add(line);
        }
    }

    /// <summary>Ends the program with its quit command.</summary>
    public void Quit()
    {
        Write("quit");
        if (!process.WaitForExit(30000)) throw new TimeoutException("the program did not quit");
    }

    /// <summary>Runs a command that ends the program; true once it has ended.</summary>
    public bool Ends(string command)
    {
        Write(command);
        return process.WaitForExit(30000);
    }

    public int LineCount { get { lock (seen) { while (lines.TryTake(out string l)) seen.Add(l); return seen.Count; } } }
    protected void Write(string line) => process.StandardInput.WriteLine(line);
    public bool Exited => process.HasExited;
    string Tail() { string[] all = Output.Split('\n'); return string.Join("\n", all.Skip(Math.Max(0, all.Length - 60))); }

    public void Dispose()
    {
        try { if (!process.HasExited) process.Kill(true); } catch (InvalidOperationException) { }
        process.Dispose();
    }
}

/// <summary>The game server stand-in on a free port.</summary>
public sealed class GameServer : ChildProcess
{
    public readonly int Port;
    public GameServer(Dictionary<string, string> env = null)
        : base(Repo.Dll("GameServer"), Repo.NewFolder(), Merge(env, ("GAMESERVER_PORT", "0")))
    {
        Port = int.Parse(WaitFor(@"GameServer listening on 127\.0\.0\.1:(\d+)", 60).Groups[1].Value);
    }
    internal static Dictionary<string, string> Merge(Dictionary<string, string> env, params (string, string)[] more)
    {
        var all = new Dictionary<string, string>(env ?? new Dictionary<string, string>());
        foreach (var (k, v) in more) if (!all.ContainsKey(k)) all[k] = v;
        return all;
    }
}

/// <summary>The host program (the game) signed in as an account, against a server.</summary>
public sealed class Game : ChildProcess
{
    int marks;
    public readonly string Folder;

    public Game(GameServer server, string account, Dictionary<string, string> env = null, string folder = null)
        : this(server, account, env, folder ?? Repo.NewFolder(), 0) { }

    Game(GameServer server, string account, Dictionary<string, string> env, string folder, int _)
        : base(Repo.Dll("Host"), folder, GameServer.Merge(env, ("SELRIFEN_SERVER_HOST", "127.0.0.1"),
            ("SELRIFEN_SERVER_PORT", server.Port.ToString()), ("SELRIFEN_ACCOUNT", account), ("UNITY_SPEED", "4")))
    {
        Folder = folder;
        this.account = account;
        this.env = env;
    }

    readonly string account;
    readonly Dictionary<string, string> env;

    /// <summary>Runs one host command and returns what it printed.</summary>
    public string Do(string command)
    {
        string mark = "# done " + (++marks);
        int from = LineCount;
        Write(command);
        Write(mark);
        WaitFor("^> " + Regex.Escape(mark) + "$", 120, from);
        string[] all = Output.Split('\n');
        int start = Array.FindIndex(all, from, l => l == "> " + command) + 1;
        int stop = Array.FindIndex(all, from, l => l == "> " + mark);
        return string.Join("\n", all.Skip(start).Take(stop - start));
    }

    /// <summary>The screen (tree) under the path once it shows the text; fails after the time limit.</summary>
    public string Until(string path, string text, double seconds = 30)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (true)
        {
            string tree = "";
            try { tree = Do("tree " + path); } catch (TimeoutException) { }
            if (!tree.StartsWith("! ") && tree.Contains(text)) return tree;
            if (DateTime.UtcNow > end) throw new TimeoutException("'" + text + "' not shown under " + path + ":\n" + tree);
            Do("wait 0.5");
        }
    }

    /// <summary>Waits until nothing active stands at the path.</summary>
    public void UntilGone(string path, double seconds = 30)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (!Do("tree " + path).StartsWith("! "))
        {
            if (DateTime.UtcNow > end) throw new TimeoutException(path + " is still shown");
            Do("wait 0.5");
        }
    }

    /// <summary>Waits for a message box showing the text, closes it with the button, returns the screen.</summary>
    public string Message(string text, string button = "okBtn2")
    {
        string screen = Until("", text);
        Do("click MessageBoxPrefab(Clone)/" + button);
        UntilGone("MessageBoxPrefab(Clone)");
        return screen;
    }

    /// <summary>From the first scene to Title, signed in through the SDK stand-in.</summary>
    public Game ToTitle()
    {
        Until("Title/LoginBtnObj", "LoginBtnObj", 60);
        return this;
    }

    /// <summary>Title's login: a new account lands in CreatePlayer, a known one in GameMain.</summary>
    public Game LogIn(string expectScene)
    {
        ToTitle();
        Do("call Title.好玩登陆");
        Until(expectScene, expectScene, 30);
        return this;
    }

    /// <summary>
    /// A new player: log in, create the character, wait until the lobby has loaded. The tutorial's first
    /// battle starts by itself there; unless the test wants it, the player comes back (a new program,
    /// the same client folder) as one who has done the tutorial, to the plain lobby where other jobs start.
    /// </summary>
    public Game NewPlayer(GameServer server, string name, bool firstBattle = false)
    {
        LogIn("CreatePlayer").CreateCharacter(server, name);
        if (firstBattle)
            return this;
        Quit();
        string prefs = Path.Combine(Folder, "PersistentData", "PlayerPrefs.json");
        var values = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(prefs));
        values[account + "NewPlayerStep"] = "i:19";
        File.WriteAllText(prefs, System.Text.Json.JsonSerializer.Serialize(values));
        int from = server.LineCount;
        var again = new Game(server, account, env, Folder).LogIn("GameMain");
        server.WaitFor("^lobby " + account + "$", 60, from);
        return again;
    }

    /// <summary>In CreatePlayer: create the character and wait until the lobby has loaded.</summary>
    public Game CreateCharacter(GameServer server, string name)
    {
        Do("type CreatePlayer/inputName " + name);
        int from = server.LineCount;
        Do("call CreatePlayer.点击创建角色按钮");
        server.WaitFor("^lobby ", 60, from);
        return this;
    }
}
