using System;

namespace DorbeRo.Utils.Time
{
    /// <summary>
    /// Writes a time left as the game's timers show it; callers use it both as a call and as an
    /// extension of TimeSpan.
    /// </summary>
    public static class TimeFormatter
    {
        public static TimeSpan SubtractSecond(this TimeSpan time)
        {
            return time.Subtract(TimeSpan.FromSeconds(1));
        }

        public static string ToTimeString(this TimeSpan time)
        {
            return TimeHelper.FormatTimer(time.TotalSeconds);
        }
    }
}
