using Base.UI;
using DorbeRo.Managers;
using MVC.Unity;
using NUnit.Framework;
using Traveling.Enumerators.ModelStore;
using UnityEngine;

namespace Tests.Managers
{
    public class SettingsTests
    {
        private static BaseStartBehaviour Start()
        {
            // The context the player's start builds; its models loaded and the settings started as the flow does.
            var start = Player.Program.MakeStartScene().GetComponent<BaseStartBehaviour>();
            FrameLoop.Run(60);
            start.Context.Get<IManageableTaskScheduler>().QueueTask(new LoadModelsTask(start.Context.Injector));
            FrameLoop.Run(5);
            start.Context.Get<ISettings>().Init();
            return start;
        }

        private static void Stop(BaseStartBehaviour start)
        {
            start.GetComponent<UnityApplicationBehaviour>().FireApplicationQuit();
            start.Context.Dispose();
            Object.Destroy(start.gameObject);
            FrameLoop.Step();
        }

        [Test]
        public void SoundAndMusicSettingsAreKeptAndReachTheSoundManagerOnTheNextStart()
        {
            var first = Start();
            Assert.IsTrue(first.Context.Get<ISoundManager>().IsMusicEnabled);
            first.Context.Get<ISettings>().SetMusic(false);
            first.Context.Get<ISettings>().SetSound(false);
            Assert.IsFalse(first.Context.Get<ISoundManager>().IsSoundEnabled);
            Stop(first);

            var second = Start();
            Assert.IsFalse(second.Context.Get<ISettings>().Music);
            Assert.IsFalse(second.Context.Get<ISoundManager>().IsMusicEnabled);
            Assert.IsFalse(second.Context.Get<ISoundManager>().IsSoundEnabled);
            Stop(second);
        }
    }
}
