/*
 * Front end for playing, stopping and muting game audio. Initialize creates a loader and three
 * AudioChannel components on one lazily created GameObject: Effects with five sources,
 * EffectsOverrideByTime with three and Sounds with two. Play and Stop(SoundName) look the sound up
 * through the loader, whose clip data carries its channel, and route the call to that
 * AudioChannel. The three effect-like channels follow the sound mute flag and Music follows the
 * music flag. Muting stops the affected channels and notifies subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Match2.Data;
using Match2.Services.Sound;
using UnityEngine;

namespace Match2.Services
{
    public class SoundService : BaseService
    {
        /// <summary>
        /// Created on first access through AudioService and destroyed in Dispose.
        /// </summary>
        private GameObject _audioService;
        private List<AudioChannel> _channels;
        private SoundLoadingService _loadingService;
        private bool _isSoundMuted;
        private bool _isMusicMuted;

        private readonly OneListener<bool> _onMuteMusicChangeListener = new OneListener<bool>();
        private readonly OneListener<bool> _onMuteSoundChangeListener = new OneListener<bool>();

        public SoundService()
        {
        }

        private GameObject AudioService
        {
            get
            {
                if (_audioService == null)
                {
                    _audioService = new GameObject("Audio Service");
                }

                return _audioService;
            }
        }

        public bool IsSoundMuted
        {
            get { return _isSoundMuted; }
            set
            {
                // Setting the same value does nothing, so listeners fire only on a real change.
                if (_isSoundMuted == value)
                {
                    return;
                }
                
                _isSoundMuted = value;

                // Unmuting restarts nothing; only muting stops the three effect-like channels.
                if (_isSoundMuted)
                {
                    Stop(AudioClipChannel.Sounds);
                    Stop(AudioClipChannel.Effects);
                    Stop(AudioClipChannel.EffectsOverrideByTime);
                }

                _onMuteSoundChangeListener.Invoke(value);
            }
        }

        
        public bool IsMusicMuted
        {
            get { return _isMusicMuted; }
            set
            {
                // There is no equality check here, so every assignment notifies listeners, and
                // each true assignment passes Music to Stop again.
                _isMusicMuted = value;

                if (_isMusicMuted)
                {
                    Stop(AudioClipChannel.Music);
                }

                _onMuteMusicChangeListener.Invoke(value);
            }
        }

        public void SetVolume(AudioClipChannel channel, float value)
        {
            var audioChannel = GetChannel(channel);
            // GetChannel logs and returns null when no AudioChannel has that name, and the volume
            // is then not applied.
            if (audioChannel != null)
            {
                audioChannel.Volume = value;
            }
        }

        public event Action<bool> OnMuteMusicChange
        {
            add { _onMuteMusicChangeListener.Add(value); }
            remove { _onMuteMusicChangeListener.Remove(value); }
        }

        public event Action<bool> OnMuteSoundChange
        {
            add { _onMuteSoundChangeListener.Add(value); }
            remove { _onMuteSoundChangeListener.Remove(value); }
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _loadingService = new SoundLoadingService();
            CreateChannelControllers();
        }

        private void CreateChannelControllers()
        {
            _channels = new List<AudioChannel>();
            // Source counts cap how many clips each channel can play at once. Beyond the cap,
            // AudioChannel reuses a busy source or refuses the play.
            MapController(AudioClipChannel.Effects, 5);
            MapController(AudioClipChannel.EffectsOverrideByTime, 3);
            MapController(AudioClipChannel.Sounds, 2);
        }

        private void MapController(AudioClipChannel channel, int sourcesCount)
        {
            // All channels are components on the same GameObject, and each channel adds its own
            // source controllers there too.
            var controllerGameObj = AudioService.AddComponent<AudioChannel>();
            controllerGameObj.Initialize(channel, sourcesCount);
            _channels.Add(controllerGameObj);
        }

        public void Play(SoundName soundName, float volume = 1f, bool loop = false)
        {
            var clipData = _loadingService.GetAudioClipData(soundName);
            // The lookup runs first, so the clip is loaded and cached even when the request is
            // then dropped for a muted channel.
            if (clipData == null || IsChannelMuted(clipData.clipChannel))
            {
                return;
            }

            // Volume and loop are written onto the cached clip data that every later play of this
            // sound shares, so each call overwrites the previous settings.
            clipData.volume = volume;
            clipData.loop = loop;

            var audioChannel = GetChannel(clipData.clipChannel);
            if (audioChannel != null)
            {
                audioChannel.Play(clipData);
            }
        }

        /// <summary>
        /// Stop all sounds in channel
        /// </summary>
        /// <param name="clipChannel">Audio Channel to stop all sounds</param>
        public void Stop(AudioClipChannel clipChannel)
        {
            var audioChannel = GetChannel(clipChannel);
            if (audioChannel != null)
            {
                audioChannel.Stop();
            }
        }

        /// <summary>
        /// Stop all sounds which is play with "SoundName"
        /// </summary>
        /// <param name="soundName">Sound name</param>
        public void Stop(SoundName soundName)
        {
            var clipData = _loadingService.GetAudioClipData(soundName);
            // While the channel is muted, this returns early, because muting has already stopped
            // that channel's sources.
            if (clipData == null || IsChannelMuted(clipData.clipChannel))
            {
                return;
            }

            var audioChannel = GetChannel(clipData.clipChannel);
            if (audioChannel != null)
            {
                audioChannel.Stop(soundName);
            }
        }

        [PublicAPI]
        public void Preload(IEnumerable<ElementTypes> listToPreload)
        {
            var soundNames = PreloadingListFormatter.GetSoundNamesToPreload(listToPreload);
            // Each PreloadAudioClip call loads and caches one clip. Names already cached cost only
            // the cache lookup.
            soundNames.ForEach(_loadingService.PreloadAudioClip);
        }

        private bool IsChannelMuted(AudioClipChannel clipChannel)
        {
            switch (clipChannel)
            {
                case AudioClipChannel.Effects:
                case AudioClipChannel.EffectsOverrideByTime:
                case AudioClipChannel.Sounds:
                    return IsSoundMuted;
                case AudioClipChannel.Music:
                    return IsMusicMuted;
                default:
                    // Any AudioClipChannel value outside these four throws, and the exception also
                    // reaches Play and Stop(SoundName) through their mute checks.
                    throw new ArgumentOutOfRangeException("clipChannel", clipChannel, null);
            }
        }

        public void Vibrate()
        {
            Handheld.Vibrate();
        }

        private AudioChannel GetChannel([NotNull] AudioClipChannel channelName)
        {
            var audioChannel = _channels.FirstOrDefault(channel => channel.ChannelName == channelName);
            if (audioChannel != null)
            {
                return audioChannel;
            }

            MVC.Log.Error(Channel.Sound, $"Channel {channelName} not found!");
            return null;
        }

        public override void Dispose()
        {
            // Disposing the loader unloads all of its cached clips from Resources.
            if (_loadingService)
            {
                _loadingService.Dispose();
                _loadingService = null;
            }

            _channels = null;
            if (_audioService)
            {
                UnityEngine.Object.Destroy(_audioService);
            }
        }
    }
}
