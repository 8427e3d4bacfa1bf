/*
 * Data for one language row: enum value, display name, icon, current-selection flag.
 */
using DorbeRo.Managers;
using AsyncSprite = UnityEngine.AsyncSprite;

namespace DorbeRo.UI.Windows
{
    public class LanguageEntity
    {
        public GameLanguage Language;
        public string Name;
        public AsyncSprite Icon;
        public bool IsOn;
    }
}
