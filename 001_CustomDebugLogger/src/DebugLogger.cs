using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace CustomDebugLogger
{
    /// <summary>
    /// Each member must have a matching case in LogColorToHex.ToHexColor. If one is missing, a log
    /// call that uses it throws instead of printing.
    /// </summary>
    public enum LogColor
    {
        Black,
        Navy,
        DarkBlue,
        MediumBlue,
        Blue,
        DarkGreen,
        Green,
        Teal,
        DarkCyan,
        DeepSkyBlue,
        DarkTurquoise,
        MediumSpringGreen,
        Lime,
        SpringGreen,
        Aqua,
        Cyan,
        MidnightBlue,
        DodgerBlue,
        LightSeaGreen,
        ForestGreen,
        SeaGreen,
        DarkSlateGrey,
        LimeGreen,
        MediumSeaGreen,
        Turquoise,
        RoyalBlue,
        SteelBlue,
        DarkSlateBlue,
        MediumTurquoise,
        Indigo,
        DarkOliveGreen,
        CadetBlue,
        CornflowerBlue,
        RebeccaPurple,
        MediumAquaMarine,
        DimGrey,
        SlateBlue,
        OliveDrab,
        SlateGrey,
        LightSlateGrey,
        MediumSlateBlue,
        LawnGreen,
        Chartreuse,
        Aquamarine,
        Maroon,
        Purple,
        Olive,
        Grey,
        SkyBlue,
        LightSkyBlue,
        BlueViolet,
        DarkRed,
        DarkMagenta,
        SaddleBrown,
        DarkSeaGreen,
        LightGreen,
        MediumPurple,
        DarkViolet,
        PaleGreen,
        DarkOrchid,
        YellowGreen,
        Sienna,
        Brown,
        DarkGrey,
        LightBlue,
        GreenYellow,
        PaleTurquoise,
        LightSteelBlue,
        PowderBlue,
        FireBrick,
        DarkGoldenRod,
        MediumOrchid,
        RosyBrown,
        DarkKhaki,
        Silver,
        MediumVioletRed,
        IndianRed,
        Peru,
        Chocolate,
        Tan,
        LightGrey,
        Thistle,
        Orchid,
        GoldenRod,
        PaleVioletRed,
        Crimson,
        Gainsboro,
        Plum,
        BurlyWood,
        LightCyan,
        Lavender,
        DarkSalmon,
        Violet,
        PaleGoldenRod,
        LightCoral,
        Khaki,
        AliceBlue,
        HoneyDew,
        Azure,
        SandyBrown,
        Wheat,
        Beige,
        WhiteSmoke,
        MintCream,
        GhostWhite,
        Salmon,
        AntiqueWhite,
        Linen,
        LightGoldenRodYellow,
        OldLace,
        Red,
        Magenta,
        DeepPink,
        OrangeRed,
        Tomato,
        HotPink,
        Coral,
        DarkOrange,
        LightSalmon,
        Orange,
        LightPink,
        Pink,
        Gold,
        PeachPuff,
        NavajoWhite,
        Moccasin,
        Bisque,
        MistyRose,
        BlanchedAlmond,
        PapayaWhip,
        LavenderBlush,
        SeaShell,
        Cornsilk,
        LemonChiffon,
        FloralWhite,
        Snow,
        Yellow,
        LightYellow,
        Ivory,
        White,
        none,
        Default,
        orange,
        red,
        PURPLE,
        YELLOW,
        None,
        magenta,
        emerald
    }

    /// <summary>
    /// The enabled tags are saved by JsonUtility as a list of these enum values, which it writes as
    /// integers. Reordering or inserting members therefore changes which tags a saved setting turns
    /// on.
    /// </summary>
    public enum LogTags
    {
        Default,
        Initialization,
        Basic,
        Analytics,
        PushNotifications,
        Localization,
        InApp,
        Server,
        AssetBundles,
        SpriteAtlas,
        HiddenObject,
        Colliders,
        Camera,
        Acts,
        AF,
        InAppBilling,
        NOTIFICATIONS_MANAGER,
        NoLog,
        UI,
        CHEET
    }

    public enum LogTypes
    {
        Debug,
        Warning,
        Error,
    }

    /// <summary>
    /// The logger prints nothing until IsLoggerEnabled is set, because both flags default to false.
    /// </summary>
    public static class DebugLogger
    {
        [System.Serializable]
        public class TagsList
        {
            public List<LogTags> tags = new List<LogTags>();
        }

        #region Variables

        private const string LoggerTagsConfigName = "LoggerTags";
        private static readonly List<ILoggerOutput> _outputs = new List<ILoggerOutput> {new ConsoleLoggerOutput()};
        /// <summary>
        /// This list holds the tags that are switched on. It is saved to PlayerPrefs under
        /// LoggerTagsConfigName.
        /// </summary>
        private static readonly TagsList tagList = new TagsList();
        private static readonly LogColorToHex logColorConverter = new LogColorToHex();
        public static bool IsLoggerEnabled;
        public static bool IsColorEnabled;

        #endregion

        #region Static constructor

        static DebugLogger()
        {
            LoadSettings();
            // An empty list after loading enables every tag. This also covers a saved config that
            // removed all tags, so on the next session an all-off choice comes back as all-on.
            if (tagList.tags.Count == 0)
                tagList.tags.AddRange(new List<LogTags>
                {
                    LogTags.Default,
                    LogTags.Initialization,
                    LogTags.Basic,
                    LogTags.Analytics,
                    LogTags.PushNotifications,
                    LogTags.Localization,
                    LogTags.InApp,
                    LogTags.Server,
                    LogTags.AssetBundles,
                    LogTags.SpriteAtlas,
                    LogTags.HiddenObject,
                    LogTags.Colliders,
                    LogTags.Camera,
                    LogTags.Acts
                });
        }

        /// <summary>
        /// Adding a tag that is already present stores nothing new, so RemoveTag's single delete
        /// disables it.
        /// </summary>
        public static void AddTag(LogTags tag)
        {
            if (!tagList.tags.Contains(tag))
                tagList.tags.Add(tag);
            SaveChanges();
        }

        public static void RemoveTag(LogTags tag)
        {
            // List.Remove deletes only the first match and does nothing if the tag is absent.
            // Either way the list is saved.
            tagList.tags.Remove(tag);
            SaveChanges();
        }

        public static bool IsTagAllowable(LogTags tag)
        {
            return tagList.tags.Contains(tag);
        }

        private static void LoadSettings()
        {
            //Load tags config
            string config = PlayerPrefs.GetString(LoggerTagsConfigName);
            // A missing key returns an empty string, so the defaults from the static constructor
            // apply. The list is cleared only when a saved config exists.
            if (!string.IsNullOrEmpty(config))
            {
                tagList.tags.Clear();
                var tmpList = JsonUtility.FromJson<TagsList>(config);
                // JsonUtility can return null or a null list for unusable text. In that case the
                // list stays empty after Clear, and the constructor then fills in all tags.
                if (tmpList?.tags != null)
                    tagList.tags.AddRange(tmpList.tags);
            }
        }

        private static void SaveChanges()
        {
            string json = JsonUtility.ToJson(tagList);
            PlayerPrefs.SetString(LoggerTagsConfigName, json);
        }

        #endregion

        #region Methods

        public static void D(object message, LogColor color = LogColor.Black, LogTags tag = LogTags.Default)
        {
            WriteLog(LogTypes.Debug, tag, message, color);
        }

        public static void W(object message, LogColor color = LogColor.Gold, LogTags tag = LogTags.Default)
        {
            WriteLog(LogTypes.Warning, tag, message, color);
        }

        public static void E(object message, LogColor color = LogColor.Crimson, LogTags tag = LogTags.Default)
        {
            WriteLog(LogTypes.Error, tag, message, color);
        }

        public static void Log(this object message, LogColor color = LogColor.Black, LogTags tag = LogTags.Default)
        {
            WriteLog(LogTypes.Debug, tag, message, color);
        }

        public static void LogWarning(this object message, LogColor color = LogColor.Gold,
            LogTags tag = LogTags.Default)
        {
            WriteLog(LogTypes.Warning, tag, message, color);
        }

        public static void LogError(this object message, LogColor color = LogColor.Crimson,
            LogTags tag = LogTags.Default)
        {
            WriteLog(LogTypes.Error, tag, message, color);
        }

        private static void WriteLog(LogTypes type, LogTags logTag, object msg, LogColor color)
        {
            // Filtering happens before any string work, so disabled logs skip ToString and
            // formatting altogether.
            if (!IsLoggerEnabled || !IsAvailablePlaces(logTag))
                return;

            // A null message is printed as the text "null" instead of failing inside ToString.
            string message = msg != null ? msg.ToString() : "null";

            if (IsColorEnabled)
                message = SetColor(message, color);

            // The tag is added after coloring, so the "[Tag]" prefix is never colored.
            message = SetTag(message, logTag);

            // Messages go to every registered output, in list order.
            foreach (var output in _outputs)
                output.LogMessage(type, message);
        }

        private static string SetColor(string message, LogColor color)
        {
            // Each line gets its own color tag so that every line of a multi-line message is
            // colored. Each wrapped line also ends with a newline. For example, "a\nb" becomes
            // "<color=#000000>a</color>\n<color=#000000>b</color>\n".
            if (message.Contains("\n"))
            {
                var split = message.Split('\n');

                message = string.Empty;

                message = split.Aggregate(message, (current, @string) =>
                    {
                        current += string.Format("<color={0}>{1}</color>\n", logColorConverter.ToHexColor(color),
                            @string);
                        return current;
                    }
                );
            }
            else
                message = string.Format("<color={0}>{1}</color>", logColorConverter.ToHexColor(color), message);

            return message;
        }

        private static string SetTag(string message, LogTags tag)
        {
            // For example, tag Server and message "hi" give "[Server] hi\n".
            return string.Format("[{0}] {1}\n", tag.ToString(), message);
        }

        private static bool IsAvailablePlaces(LogTags logTag)
        {
            return tagList.tags.Contains(logTag);
        }

        #endregion
    }
}
