// The game server's stand-in: the events' clock and open times. The schedules are the data's
// (MiscGameData: 积分赛/娱乐赛/金库开放时间, 周赛开放时间设定, 流星拳赛相关.开启UTC时段); the clock is
// the machine's, or starts at GAMESERVER_CLOCK (a UTC time, e.g. 2024-01-06T12:30:00) and runs on
// from there. Times sent to the clients are turned back into the machine's time, so the client's
// own countdowns agree with the server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static class 赛程
{
    static readonly TimeSpan 偏移 = 读时钟();

    static TimeSpan 读时钟()
    {
        string clock = Environment.GetEnvironmentVariable("GAMESERVER_CLOCK");
        return string.IsNullOrEmpty(clock) ? TimeSpan.Zero
            : DateTime.Parse(clock, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) - DateTime.UtcNow;
    }

    /// <summary>The events' time (UTC).</summary>
    public static DateTime 现在
    {
        get { return DateTime.UtcNow + 偏移; }
    }

    /// <summary>The day's number: daily counts and the star ocean start again when it changes.</summary>
    public static int 今天
    {
        get { return (int)(现在.Date - DateTime.MinValue).TotalDays; }
    }

    /// <summary>
    /// The schedule's last opening at or before now, in the machine's time (what the client counts
    /// with): 为PVP开启时间 tells whether it is open; the client finds the next one itself.
    /// </summary>
    public static 消息_PVP开放时间 窗口(消息_PVP开放时间 设定)
    {
        double 周期 = Math.Max(1, 设定.开放持续分钟 + 设定.间隔分钟);
        DateTime start = 设定.最近开放UTC时间;
        if (现在 > start)
            start = start.AddMinutes(Math.Floor((现在 - start).TotalMinutes / 周期) * 周期);
        var w = new 消息_PVP开放时间 { 间隔分钟 = 设定.间隔分钟, 开放持续分钟 = 设定.开放持续分钟, 最近开放UTC时间 = start - 偏移 };
        // the first season starts on the day of the first opening; the others are as long
        DateTime 起点 = 设定.最近开放UTC时间.Date;
        if (设定.本赛季结束时间 > 起点)
        {
            TimeSpan 赛季 = 设定.本赛季结束时间 - 起点;
            int n = Math.Max(0, (int)Math.Floor((现在 - 起点) / 赛季));
            w.当前赛季 = 设定.当前赛季 + n;
            w.本赛季结束时间 = 设定.本赛季结束时间 + 赛季 * n - 偏移;
        }
        return w;
    }

    /// <summary>
    /// Hour slots (each open for an hour) run together into open periods: the one under way, with
    /// its end, or the next one's start (within a week). 周赛 slots are per weekday, 流星拳赛 daily.
    /// </summary>
    public static bool 时段开放(IEnumerable<DateTime> slots, out DateTime 时刻)
    {
        DateTime now = 现在, hour = now.Date.AddHours(now.Hour);
        var open = new HashSet<DateTime>(slots);
        if (open.Contains(hour))
        {
            while (open.Contains(hour))
                hour = hour.AddHours(1);
            时刻 = hour;
            return true;
        }
        时刻 = open.Where(t => t > now).DefaultIfEmpty(DateTime.MaxValue).Min();
        return false;
    }

    /// <summary>This week's and next week's 周赛 hours.</summary>
    public static IEnumerable<DateTime> 周赛时段()
    {
        DateTime week = 现在.Date.AddDays(-(int)现在.DayOfWeek);
        return new[] { week, week.AddDays(7) }.SelectMany(w => GameDatas.clientGameData.周赛开放时间设定.开放时间
            .Select(it => w.AddDays((int)it.开放日).AddHours(it.开放UTC小时)));
    }

    /// <summary>Today's and tomorrow's 流星拳赛 hours.</summary>
    public static IEnumerable<DateTime> 流星拳赛时段()
    {
        return new[] { 现在.Date, 现在.Date.AddDays(1) }.SelectMany(d => GameDatas.clientGameData.流星拳赛相关.开启UTC时段.Select(h => d.AddHours(h)));
    }

    /// <summary>Calls the action when the value it watches changes (checked every second).</summary>
    public static void 每当变化<T>(Server server, Func<T> 值, Action<T> action)
    {
        T last = 值();
        server.Every(1, () =>
        {
            T now = 值();
            if (!EqualityComparer<T>.Default.Equals(now, last))
            {
                last = now;
                action(now);
            }
        });
    }
}
