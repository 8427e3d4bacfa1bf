/*
 * Locale service contract: set or read the language, translate keys by category, and expose a
 * locale-changed event.
 */
using System;
namespace Localization
{
    public interface ILocaleManager
    {
        event Action OnLocaleChangedEvent;

        void SetLanguage(GameLanguage language);
        GameLanguage GetCurrentLanguage();
        string Localize(string key, LocalesCategory category = LocalesCategory.Default);
    }
}
