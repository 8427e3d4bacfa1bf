/*
 * Keeps a pool of AudioSourceController components for one sound category and picks which pooled
 * source plays each clip. Initialize must run first: it sets the channel name and adds the
 * requested number of controllers to this same GameObject. Until then, Play finds no sources and
 * logs an error. Play rejects clips tagged with another category, asks the selection routine for a
 * controller, then gives it the clip data and starts it. Stop and Volume act only on controllers
 * that are playing, and the selection rules differ by category.
 */
using System.Collections.Generic;
using System.Linq;
using Match2;
using UnityEngine;

namespace Match2.Services.Sound
{
    using ListPool = global::ListPool<AudioSourceController>;
    public class AudioChannel : MonoBehaviour
    {
        /// <summary>
        /// Filled by Initialize with controllers added as components on this channel's own
        /// GameObject.
        /// </summary>
        [SerializeField] private List<AudioSourceController> audioSources = new List<AudioSourceController>();
        private float _channelVolume;

        public AudioClipChannel ChannelName { get; private set; }

        public void Initialize(AudioClipChannel channel, int sourcesCount)
        {
            ChannelName = channel;
            for (var i = 0; i < sourcesCount; i++)
            {
                var audioSourceController = gameObject.AddComponent<AudioSourceController>();
                audioSources.Add(audioSourceController);
            }
        }

        public void Stop()
        {
            var playingSources = audioSources.Where(source => source.IsPlaying);
            foreach (var source in playingSources)
            {
                source.Stop();
            }
        }

        public void Stop(SoundName soundName)
        {
            // Several controllers may hold the same clip data, so every playing copy of the sound
            // in this channel is stopped.
            var playingSources = audioSources.Where(source => source.IsPlaying && source.AudioClipData.soundName == soundName);
            foreach (var source in playingSources)
            {
                source.Stop();
            }
        }

        public void Play(AudioClipData clipData)
        {
            // A clip's channel is fixed when its data is loaded, so data meant for another
            // AudioChannel is logged and ignored here.
            if (clipData.clipChannel != ChannelName)
            {
                MVC.Log.Info(Channel.Sound, $"Wrong clip's channel! Controller channel: {ChannelName}. Clip channel: {clipData.clipChannel}");
                return;
            }

            var controller = GetAvailableAudioSourceController(clipData.soundName);
            // Null means no controller was chosen. Either the pool is empty, or a copy of the same
            // sound is still inside its override window. In both cases the request is dropped
            // without playing.
            if (!controller)
            {
                return;
            }

            // Assigning new data stops whatever the controller was playing, so reusing a busy
            // source cuts its old sound off.
            controller.AudioClipData = clipData;
            controller.Play();
        }

        public float Volume
        {
            get { return _channelVolume; }
            set
            {
                _channelVolume = value;

                // Only playing sources get the new volume. Idle ones keep what they had, and each
                // later Play resets the volume from the clip data.
                var playingSources = audioSources.Where(source => source.IsPlaying);
                foreach (var source in playingSources)
                {
                    source.Volume = value;
                }
            }
        }

        private AudioSourceController GetAvailableAudioSourceController(SoundName soundName)
        {
            if (audioSources.Count == 0)
            {
                MVC.Log.Error(Channel.Sound, "Sources aren't initialized!");
                return null;
            }
            
            switch (ChannelName)
            {
                // Limits restarts of one sound. A new play is refused while any controller holding
                // that sound is playing and has not yet passed its overrideTime fraction of the
                // clip. Example: with overrideTime 0.5 on a 2 s clip at 0.6 s, the fraction is
                // 0.3, so the play is refused. At 1.2 s the fraction is 0.6, so the first
                // controller holding that sound is reused.
                case AudioClipChannel.EffectsOverrideByTime:
                {
                    // Borrowed list that collects the controllers whose last clip data has this
                    // sound name, whether they are playing or not.
                    var allAudioWithCurrentClipData = ListPool.Pop();
                    for (var index = 0; index < audioSources.Count; index++)
                    {
                        var controller = audioSources[index];
                        if (controller.AudioClipData != null && controller.AudioClipData.soundName == soundName)
                        {
                            allAudioWithCurrentClipData.Add(controller);
                        }
                    }

                    var anyIsActive = allAudioWithCurrentClipData.Any(source => source.IsPlaying && GetPercentTime(source) < source.AudioClipData.overrideTime);
                    if (anyIsActive)
                    {
                        return null;
                    }

                    // Reuses a controller that already holds this sound, so one sound name stays
                    // on one source instead of spreading across the pool.
                    if (allAudioWithCurrentClipData.Count != 0)
                    {
                        return allAudioWithCurrentClipData.First();
                    }

                    var freeAudioSource = audioSources.FirstOrDefault(source => !source.IsPlaying);
                    // With no idle source, the first controller is taken, and its current sound
                    // stops when the new data is assigned.
                    var availableAudioSource = freeAudioSource != null ? freeAudioSource : audioSources.First();

                    ListPool.Push(allAudioWithCurrentClipData);

                    return availableAudioSource;
                }
                // A controller that ever held this sound is reused even while playing, which
                // restarts the sound. Otherwise an idle controller is used, else the first one.
                case AudioClipChannel.Sounds:
                    var sameAudio = audioSources.Where(source => source.AudioClipData != null && source.AudioClipData.soundName == soundName).ToArray();
                    if (sameAudio.Length != 0)
                    {
                        return sameAudio.First();
                    }
                    var freeSources = audioSources.Where(source => !source.IsPlaying).ToArray();
                    return freeSources.Length != 0 ? freeSources.First() : audioSources.First();
                // Other channels prefer any idle source, so overlapping copies of a sound can play
                // together. They fall back to a controller holding the same sound, then to the
                // first one.
                default:
                    var freeSources2 = audioSources.Where(source => !source.IsPlaying).ToArray();
                    if (freeSources2.Length != 0)
                    {
                        return freeSources2.First();
                    }
                    var sameAudio2 = audioSources.Where(source => source.AudioClipData.soundName == soundName).ToArray();
                    return sameAudio2.Length != 0 ? sameAudio2.First() : audioSources.First();
            }
        }

        /// <summary>
        /// Fraction of the clip already played, from 0 at the start toward 1 at the end, so
        /// overrideTime is compared as a fraction rather than in seconds.
        /// </summary>
        private float GetPercentTime(AudioSourceController controller)
        {
            return controller.Source.time / controller.AudioClipData.clip.length;
        }
    }
}
