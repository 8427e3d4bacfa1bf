/*
 * Supported game languages, with English = 0 as the default value.
 */
namespace Localization
{
    public enum GameLanguage
    {
        English = 0,
        Russian,
        Spanish,
        German,
        French,
        Italian
    }
}
