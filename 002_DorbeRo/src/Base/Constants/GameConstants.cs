/*
 * Shared read-only values: the Unix epoch, a label, a prefix and two whitespace regex patterns.
 */
using System;

namespace Base.Constants
{
    public static class GameConstants
    {
        public static readonly DateTime BeginTime = new DateTime(1970, 1, 1);
        public static readonly string LengthOverflow = "99+";
        public static readonly string FacebookAvatarPrefix = "fb_";
        /// <summary>
        /// Matches a run of two or more identical spaces or line breaks, such as three spaces or
        /// two newlines in a row.
        /// </summary>
        public static readonly string LineBreakRegex = "( |\\r?\\n)\\1+";
        public static readonly string SingleLineBreakRegex = "( |\\r?\\n)";
    }
}
