// The game server's stand-in: the server's days, for the daily rules (the sign-in, the daily tasks
// and the activity). Setting: GAMESERVER_DAY_SECONDS, a day's length in
// seconds (default 86400: days change at UTC midnight).
using System;
using System.Globalization;

public static class Days
{
    public static readonly double Seconds = Setting("GAMESERVER_DAY_SECONDS", 86400);
    static readonly DateTime 起点 = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>Today's number, counted from 2020.</summary>
    public static int Today
    {
        get { return (int)Math.Floor((DateTime.UtcNow - 起点).TotalSeconds / Seconds); }
    }

    /// <summary>At each day's change.</summary>
    public static event Action Changed;

    public static void Register(Server server)
    {
        server.After((Today + 1) * Seconds - (DateTime.UtcNow - 起点).TotalSeconds, () =>
        {
            换日();
            server.Every(Seconds, 换日);
        });
    }

    static void 换日()
    {
        Console.WriteLine("day " + Today);
        Changed?.Invoke();
    }

    public static double Setting(string name, double fallback)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? fallback : double.Parse(v, CultureInfo.InvariantCulture);
    }
}
