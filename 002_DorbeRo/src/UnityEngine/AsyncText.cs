/*
 * Wraps a string and decides once, at construction, whether it needs a TTF font. IsTtf is true
 * when the text matches one of the three character patterns and the localization manager reports
 * that script's fonts as not loaded. Fonts loaded later don't change IsTtf.
 */
using System.Text.RegularExpressions;
using Base.Managers;

namespace UnityEngine
{
    public sealed class AsyncText
    {

        public string Text { get; private set; }
        public bool IsTtf { get; private set; }

        private ILocalizationManager _localizationManager;

        private readonly Regex _arabic = new Regex("[\u0600-\u06FF\uFB50-\uFDFF\uFE70-\uFEFF]");
        private readonly Regex _cjk = new Regex("[\u4e00-\u9fff\u3041-\u30ff]");
        private readonly Regex _korean = new Regex("[\u1100-\u11FF\uAC00-\uD7A3]");

        public AsyncText(string text, ILocalizationManager localizationManager)
        {
            _localizationManager = localizationManager;

            Text = text;
            // This is the only place IsTtf is computed. For example, text matching _cjk while
            // HasLoadedCJKFonts() is false gives true, and text with no pattern match gives false.
            IsTtf = ShouldUseTtfFont(text);
        }

        public void Dispose()
        {
            _localizationManager = null;
        }

        private bool ShouldUseTtfFont(string s)
        {
            return (IsContainsArabic(s) && !_localizationManager.HasLoadedArabicFonts()) ||
                   (IsContainsCjk(s) && !_localizationManager.HasLoadedCJKFonts()) ||
                   (IsContainsKorean(s) && !_localizationManager.HasLoadedKoreanFonts());
        }

        private bool IsContainsArabic(string s)
        {
            return _arabic.IsMatch(s);
        }

        private bool IsContainsCjk(string s)
        {
            return _cjk.IsMatch(s);
        }

        private bool IsContainsKorean(string s)
        {
            return _korean.IsMatch(s);
        }
    }
}
