// Stand-in for UnityEngine.TextGenerator, TextGenerationSettings and the text wrap and style enums (Unity engine): measures text with a fixed-advance metric (half the font size a character) instead of font glyphs.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    public sealed class TextGenerator
    {
        public int characterCountVisible { get; private set; }
        public int lineCount { get; private set; }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            float size = settings.fontSize * (settings.scaleFactor > 0 ? settings.scaleFactor : 1f);
            float w = 0;
            foreach (var line in TextLayout.Visible(str, settings.richText).Split('\n')) w = Mathf.Max(w, TextLayout.Width(line, size));
            return w;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            float size = settings.fontSize * (settings.scaleFactor > 0 ? settings.scaleFactor : 1f);
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0;
            var lines = TextLayout.Lines(TextLayout.Visible(str, settings.richText), size * TextLayout.Advance, settings.generationExtents.x, wrap);
            return lines.Count * size * TextLayout.LineHeight * (settings.lineSpacing > 0 ? settings.lineSpacing : 1f);
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            float size = settings.fontSize * (settings.scaleFactor > 0 ? settings.scaleFactor : 1f);
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0;
            var visible = TextLayout.Visible(str, settings.richText);
            characterCountVisible = visible.Replace("\n", "").Length;
            lineCount = TextLayout.Lines(visible, size * TextLayout.Advance, settings.generationExtents.x, wrap).Count;
            return true;
        }

        public void Invalidate() { }
    }

    /// <summary>The stand-in's text metric: every character advances half the font size, a line is 1.2 sizes high.</summary>
    internal static class TextLayout
    {
        public const float Advance = 0.5f;
        public const float LineHeight = 1.2f;
        private static readonly Regex Tag = new Regex("<[^<>]*>");

        public static string Visible(string text, bool richText) =>
            text == null ? "" : richText ? Tag.Replace(text, "") : text;

        public static float Width(string line, float size) => (line ?? "").Length * size * Advance;

        /// <summary>Breaks visible text into lines at newlines and, when wrapping, between words that overflow maxWidth (each character advancing by advance).</summary>
        public static List<string> Lines(string visible, float advance, float maxWidth, bool wrap)
        {
            var lines = new List<string>();
            foreach (var para in (visible ?? "").Split('\n'))
            {
                if (!wrap || maxWidth <= 0 || para.Length * advance <= maxWidth) { lines.Add(para); continue; }
                var sb = new StringBuilder();
                foreach (var word in para.Split(' '))
                {
                    string candidate = sb.Length == 0 ? word : sb + " " + word;
                    if (sb.Length > 0 && candidate.Length * advance > maxWidth) { lines.Add(sb.ToString()); sb.Clear().Append(word); }
                    else { sb.Clear().Append(candidate); }
                }
                lines.Add(sb.ToString());
            }
            return lines;
        }
    }
}
