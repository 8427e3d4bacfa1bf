using Base.UI;
using DorbeRo.Managers;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Framework
{
    public class FirstStartTests
    {
        private BaseStartBehaviour _start;

        /// <summary>What the quit saved (the models, the privacy consent) stays out of the next test.</summary>
        [TearDown]
        public void Stop()
        {
            GameStarts.Stop(_start);
            GameStarts.ForgetSaves();
        }

        [Test]
        public void AFirstStartShowsThePrivacyDialogAndItsAcceptLetsTheFlowGoOn()
        {
            _start = GameStarts.StartAsNewUser();
            FrameLoop.Run(60);
            var flow = _start.Context.Get<IInitializationStateFlowManager>();
            // After sixty frames a new user's flow still stands at InitEngine: until the privacy
            // dialog is accepted it goes no further.
            Assert.AreEqual(InitializationFlowStates.InitEngine, flow.State);

            Player.Program.Click("PrivacyPolicy.Button.NewUser");

            // The flow's states are ordered, so any state at or past PreloadMatch2 counts as the
            // flow having gone on.
            Assert.IsTrue(GameStarts.RunUntil(() => flow.State >= InitializationFlowStates.PreloadMatch2));
        }
    }
}
