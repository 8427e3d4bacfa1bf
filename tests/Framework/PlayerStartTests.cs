using System.Collections.Generic;
using System.Linq;
using Base.Constants;
using Base.UI;
using DorbeRo.Managers;
using MVC.Applications;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Framework
{
    public class PlayerStartTests
    {
        [TearDown]
        public void ForgetSaves() => GameStarts.ForgetSaves();

        [Test]
        public void ThePlayersStartSceneInitializesTheGameContext()
        {
            var start = GameStarts.StartAsNewUser();
            // A quick initialization ends within the start's Awake, before a listener can be added.
            var fired = start.Initialized;
            start.INITIALIZED += () => fired = true;

            FrameLoop.Run(60);

            Assert.IsTrue(fired);
            Assert.IsTrue(start.Context.Initialized);
            GameStarts.Stop(start);
        }

        [Test]
        public void ThePlayersQuitFiresQuitAndDisposesTheContext()
        {
            // A new user's game, its privacy dialog accepted, in the main state when the player quits.
            var start = GameStarts.StartIntoMain();
            var quit = false;
            start.Context.Get<IApplication>().QUIT += () => quit = true;
            // Kept before the quit, which disposes the context; the last assert checks each link's
            // instance went null.
            var links = start.Context.Links;
            var errors = new List<string>();
            // Only errors and exceptions count as failures; plain logs and warnings during the
            // quit pass.
            Application.LogCallback log = (message, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(message); };
            Application.logMessageReceived += log;
            // The start behaviour logs a quit's errors only in SANDBOX builds.
            Defines.SANDBOX = true;
            // SANDBOX and the log listener are set back in finally, so a throwing quit cannot
            // leave them on for later tests.
            try
            {
                Player.Program.Quit();
            }
            finally
            {
                Defines.SANDBOX = false;
                Application.logMessageReceived -= log;
            }
            Assert.IsTrue(quit);
            CollectionAssert.IsEmpty(errors);
            Assert.IsTrue(links.All(link => link.Instance == null));
            // Quit already: the game's objects go, as at the process's end.
            GameStarts.Stop(null);
        }

        [Test]
        public void TheSettingsSavedOnQuitAreLoadedByTheInitializationFlowAndReachTheSoundManager()
        {
            var start = GameStarts.StartIntoMain();
            var settings = start.Context.Get<ISettings>();
            settings.SetLanguage(GameLanguage.RU);
            settings.SetMusic(false);
            settings.SetSound(false);
            // Stopping quits the game, which saves the settings just set; the next start reads
            // them back from those saves.
            GameStarts.Stop(start);

            start = GameStarts.StartWithSaves();
            try
            {
                var flow = start.Context.Get<IInitializationStateFlowManager>();
                // By the main state the initialization flow has loaded the saved settings.
                Assert.IsTrue(GameStarts.RunUntil(() => flow.State >= InitializationFlowStates.ChangeStateToMain));
                Assert.AreEqual(GameLanguage.RU, start.Context.Get<ISettings>().Language);
                Assert.IsFalse(start.Context.Get<ISettings>().Music);
                // The sound manager must take the loaded settings too, not only the settings
                // store.
                Assert.IsFalse(start.Context.Get<ISoundManager>().IsMusicEnabled);
                Assert.IsFalse(start.Context.Get<ISoundManager>().IsSoundEnabled);
            }
            finally { GameStarts.Stop(start); }
        }
    }
}
