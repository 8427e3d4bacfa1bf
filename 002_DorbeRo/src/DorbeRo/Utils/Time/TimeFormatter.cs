using System;

namespace DorbeRo.Utils.Time
{
    public static class TimeFormatter
    {
        /// <summary>
        /// A timer's text: h:mm:ss from an hour on, mm:ss below it; a negative span shows as zero.
        /// </summary>
        public static string ToTimeString(this TimeSpan time)
        {
            if (time < TimeSpan.Zero)
                time = TimeSpan.Zero;

            return time.TotalHours >= 1
                ? $"{(int) time.TotalHours}:{time.Minutes:00}:{time.Seconds:00}"
                : $"{time.Minutes:00}:{time.Seconds:00}";
        }
    }
}
