/*
 * Sound, music and effects switches; plays a named clip with volume and looping, stops by clip or
 * channel, and vibrates.
 */
using DorbeRo.Enums;
using MVC.Managers;

namespace DorbeRo.Managers
{
    public interface ISoundManager
    {
        bool IsSoundEnabled { get; set; }
        bool IsMusicEnabled { get; set; }
        bool IsFXEnabled { get; set; }

        void Play(AudioNames clipName, float volume = 1, bool loop = false);
        void Stop(AudioNames clipName);
        void Stop(AudioClipChannel channel);
        void Vibrate();
    }
}
