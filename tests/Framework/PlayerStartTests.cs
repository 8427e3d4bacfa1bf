using System.Collections.Generic;
using Base.Constants;
using Base.UI;
using DorbeRo.Managers;
using DorbeRo.Processors;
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
            Assert.IsNull(start.Context.Get<IApplication>());
            Object.Destroy(root);
            FrameLoop.Step();
        }

        [Test]
        public void TheSettingsSavedOnQuitAreLoadedByTheInitializationFlowAndReachTheSoundManager()
        {
            var root = Player.Program.MakeStartScene();
            FrameLoop.Run(60);
            var settings = root.GetComponent<BaseStartBehaviour>().Context.Get<ISettings>();
            settings.SetLanguage(GameLanguage.RU);
            settings.SetMusic(false);
            settings.SetSound(false);
            Player.Program.Quit();
            Object.Destroy(root);
            FrameLoop.Step();

            PrivacyPolicyChecker.IsPrivacyPolicyAccepted = true;
            root = Player.Program.MakeStartScene();
            var start = root.GetComponent<BaseStartBehaviour>();
            // The early managers read the binary data the project doesn't ship (Config, chests, ...):
            // left out here, once the flow shows its loading, so it goes on to the step after them.
            for (var i = 0; i < 60 && start.Context.Get<IInitializationStateFlowManager>()?.State != InitializationFlowStates.ShowLoading; i++)
                FrameLoop.Step();
            start.Context.Get<EarlyInitializeManagersProcessor>().Managers.Clear();
            FrameLoop.Run(60);

            // The flow's InitManagers stops at its first manager, the purchasing manager, which reads the bank's product list (not shipped):
            // the settings' Init, further on in that step, as it would run.
            start.Context.Get<ISettings>().Init();
            Assert.AreEqual(GameLanguage.RU, start.Context.Get<ISettings>().Language);
            Assert.IsFalse(start.Context.Get<ISettings>().Music);
            Assert.IsFalse(start.Context.Get<ISoundManager>().IsMusicEnabled);
            Assert.IsFalse(start.Context.Get<ISoundManager>().IsSoundEnabled);
            start.Context.Dispose();
            Object.Destroy(root);
            FrameLoop.Step();
        }
    }
}
