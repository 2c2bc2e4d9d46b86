using System;

public static class TimeTools
{
    /// <summary>
    /// "hh:mm:ss", the hours not wrapped at a day.
    /// </summary>
    public static string GetHourStrByTs(TimeSpan ts)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
    }

    /// <summary>
    /// "mm:ss", the minutes not wrapped at an hour.
    /// </summary>
    public static string GetMinuteStrByTs(TimeSpan ts)
    {
        return string.Format("{0:D2}:{1:D2}", (int)ts.TotalMinutes, ts.Seconds);
    }

    /// <summary>
    /// True when both fall on the same calendar date, whatever the hour.
    /// </summary>
    public static bool IsSameDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }
}
