/*
 * Describes one board cell's content: its type, color, an optional nested child element, a width
 * and height footprint, and counters for teleports, wall matches and count values. The constructor
 * copies its arguments. A positive secondColumn or secondRow overrides the width or height
 * argument.
 */
using System.ComponentModel;

namespace Match2.Data
{
    public class Element
    {
        public Element(ElementTypes type, ElementColors color = ElementColors.None, int generations = 1,
            Element childElement = null, int width = 1, int height = 1, int countValue = 0, int secondColumn = 0,
            int secondRow = 0)
        {
            Type = type;
            Color = color;
            Generations = generations;
            ChildElement = childElement;
            // For example, width 1 with secondColumn 3 gives Width 3, while secondColumn 0 keeps
            // the width argument.
            Width = secondColumn > 0 ? secondColumn : width;
            Height = secondRow > 0 ? secondRow : height;
            CountValue = countValue;
        }

        public ElementTypes Type { get; set; }
        public TeleportType TeleportType { get; set; }
        public int TeleportIndex { get; set; }
        public int WallMatchCount { get; set; }
        public int CountValue { get; set; }

        [DefaultValue(0)] public ElementColors Color { get; set; }

        /// <summary>
        /// Generations and the size properties have private setters, so after construction only the
        /// constructor arguments decide them.
        /// </summary>
        [DefaultValue(-1)] public int Generations { get; private set; }

        public Element ChildElement { get; set; }

        [DefaultValue(1)] public int Width { get; private set; }

        [DefaultValue(1)] public int Height { get; private set; }
    }
}
