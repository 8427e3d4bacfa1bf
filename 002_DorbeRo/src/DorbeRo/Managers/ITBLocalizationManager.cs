/*
 * Localizes a key in a category, Default unless given, with a settable language and change event.
 */
using System;

namespace DorbeRo.Managers
{
    public interface ITBLocalizationManager
    {
        event Action OnChange;
        GameLanguage Language { get; set; }

        void Reset();
        string Localize(string key, LocalesCategory category = LocalesCategory.Default);
    }
}
