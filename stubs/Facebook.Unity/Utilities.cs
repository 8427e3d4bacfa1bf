// Stand-in for the Facebook SDK's Utilities: the time helper the game calls.
using System;

namespace Facebook.Unity
{
    public static class Utilities
    {
        /// <summary>Seconds from the Unix epoch to the given time.</summary>
        public static long TotalSeconds(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
