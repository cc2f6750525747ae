using System;

/// <summary>
/// Time spans of the events, in seconds, and their countdown text.
/// </summary>
public static class TimeManager
{
    /// <summary>
    /// Seconds between the two times, whichever is earlier.
    /// </summary>
    public static float CaculateTime(DateTime from, DateTime to)
    {
        return (float)Math.Abs((to - from).TotalSeconds);
    }

    /// <summary>
    /// A span of a day or more shows only its days ("2d"); a shorter one shows hh:mm:ss.
    /// </summary>
    public static void ShowTimeOnlyDay(ref string text, long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        TimeSpan span = TimeSpan.FromSeconds(seconds);
        if (span.Days > 0)
        {
            text = span.Days + "d";
        }
        else
        {
            text = Helper.FormatTime(span.Hours, span.Minutes, span.Seconds);
        }
    }
}
