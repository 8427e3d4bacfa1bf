using System;

namespace MVC.Managers
{
    /// <summary>
    /// Plays, stops and mutes the game's music, sounds and effects.
    /// </summary>
    public interface IAudioManager
    {
        event Action<bool> MUTE_MUSIC_CHANGE;
        event Action<bool> MUTE_SOUND_CHANGE;
        event Action<bool> MUTE_FX_CHANGE;

        bool MuteSound { get; set; }
        bool MuteMusic { get; set; }
        bool MuteFX { get; set; }

        void Play(string id, AudioClipChannel channel, float volume = 1.0f, bool loop = false, int backupPriority = -1);
        void Play(SoundTrackInfo info, int backupPriority = -1);
        void Preload(string id);
        /// <summary>
        /// This overload stops one id on a channel; the next one stops the whole channel.
        /// </summary>
        void Stop(string id, AudioClipChannel channel, bool ignoreIfNotFound = false);
        void Stop(AudioClipChannel channel);
        void Vibrate();
    }
}
