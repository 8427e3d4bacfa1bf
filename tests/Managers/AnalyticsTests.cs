using System.Collections.Generic;
using System.Linq;
using DorbeRo.Managers;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Managers
{
    public class AnalyticsTests
    {
        [TearDown]
        public void ForgetSaves() => GameStarts.ForgetSaves();

        [Test]
        public void EventsReachTheAnalyticsStandInsWithTheirParameters()
        {
            var logs = new List<string>();
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            // Added before the start, as the launch and loading-stage events are logged while the
            // game starts.
            Application.logMessageReceived += log;
            var start = GameStarts.StartIntoMain();
            try
            {
                // The initialization flow's analytics state starts them and reports its loading stage; the game then goes to the background.
                FrameLoop.SendToAll("OnApplicationFocus", false);
            }
            finally { Application.logMessageReceived -= log; }

            Assert.That(logs, Has.Some.StartsWith("[AppsFlyer] trackAppLaunch"));
            Assert.That(logs, Has.Some.StartsWith("[DevToDev] EndSession"));
            // Single: the loading stage for SimpleInitialization must be sent exactly once; none
            // or two fail the test.
            var stage = logs.Single(l => l.Contains("sendEvent(Loading Stage X") && l.Contains("LoadingStage=" + GameState.SimpleInitialization));
            StringAssert.Contains("GoldBalance=0", stage);
            GameStarts.Stop(start);
        }
    }
}
