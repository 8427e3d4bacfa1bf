// Stand-in for I2.Loc (I2 Localization): translations read from the text table Resources/I2Languages (CSV: "Key,English [en],Russian [ru],..." then one term a row), the current language, and the Localize components it refreshes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<string> _languages;
        private static List<string> _codes;
        private static Dictionary<string, string[]> _terms;
        private static string _currentLanguage;
        private static string _currentCode;

        internal static event Action OnLocalizeEvent;

        private static void EnsureLoaded()
        {
            if (_terms != null) return;
            _languages = new List<string>();
            _codes = new List<string>();
            _terms = new Dictionary<string, string[]>();
            var table = Resources.Load<TextAsset>("I2Languages");
            if (table == null) return;
            var rows = ParseCsv(table.text);
            if (rows.Count == 0) return;
            foreach (var column in rows[0].Skip(1))
            {
                var m = Regex.Match(column, @"^\s*(.*?)\s*(?:\[(.*)\])?\s*$");
                _languages.Add(m.Groups[1].Value);
                _codes.Add(m.Groups[2].Value);
            }
            foreach (var row in rows.Skip(1))
                if (row.Count > 0 && !string.IsNullOrEmpty(row[0]))
                    _terms[row[0]] = row.Skip(1).ToArray();
        }

        public static string CurrentLanguage
        {
            get
            {
                EnsureLoaded();
                // With no language chosen the first table column is used; I2 picks one from the
                // stored choice or the device language.
                return _currentLanguage ?? (_languages.Count > 0 ? _languages[0] : "English");
            }
            set
            {
                EnsureLoaded();
                var found = _languages.FirstOrDefault(l => string.Equals(l, value, StringComparison.OrdinalIgnoreCase));
                if (found != null) SetLanguageAndCode(found, GetLanguageCode(found));
            }
        }

        public static bool HasLanguage(string language)
        {
            EnsureLoaded();
            return _languages.Any(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
        }

        public static List<string> GetAllLanguages()
        {
            EnsureLoaded();
            return new List<string>(_languages);
        }

        public static string GetLanguageCode(string language)
        {
            EnsureLoaded();
            int i = _languages.FindIndex(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
            return i < 0 ? string.Empty : _codes[i];
        }

        public static void SetLanguageAndCode(string languageName, string languageCode)
        {
            if (_currentLanguage == languageName && _currentCode == languageCode) return;
            // Kept in memory only, so the choice is lost on restart; I2 can save the chosen
            // language between runs.
            _currentLanguage = languageName;
            _currentCode = languageCode;
            OnLocalizeEvent?.Invoke();
        }

        /// <summary>The term's text in the current language, or null when the table has no text for it.</summary>
        public static string GetTranslation(string term)
        {
            EnsureLoaded();
            if (string.IsNullOrEmpty(term) || !_terms.TryGetValue(term, out var texts)) return null;
            int i = _languages.FindIndex(l => l == CurrentLanguage);
            if (i < 0 || i >= texts.Length || string.IsNullOrEmpty(texts[i])) return null;
            return texts[i];
        }

        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else cell.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(cell.ToString()); cell.Clear();
                    rows.Add(row); row = new List<string>();
                }
                else cell.Append(c);
            }
            if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
            return rows;
        }
    }
}
