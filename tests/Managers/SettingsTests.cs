using Base.UI;
using DorbeRo.Managers;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Managers
{
    public class SettingsTests
    {
        private static BaseStartBehaviour Start()
        {
            // The settings started as the flow does.
            var start = GameStarts.Start();
            start.Context.Get<ISettings>().Init();
            return start;
        }

        private static void Stop(BaseStartBehaviour start) => GameStarts.Stop(start);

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
