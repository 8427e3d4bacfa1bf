/*
 * Bridges the game's language setting to the I2 localization library. Reading Language converts
 * the library's current language into the GameLanguage enum. Setting it switches the library,
 * stores the choice in player prefs, refreshes localized time formats and raises OnChange.
 * Localize looks up a key, prefixing the category for non-default categories, and falls back to
 * the key itself.
 */
using Injection;
using Localization;
using System;
using DorbeRo.Traveling.Services;
using DorbeRo.Utils;

namespace DorbeRo.Managers
{
    [Serializable]
    public class TBLocalizationManager : ITBLocalizationManager
    {
        [Inject] private IPlayerPrefsManager _playerPrefsManager;
        [Inject] private LanguageService _languageService;

        [NonSerialized] private readonly OneListener _changeListener = new OneListener();

        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }

        public GameLanguage Language
        {
            get
            {
                var id = I2.Loc.LocalizationManager.CurrentLanguage;
                // Throws when the library's current language name has no matching GameLanguage
                // member, so enum names must match the library's language names exactly.
                if (!Enum.IsDefined(typeof(GameLanguage), id))
                {
                    throw new ArgumentException(string.Format("Language not found in GameLanguage enum: {0}", id));
                }
                return EnumConverter.ToEnum<GameLanguage>(id);
            }
            set
            {
                // The enum name doubles as the library's language name, and the language code is
                // looked up from that name.
                var code = I2.Loc.LocalizationManager.GetLanguageCode(value.ToString());
                I2.Loc.LocalizationManager.SetLanguageAndCode(value.ToString(), code);
                
                _playerPrefsManager.Language = value;
                RaiseOnChange();
            }
        }

        public void Reset()
        {
            Language = _languageService.GetDefaultGameLanguage();
        }

        public string Localize(string key, LocalesCategory category = LocalesCategory.Default)
        {
            // Non-default categories look up "Category/key". For example, a category named Menu
            // with key Play looks up "Menu/Play".
            var localized = I2.Loc.LocalizationManager.GetTranslation(category.Equals(LocalesCategory.Default)
                ? key
                : string.Format("{0}/{1}", category, key));
            // A missing or empty translation returns the key unchanged rather than an empty
            // string.
            return string.IsNullOrEmpty(localized) ? key : localized;
        }

        public void Deserialize(object savedInstance)
        {
            // Restoring goes through the Language setter, so it also writes player prefs and
            // raises OnChange.
            var i2LocalizationManager = savedInstance.CastTo<ITBLocalizationManager>();
            Language = i2LocalizationManager.Language;
        }

        private void RaiseOnChange()
        {
            // Time formats are re-localized before listeners run, so listeners already see the new
            // language's formats.
            TimeHelper.LocalizeFormats(k => Localize(k, LocalesCategory.Default));
            _changeListener.Invoke();
        }
    }
}
