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

            Player.Program.Quit();

            Defines.SANDBOX = false;
            Application.logMessageReceived -= log;
            Assert.IsTrue(quit);
            CollectionAssert.IsEmpty(errors);
            Assert.IsNull(start.Context.Get<IApplication>());
            Object.Destroy(root);
            FrameLoop.Step();
        }

        [Test]
        public void TheInitializationFlowLoadsTheSavedModels()
        {
            var root = Player.Program.MakeStartScene();
            FrameLoop.Run(60);
            root.GetComponent<BaseStartBehaviour>().Context.Get<ISettings>().SetLanguage(GameLanguage.RU);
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

            Assert.AreEqual(GameLanguage.RU, start.Context.Get<ISettings>().Language);
            start.Context.Dispose();
            Object.Destroy(root);
            FrameLoop.Step();
        }
    }
}
