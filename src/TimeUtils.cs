/*
 * Time texts for count-downs, and unix time.
 */
using System;

public static class TimeUtils
{
    /// <summary>
    /// Time left until the given moment, in days and hours.
    /// </summary>
    public static string SplitTimeHour(DateTime time)
    {
        TimeSpan left = TimeLeft(time);
        return left.Days + LanguageTool.GetTextByKey("天") + left.Hours + LanguageTool.GetTextByKey("小时");
    }

    /// <summary>
    /// Time left until the given moment, in days, hours and minutes.
    /// </summary>
    public static string SplitTimeMinutes(DateTime time)
    {
        TimeSpan left = TimeLeft(time);
        return left.Days + LanguageTool.GetTextByKey("天") + left.Hours + LanguageTool.GetTextByKey("小时") + left.Minutes + LanguageTool.GetTextByKey("分");
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static int ConvertDateTimeInt(DateTime time)
    {
        return (int)(time.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
    }

    // A time of unspecified kind is taken as UTC, as the server sends it; a past time gives zero.
    private static TimeSpan TimeLeft(DateTime time)
    {
        TimeSpan left = time.ToLocalTime() - DateTime.Now;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }
}
