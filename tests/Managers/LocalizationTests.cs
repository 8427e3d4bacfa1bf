using Context;
using DorbeRo.Managers;
using DorbeRo.Traveling.Services;
using MVC.Unity;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Managers
{
    public class LocalizationTests
    {
        [Test]
        public void ChangingTheLanguageChangesTheTextsAndIsKept()
        {
            var root = new GameObject("Start");
            var start = root.AddComponent<UnityStartBehaviour>();
            FrameLoop.Run(10);
            // As the game's service and manager extensions install them.
            start.Context.Install(new LanguageService(), new Link<TBLocalizationManager, ITBLocalizationManager>(),
                new Link<PlayerPrefsManager, IPlayerPrefsManager>());
            var localization = start.Context.Get<ITBLocalizationManager>();

            localization.Language = GameLanguage.EN_US;
            Assert.AreEqual("Continue", localization.Localize("Continue"));
            localization.Language = GameLanguage.RU;
            Assert.AreEqual("Продолжить", localization.Localize("Continue"));
            Assert.AreEqual(GameLanguage.RU, localization.Language);
            Assert.AreEqual(GameLanguage.RU, start.Context.Get<IPlayerPrefsManager>().Language);

            Object.Destroy(root);
            start.Context.Dispose();
        }
    }
}
