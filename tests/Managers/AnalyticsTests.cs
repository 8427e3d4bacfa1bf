using System.Collections.Generic;
using System.Linq;
using DorbeRo.Managers;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Managers
{
    public class AnalyticsTests
    {
        [Test]
        public void EventsReachTheAnalyticsStandInsWithTheirParameters()
        {
            // The context the player's start builds, with every manager the game installs.
            var root = Player.Program.MakeStartScene();
            var start = root.GetComponent<Base.UI.BaseStartBehaviour>();
            FrameLoop.Run(60);
            var logs = new List<string>();
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            Application.logMessageReceived += log;

            // As the initialization flow's analytics state starts them.
            start.Context.Get<IDTDAnalyticManager>().Init();
            start.Context.Get<IBOAnalyticManager>().Init();
            start.Context.Get<IAFAnalyticManager>().Init();
            start.Context.Get<IAnalyticManager>().Init();
            FrameLoop.SendToAll("OnApplicationFocus", false);
            start.Context.Get<IAnalyticManager>().LoadingStage(GameState.SimpleInitialization.ToString());
            Application.logMessageReceived -= log;

            Assert.That(logs, Has.Some.StartsWith("[AppsFlyer] trackAppLaunch"));
            Assert.That(logs, Has.Some.StartsWith("[DevToDev] EndSession"));
            var stage = logs.Single(l => l.Contains("sendEvent(Loading Stage X"));
            StringAssert.Contains("LoadingStage=" + GameState.SimpleInitialization, stage);
            StringAssert.Contains("GoldBalance=0", stage);

            start.Context.Dispose();
            Object.Destroy(root);
            FrameLoop.Step();
        }
    }
}
