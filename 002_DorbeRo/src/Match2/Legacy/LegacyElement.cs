/*
 * Json.NET shapes for reading an older level-file format, nested inside LegacyElement.
 * JsonProperty attributes map short keys such as "t", "s", "c", "p" and "oc" onto fields. Fields
 * without attributes bind by their own names. Types and colors stay as strings or TypeColorsLegacy
 * values, unlike the Data classes, which use ElementTypes and ElementColors. Several nested
 * classes share names with Data classes but have different fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Match2.Data;

namespace Match2.Legacy
{
    public class LegacyElement
    {
        public class BaseName
        {
            [JsonProperty("t")]
            public string type;

            [JsonProperty("s")]
            public string sub;
        }

        /// <summary>
        /// Through inheritance, a TypeName reads "t", "s" and "c", and GoalLevel adds a count
        /// field.
        /// </summary>
        public class TypeName : BaseName
        {
            [JsonProperty("c")]
            public string color;
        }

        public class GoalLevel : TypeName
        {
            public int count;
        }

        /// <summary>
        /// Reads its color from "c" as a string, while the nested OptionColor reads the same key as
        /// a TypeColorsLegacy value.
        /// </summary>
        public class OptionColorOld
        {
            [JsonProperty("c")]
            public string color;

            public int percent;
        }

        public class ColorConfigOld
        {
            public List<OptionColorOld> optionColor;
            public int numConfig;
        }

        public class GroupColor
        {
            /// <summary>
            /// Matrix here is the Data coordinate class, since LegacyElement nests no Matrix of its
            /// own.
            /// </summary>
            public List<TypeColorsLegacy> type;
            public List<Matrix> cm;
        }

        /// <summary>
        /// The PercentColor and ColorConfig named here resolve to the nested legacy classes, not
        /// the Data ones, because nested types are found first. typeCondition uses the Data
        /// ColorConditions enum.
        /// </summary>
        public class ColorCondition
        {
            [JsonProperty("tc")]
            public ColorConditions typeCondition;

            [JsonProperty("oc")]
            public List<PercentColor> optionColor;

            [JsonProperty("vw")]
            public int[] valueWeight;

            [JsonProperty("con")]
            public List<ColorConfig> colorConfig;
        }


        public class PercentColor
        {
            [JsonProperty("c")]
            public TypeColorsLegacy color;

            [JsonProperty("p")]
            public int percent;
        }

        public class OptionColor
        {
            [JsonProperty("c")]
            public TypeColorsLegacy color;

            public int percent;
        }

        public class DropMultiCell
        {
            public int index;
            public Matrix matrix;

            public DropMultiCell(int ind, int x, int y)
            {
                index = ind;
                matrix = new Matrix(x, y);
            }
        }

        public class ColorConfig
        {
            [JsonProperty("oc")]
            public List<OptionColor> optionColor;

            [JsonProperty("num")]
            public int numConfig;

            [JsonProperty("en")]
            public bool isEnable;
        }

        public class DynamicOptions
        {
            public int column;
            /// <summary>
            /// Each element is a BaseName with only type and sub strings, without a color.
            /// </summary>
            public List<BaseName> elements;
        }

        public class PowerUpPercent
        {
            [JsonProperty("t")]
            public string type;
            public int percent;
        }

        public class SettingsElements
        {
            /// <summary>
            /// Under "t", this holds a whole TypeName object with type, sub and color, not a plain
            /// string.
            /// </summary>
            [JsonProperty("t")]
            public TypeName type;
            public int frequency;
            public int maxCount;
            public int totalCount;
        }


        /// <summary>
        /// rnd is fixed at -1 and the rest count up from 0: blue is 0, green 1, orange 2, purple 3,
        /// red 4 and yellow 5.
        /// </summary>
        public enum TypeColorsLegacy
        {
            rnd = -1,
            blue,
            green,
            orange,
            purple,
            red,
            yellow
        }
    }
}
