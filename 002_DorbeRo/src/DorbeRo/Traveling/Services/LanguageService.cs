/*
 * Maps the device's system language to a GameLanguage. Russian, Italian, French, German and
 * Spanish get their own value, and every other system language, including unknown ones, falls back
 * to EN_US.
 */
using UnityEngine;

using DorbeRo.Managers;
namespace DorbeRo.Traveling.Services
{
    public class LanguageService
    {
        public LanguageService() { }

        public GameLanguage GetDefaultGameLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    return GameLanguage.RU;
                case SystemLanguage.Italian:
                    return GameLanguage.IT;

                case SystemLanguage.French:
                    return GameLanguage.FR;

                case SystemLanguage.German:
                    return GameLanguage.DE;

                case SystemLanguage.Spanish:
                    return GameLanguage.ES;

                default:
                    return GameLanguage.EN_US;
            }
        }
    }
}
