using System.Collections.Generic;
using System.Linq;
using Base.Constants;
using Base.UI;
using DorbeRo.Managers;
using DorbeRo.Traveling.Initialize;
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
            var root = Player.Program.MakeStartScene();
            var start = root.GetComponent<BaseStartBehaviour>();
            // A quick initialization ends within the start's Awake, before a listener can be added.
            var fired = start.Initialized;
            start.INITIALIZED += () => fired = true;

            FrameLoop.Run(60);

            Assert.IsTrue(fired);
            Assert.IsTrue(start.Context.Initialized);
            start.Context.Dispose();
            Object.Destroy(root);
            FrameLoop.Step();
        }

        [Test]
        public void ThePlayersQuitFiresQuitAndDisposesTheContext()
        {
            // Accepted, so the flow runs as far as it goes before the quit.
            PrivacyPolicyChecker.IsPrivacyPolicyAccepted = true;
            var root = Player.Program.MakeStartScene();
            var start = root.GetComponent<BaseStartBehaviour>();
            FrameLoop.Run(60);
            var quit = false;
            start.Context.Get<IApplication>().QUIT += () => quit = true;
            var links = start.Context.Links;
            var errors = new List<string>();
            Application.LogCallback log = (message, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(message); };
            Application.logMessageReceived += log;
            // The start behaviour logs a quit's errors only in SANDBOX builds.
            Defines.SANDBOX = true;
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
            Object.Destroy(root);
            FrameLoop.Step();
        }

        [Test]
        public void TheSettingsSavedOnQuitAreLoadedByTheInitializationFlowAndReachTheSoundManager()
        {
            var start = GameStarts.StartIntoMain();
            var settings = start.Context.Get<ISettings>();
            settings.SetLanguage(GameLanguage.RU);
            settings.SetMusic(false);
            settings.SetSound(false);
            GameStarts.Stop(start);

            start = GameStarts.StartWithSaves();
            try
            {
                var flow = start.Context.Get<IInitializationStateFlowManager>();
                Assert.IsTrue(GameStarts.RunUntil(() => flow.State >= InitializationFlowStates.ChangeStateToMain));
                Assert.AreEqual(GameLanguage.RU, start.Context.Get<ISettings>().Language);
                Assert.IsFalse(start.Context.Get<ISettings>().Music);
                Assert.IsFalse(start.Context.Get<ISoundManager>().IsMusicEnabled);
                Assert.IsFalse(start.Context.Get<ISoundManager>().IsSoundEnabled);
            }
            finally { GameStarts.Stop(start); }
        }
    }
}
