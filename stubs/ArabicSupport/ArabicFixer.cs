// Stand-in for ArabicSupport (Arabic text fixer for Unity): gives each Arabic letter its joined (isolated/final/initial/medial) form, makes lam-alef ligatures and lays the line out right to left for a left-to-right text renderer.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Letters U+0621..U+064A with the number of presentation forms each has in U+FE80.., in order (0 = not a shaped letter).
        private static readonly Dictionary<char, (int start, int forms)> _forms = BuildForms();

        private static Dictionary<char, (int, int)> BuildForms()
        {
            int[] counts =
            {
                1, 2, 2, 2, 2, 4, 2, 4, 2, 4, 4, 4, 4, 4, 2, 2, 2, 2, 4, 4, 4, 4, 4, 4, 4, 4, // 0621..063A
                0, 0, 0, 0, 0, 0,                                                             // 063B..0640
                4, 4, 4, 4, 4, 4, 4, 2, 2                                                     // 0641..0649
            };
            var map = new Dictionary<char, (int, int)>();
            int code = 0xFE80;
            for (int i = 0; i < counts.Length; i++)
            {
                var c = (char)(0x0621 + i);
                if (counts[i] == 0) continue;
                map[c] = (code, counts[i]);
                code += counts[i];
            }
            map['\u064A'] = (code, 4);
            return map;
        }

        public static string Fix(string str) => Fix(str, false, true);

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str)) return str;
            var lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = FixLine(lines[i], showTashkeel, useHinduNumbers);
            return string.Join("\n", lines);
        }

        private static bool IsTashkeel(char c) => c >= '\u064B' && c <= '\u0652';
        private static bool IsLetter(char c) => _forms.ContainsKey(c) || c == '\u0640';
        private static bool JoinsNext(char c) => c == '\u0640' || (_forms.TryGetValue(c, out var f) && f.forms == 4);

        private static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
        {
            var chars = new List<char>();
            foreach (var c in line)
            {
                if (IsTashkeel(c) && !showTashkeel) continue;
                chars.Add(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
            }

            var shaped = new List<char>();
            for (int i = 0; i < chars.Count; i++)
            {
                char c = chars[i];
                if (!_forms.TryGetValue(c, out var f)) { shaped.Add(c); continue; }
                char prev = Neighbour(chars, i, -1), next = Neighbour(chars, i, +1);
                bool joinPrev = prev != '\0' && JoinsNext(prev);
                if (c == '\u0644' && next != '\0' && LamAlef(next) != 0)
                {
                    // Lam followed by an alef becomes one ligature, final when the letter before joins.
                    shaped.Add((char)(LamAlef(next) + (joinPrev ? 1 : 0)));
                    i = IndexOfNeighbour(chars, i, +1);
                    continue;
                }
                bool joinNext = f.forms == 4 && next != '\0' && IsLetter(next);
                int form = f.forms == 1 ? 0 : joinPrev && joinNext ? 3 : joinPrev ? 1 : joinNext ? 2 : 0;
                shaped.Add((char)(f.start + form));
            }

            // Right to left: reverse the line, then put runs of left-to-right text (latin letters, digits) back in reading order.
            shaped.Reverse();
            var sb = new StringBuilder();
            for (int i = 0; i < shaped.Count;)
            {
                if (!IsLtr(shaped[i])) { sb.Append(shaped[i++]); continue; }
                int j = i;
                while (j < shaped.Count && (IsLtr(shaped[j]) || shaped[j] == ' ' && j + 1 < shaped.Count && IsLtr(shaped[j + 1]))) j++;
                for (int k = j - 1; k >= i; k--) sb.Append(shaped[k]);
                i = j;
            }
            return sb.ToString();
        }

        private static bool IsLtr(char c) => c < 0x0590 && (char.IsLetterOrDigit(c) || c == '.' || c == '%');

        private static int LamAlef(char c)
        {
            switch (c)
            {
                case '\u0622': return 0xFEF5;
                case '\u0623': return 0xFEF7;
                case '\u0625': return 0xFEF9;
                case '\u0627': return 0xFEFB;
                default: return 0;
            }
        }

        private static int IndexOfNeighbour(List<char> chars, int i, int step)
        {
            for (int j = i + step; j >= 0 && j < chars.Count; j += step)
                if (!IsTashkeel(chars[j])) return j;
            return -1;
        }

        private static char Neighbour(List<char> chars, int i, int step)
        {
            int j = IndexOfNeighbour(chars, i, step);
            return j < 0 ? '\0' : chars[j];
        }
    }
}
