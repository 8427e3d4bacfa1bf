/*
 * Holds six read-only colours, each parsed once from a hex RGBA string inside the static
 * constructor. Code that needs one of these colours reads the field directly instead of parsing
 * the string again.
 */
using UnityEngine;

namespace Match2
{
    public static class ColorConstants
    {
        public static readonly Color BlueDestroyColor;
        public static readonly Color GreenDestroyColor;
        public static readonly Color OrangeDestroyColor;
        public static readonly Color PurpleDestroyColor;
        public static readonly Color RedDestroyColor;
        public static readonly Color YellowDestroyColor;

        /// <summary>
        /// The static constructor runs once, before the first read of any field. Only here may the
        /// readonly fields be filled through out parameters.
        /// </summary>
        static ColorConstants()
        {
            ColorUtility.TryParseHtmlString("#1F7BD2FF", out BlueDestroyColor);
            ColorUtility.TryParseHtmlString("#3AAD0AFF", out GreenDestroyColor);
            ColorUtility.TryParseHtmlString("#FD7F04FF", out OrangeDestroyColor);
            ColorUtility.TryParseHtmlString("#C212CAFF", out PurpleDestroyColor);
            ColorUtility.TryParseHtmlString("#E90E0DFF", out RedDestroyColor);
            ColorUtility.TryParseHtmlString("#F9E900FF", out YellowDestroyColor);
        }
    }
}
