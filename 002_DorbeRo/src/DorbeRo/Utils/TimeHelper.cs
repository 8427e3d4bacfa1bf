using System;
using System.Collections.Generic;
using Base.Constants;

namespace DorbeRo.Utils
{
    /// <summary>
    /// The clock the game reads and the way it writes time spans, with localized unit letters.
    /// </summary>
    public static class TimeHelper
    {
        private static string _days = UIText.D;
        private static string _hours = UIText.H;
        private static string _minutes = UIText.M;
        private static string _seconds = UIText.S;

        public static DateTime UtcNow()
        {
            return DateTime.UtcNow;
        }

        public static DateTime Now()
        {
            return DateTime.Now;
        }

        public static void LocalizeFormats(Func<string, string> localize)
        {
            _days = localize(UIText.D);
            _hours = localize(UIText.H);
            _minutes = localize(UIText.M);
            _seconds = localize(UIText.S);
        }

        /// <summary>
        /// A timer: "1d 02h" from a day on, "hh:mm:ss" below; a negative time counts as zero.
        /// </summary>
        public static string FormatTimer(double seconds)
        {
            var span = TimeSpan.FromSeconds(Math.Max(0, Math.Floor(seconds)));
            return span.Days > 0
                ? string.Format("{0}{1} {2:00}{3}", span.Days, _days, span.Hours, _hours)
                : string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
        }

        /// <summary>
        /// The chosen units, largest first; a unit left out adds its time to the next one shown.
        /// </summary>
        public static string Format(long seconds, bool days, bool hours, bool minutes, bool secs)
        {
            var units = new[]
            {
                (days, 86400L, _days), (hours, 3600L, _hours), (minutes, 60L, _minutes), (secs, 1L, _seconds)
            };
            var parts = new List<string>();
            var rest = Math.Max(0, seconds);
            foreach (var (shown, size, letter) in units)
            {
                if (!shown) continue;
                parts.Add(rest / size + letter);
                rest %= size;
            }
            return string.Join(" ", parts);
        }
    }
}
