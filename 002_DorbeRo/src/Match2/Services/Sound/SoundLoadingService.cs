/*
 * Loads AudioClips from Resources by sound name and caches them as AudioClipData. The channel a
 * sound belongs to is decided by where its clip is found. Dispose unloads every cached clip and
 * empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match2.Unity;
using UnityEngine;

namespace Match2.Services.Sound
{
    public class SoundLoadingService : BaseService
    {
        private readonly AudioClipsPathProviderConfiguration _audioClipsPathProvider;
        private readonly List<AudioClipData> _cache;

        public SoundLoadingService()
        {
            _cache = new List<AudioClipData>();
            _audioClipsPathProvider = new AudioClipsPathProviderConfiguration(TypeConfig.Match2);
        }

        public AudioClipData GetAudioClipData(SoundName soundName)
        {
            // Linear search. The cache holds one entry per loaded sound, so repeated calls return
            // the same object, which SoundService then changes in place.
            var cachedData = _cache.FirstOrDefault(data => data.soundName == soundName);

            if (cachedData != null)
            {
                return cachedData;
            }

            // Channels are probed in enum declaration order, and the first path that loads decides
            // the clip's channel.
            var audioClipChannels = (AudioClipChannel[]) Enum.GetValues(typeof(AudioClipChannel));

            foreach (var clipChannel in audioClipChannels)
            {
                var audioClip = Resources.Load(_audioClipsPathProvider.GetPath(clipChannel, soundName)) as AudioClip;

                if (audioClip == null)
                {
                    continue;
                }
                var clipData = new AudioClipData
                {
                    clip = audioClip, 
                    clipChannel = clipChannel,
                    soundName = soundName,
                    overrideTime = AudioOverrideTimeSettings.GetOverrideTime(soundName)
                };
                
                // Only successful loads are cached.
                _cache.Add(clipData);
                MVC.Log.Info(Channel.Sound, $"AudioClip {soundName} is loaded");
                return clipData;
            }

            // A missing sound is not cached, so it is searched for again on every call.
            MVC.Log.Error(Channel.Sound, $"AudioClip {soundName} not found!");
            return null;
        }
        

        public void PreloadAudioClip(SoundName soundName)
        {
            GetAudioClipData(soundName);
        }

        public override void Dispose()
        {
            ClearCache();
        }

        private void ClearCache()
        {
            foreach (var audioClipData in _cache)
            {
                Resources.UnloadAsset(audioClipData.clip);
            }
            _cache.Clear();
        }
    }
}
