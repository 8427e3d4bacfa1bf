/*
 * Converts between Unix timestamps and DateTime values counted from a UTC 1970 epoch, in seconds
 * or, for one overload, in milliseconds; converting back gives whole seconds.
 */
using System;

namespace DorbeRo.Utils.Time;

public static class DateOptions
{
    public static readonly TimeSpan Minute = TimeSpan.FromMinutes(1);

    public static DateTime ToDateTime(long unixTimeStamp) => Epoch.AddSeconds(unixTimeStamp);

    public static DateTime ToDateTime(this int unixTimeStamp) => Epoch.AddSeconds(unixTimeStamp);

    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static DateTime UnixTimeStampToDateTimeSeconds(this long unixTimeStamp)
    {
        return Epoch.AddSeconds(unixTimeStamp);
    }

    public static DateTime UnixTimeStampToDateTimeMilliseconds(this long unixTimeStamp)
    {
        return Epoch.AddMilliseconds(unixTimeStamp);
    }

    public static long ConvertToTimestamp(this DateTime value)
    {
        // DateTime subtraction ignores DateTimeKind, so a local time is treated as if it were UTC;
        // the cast truncates, e.g. 90.9 seconds past the epoch gives 90.
        return (long) (value - Epoch).TotalSeconds;
    }

    /// <summary>
    /// The cast is unchecked by default, so a count above Int32.MaxValue wraps to a negative value.
    /// </summary>
    public static int ConvertToIntTimestamp(this DateTime value) => (int) value.ConvertToTimestamp();
}
