/*
 * Formats item counts, durations and currency amounts as display strings, using a thin space as
 * the separator. Counts for the infinity items are read as seconds and shown as whole hours. All
 * other item counts are shown as plain numbers.
 */
using System;
using System.Text;
using DefaultNamespace;
using DorbeRo.Enums;

namespace DorbeRo.Traveling.Utils
{
    public static class Helper
    {
        /// <summary>
        /// Separator inserted after the dollar sign and between digit groups of game money.
        /// </summary>
        public static readonly char thinSpace = Convert.ToChar(8201);

        public static string ItemCountToString(GeneralItemId item, int count)
        {
            if (item != GeneralItemId.InfinityLives
                && item != GeneralItemId.InfinityBombBooster
                && item != GeneralItemId.InfinityLineBooster
                && item != GeneralItemId.InfinityColorBombBooster)
            {
                // A zero or negative count shows as "x1" instead of a number.
                return count > 0 ? count.ToString() : "x1";
            }

            // For infinity items, count holds a duration in seconds.
            return SecondToHours(count);
        }

        public static string SecondToHours(int second)
        {
            TimeSpan result = new TimeSpan(0, 0, 0, second);
            StringBuilder text = new StringBuilder();

            int hours = result.Hours;
            if (result.Days > 0)
            {
                // TimeSpan.Hours only covers 0–23, so whole days are folded back in; 90000 seconds
                // is 1 day 1 hour, which gives "25h". Minutes are dropped, so 5400 seconds gives
                // "1h".
                hours += 24 * result.Days;
            }

            text.Append(hours + "h");

            return text.ToString();
        }

        public static string RealMoneyToString(float val)
        {
            if (val <= 0)
            {
                return "$" + thinSpace + "0";
            }

            // Group and decimal separators come from the current culture, and "#" drops trailing
            // zero decimals, so 1234.5 becomes "1,234.5" under invariant culture.
            return "$" + thinSpace + string.Format("{0:###,###,###.##}", val);
        }

        static string FormatWithThinSpace(float val)
        {
            if (val.IsEqual(0))
            {
                // Zero gets its own branch because a "#"-only pattern renders zero as an empty
                // string.
                return "0";
            }

            // Spaces in the pattern are literal group separators and the value is rounded to a
            // whole number; 1234567 gives "1 234 567". Trim removes padding before the remaining
            // spaces become thin spaces.
            string s = string.Format("{0:### ### ###} ", val);
            s = s.Trim();
            return s.Replace(" ", thinSpace.ToString());
        }

        public static string GameMoneyToString(float val)
        {
            return FormatWithThinSpace(val);
        }
    }
}
