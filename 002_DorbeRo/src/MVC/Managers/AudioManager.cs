/*
 * Plays audio clips by ID on two pools of sources attached to one created GameObject: one fading
 * source for music and ten sources shared by Sound and Effect. Play(SoundTrackInfo) plays a ready
 * cached clip at once; otherwise it starts one load per ID and records it in _resourceRequests.
 * Update runs on the timer's one-second tick, moves finished loads into the cache and plays those
 * whose volume is not negative, so a first request can start up to about a second late. A negative
 * volume marks a load that should only be cached. Initialize must run before any playback, and
 * Dispose undoes it.
 */
using Base.Constants;
using Injection;
using Managers;
using MVC.Modules.Audio;
using MVC.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Manager = Managers.Manager;

namespace MVC.Managers
{
    [Serializable]
    public class AudioManager : Manager, IAudioManager
    {
        /// <summary>
        /// The static constructor sets this to false, so Play loads through the prefab manager
        /// rather than from a file URL.
        /// </summary>
        static readonly bool LoadFromExternalFolder;
        const string ExternalFolder = "../../Audio";

        /// <summary>
        /// Maps each source type to path segments, which the static constructor joins into
        /// AudioSystemPath and AudioUnityPath.
        /// </summary>
        static readonly Dictionary<AudioSourceType, string[]> _audioSourcesPath;

        static string _audioSystemPath;
        static string _audioUnityPath;
        static AudioSourceType _audioSourceType;
        /// <summary>
        /// Sounds played in one frame with a non-negative backup priority form a group.
        /// _backupFrame is that frame and _backupPriority is the lowest number accepted in it. The
        /// two lists hold the IDs and channels that were played, so a better priority can stop
        /// them. _lastFrame is the last frame in which any prioritized sound was accepted.
        /// </summary>
        int _backupPriority;
        int _lastFrame = -1;
        int _backupFrame = -1;
        List<string> _backupIds = new List<string>();
        List<AudioClipChannel> _backupChannels = new List<AudioClipChannel>();
        [SerializeField]
        AudioManagerChannel _channelMusic;
        [SerializeField]
        AudioManagerChannel _channelSound;

        /// <summary>
        /// Music gets one source, so a new track replaces the current one. Sound and Effect share
        /// ten sources, so at most ten of them can play at once.
        /// </summary>
        const int MusicChannels = 1;
        const int SoundChannels = 10;

        readonly OneListener<bool> _onMuteMusicChangeListener = new OneListener<bool>();
        readonly OneListener<bool> _onMuteSoundChangeListener = new OneListener<bool>();
        readonly OneListener<bool> _onMuteFxChangeListener = new OneListener<bool>();

        bool _muteSound;
        bool _muteMusic;
        bool _muteFx;
        GameObject _audioManager;

        /// <summary>
        /// Loaded clips keyed by ID. _resourceRequests holds loads still in progress, also keyed by
        /// ID. _resourceRequestsDone collects finished keys so Update can remove them after its
        /// loop.
        /// </summary>
        Dictionary<string, AudioClipAsync> _audioClipsCache = new Dictionary<string, AudioClipAsync>();
        Dictionary<string, AudioClipAsync> _resourceRequests = new Dictionary<string, AudioClipAsync>();
        List<string> _resourceRequestsDone = new List<string>();

        [Inject]
        IPrefabManager _prefabManager;
        [Inject]
        ITimer _timer;

        static AudioManager()
        {
            LoadFromExternalFolder = false;
            _audioSourcesPath = new Dictionary<AudioSourceType, string[]>
            {
                { AudioSourceType.ResourcesMobile, new[] { "Audio" } }
            };

            _audioSystemPath = string.Empty;
            _audioUnityPath = string.Empty;

            _audioSourceType = AudioSourceType.ResourcesMobile;

            _audioSystemPath = string.Empty;
            _audioUnityPath = string.Empty;
            // The only entry has the single segment "Audio". Path.Combine with an empty first part
            // gives AudioSystemPath "Audio", and AudioUnityPath becomes "Audio/".
            if (_audioSourcesPath.ContainsKey(_audioSourceType))
            {
                foreach (var path in _audioSourcesPath[_audioSourceType])
                {
                    _audioSystemPath = Path.Combine(_audioSystemPath, path);
                    _audioUnityPath += path + "/";
                }
            }
        }

        public static string AudioSystemPath { get { return _audioSystemPath; } }
        public static string AudioUnityPath { get { return _audioUnityPath; } }

        /// <summary>
        /// Checks for a .wav file with this ID under Application.dataPath/Resources/Audio on disk.
        /// An empty or null ID returns false before any path is built.
        /// </summary>
        public static bool IsExistAudioClipEditor(SoundTrackInfo info)
        {
            if (string.IsNullOrEmpty(info.ID)) return false;
            var filename = GetFullSystemPath(info, AudioFormatType.wav);

            if (File.Exists(filename)) return true;

            return false;
        }

        public static string GetFullSystemPath(SoundTrackInfo info, AudioFormatType formatType)
        {
            string fullPath = Path.Combine(Application.dataPath, "Resources");
            fullPath = Path.Combine(fullPath, AudioSystemPath);
            // The enum value is formatted by its name, so AudioFormatType.wav gives "<ID>.wav".
            fullPath = Path.Combine(fullPath, info.ID + "." + formatType);

            return fullPath;
        }

        public event Action<bool> MUTE_MUSIC_CHANGE
        {
            add { _onMuteMusicChangeListener.Add(value); }
            remove { _onMuteMusicChangeListener.Remove(value); }
        }

        public event Action<bool> MUTE_SOUND_CHANGE
        {
            add  { _onMuteSoundChangeListener.Add(value); }
            remove { _onMuteSoundChangeListener.Remove(value); }
        }

        public event Action<bool> MUTE_FX_CHANGE
        {
            add { _onMuteFxChangeListener.Add(value); }
            remove { _onMuteFxChangeListener.Remove(value); }
        }

        public virtual bool MuteSound
        {
            get { return _muteSound; }

            set
            {
                // Acts only on a real change. Muting stops both the Sound and Effect channels, and
                // listeners hear each change once.
                if (value != _muteSound)
                {
                    _muteSound = value;
                    if (_muteSound)
                    {
                        Stop(AudioClipChannel.Sound);
                        Stop(AudioClipChannel.Effect);
                    }

                    _onMuteSoundChangeListener.Invoke(value);
                }
            }
        }

        public virtual bool MuteMusic
        {
            get { return _muteMusic; }

            // Unlike MuteSound, this setter runs on every assignment. Setting true again stops
            // music again and notifies listeners again.
            set
            {
                _muteMusic = value;
                if (_muteMusic)
                    Stop(AudioClipChannel.Music);
                _onMuteMusicChangeListener.Invoke(value);
            }
        }

        public virtual bool MuteFX
        {
            get { return _muteFx; }

            // Also runs on every assignment, so listeners are notified even when the value does
            // not change.
            set
            {
                _muteFx = value;
                if (_muteFx) Stop(AudioClipChannel.FX);
                _onMuteFxChangeListener.Invoke(value);
            }
        }

        protected override void Initialize()
        {
            // Update is driven by the timer's one-second tick, not every frame, which limits how
            // long a finished load waits before it plays.
            _timer.ONE_SECOND_TICK += Update;

            // The listener and both channel components live on this one object, so destroying it
            // in Dispose removes every source at once.
            _audioManager = new GameObject("AudioManager");
            _audioManager.AddComponent<AudioListener>();
            _channelMusic = _audioManager.AddComponent<AudioManagerChannel>();
            _channelSound = _audioManager.AddComponent<AudioManagerChannel>();

            // Only the music source fades; sound sources start and stop at once.
            _channelMusic.AddAudioSources(MusicChannels, true);
            _channelSound.AddAudioSources(SoundChannels);

            if (_channelMusic == null || _channelSound == null)
            {
                // A missing channel throws in the editor. Elsewhere it is only logged, and only
                // when SANDBOX is set.
                if (Application.isEditor)
                {
                    throw new Exception("AudioManager: channels not found");
                }
                else
                {
                    if (Defines.SANDBOX)
                    {
                        Log.Error(MVCContext.Game.Channel.Audio, "AudioManager: channels not found");
                    }
                }
            }
        }

        /// <summary>
        /// Plays each finished load with the info stored when it was requested. AdjustVolume and
        /// Stop may have changed that info while the clip was loading.
        /// </summary>
        protected void Update()
        {
            if (_resourceRequests.Count == 0) return;

            AudioClipAsync audioClipAsync;
            foreach (var pair in _resourceRequests)
            {
                if (pair.Value.IsReady)
                {
                    audioClipAsync = pair.Value;
                    // Keys are removed after the loop, because removing from a dictionary while
                    // enumerating it throws.
                    _resourceRequestsDone.Add(pair.Key);

                    var clip = audioClipAsync.AudioClip;
                    var clipInfo = audioClipAsync.ClipInfo;

                    if (Defines.SANDBOX)
                        Log.Info(MVCContext.Game.Channel.Audio, "Clip loaded: " + clipInfo.ID);

                    // A finished load replaces any older cache entry for the same ID.
                    if (!_audioClipsCache.ContainsKey(clipInfo.ID))
                        _audioClipsCache.Add(clipInfo.ID, audioClipAsync);
                    else
                        _audioClipsCache[clipInfo.ID] = audioClipAsync;

                    // A negative volume, set by Preload or by Stop during loading, leaves the clip
                    // cached but silent.
                    if (clip != null && clipInfo.Volume >= 0)
                        Play(audioClipAsync, clipInfo);
                }
            }

            if (_resourceRequestsDone.Count > 0)
            {
                foreach (var requestId in _resourceRequestsDone)
                {
                    _resourceRequests.Remove(requestId);
                }

                _resourceRequestsDone.Clear();
            }
        }

        /// <summary>
        /// Picks a source for the channel and restarts it with the clip. Music always reuses its
        /// first source. Sound and Effect take the first source that is not playing, and the play
        /// is dropped when all ten are busy. FX and any other channel are never played here.
        /// </summary>
        protected virtual void Play(AudioClipAsync audioClipAsync, SoundTrackInfo clipInfo, float time = 0)
        {
            if (audioClipAsync.AudioClip == null) return;
            if (!CheckChannel(clipInfo)) return;

            GeneralizedAudioSource audioSource;
            switch (clipInfo.Channel)
            {
                case AudioClipChannel.Music:
                    if (!_channelMusic.TryGetAudioSource(false, out audioSource))
                        return;
                    break;
                case AudioClipChannel.Sound:
                    if (!_channelSound.TryGetAudioSource(true, out audioSource))
                        return;
                    break;
                case AudioClipChannel.Effect:
                    if (!_channelSound.TryGetAudioSource(true, out audioSource))
                        return;
                    break;
                default:
                    return;
            }
            if (Defines.SANDBOX)
                Log.Info(MVCContext.Game.Channel.Audio, "Playing: " + clipInfo.ID);

            if (audioSource != null)
            {
                // Stopping first matters for the fading music source. Stop hands the old source to
                // the fade-out list and detaches it, so the clip set next lands on a fresh source.
                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                }

                // The clip is set before volume, loop and time, so those values reach the source
                // that will actually play it.
                audioSource.SetAudioClip(audioClipAsync);
                audioSource.volume = clipInfo.Volume;
                audioSource.loop = clipInfo.Loop;
                audioSource.time = time;
                audioSource.Play();
            }
        }

        /// <summary>
        /// Decides whether a Sound play goes ahead, letting the lowest priority number win within
        /// one frame. A negative priority or a volume of zero or less always passes. Example in
        /// frame 100: A with priority 2 passes and starts the group; B with 5 is refused; C with 1
        /// passes, stops A and restarts the group at 1; D with 1 also passes and joins the group.
        /// </summary>
        bool CheckBackups(int backupPriority, string id, AudioClipChannel channel, float volume)
        {
            if (volume <= 0)
            {
                return true;
            }

            int frame = Time.frameCount;
            // Passes when no priority is given, when no prioritized sound has been accepted yet
            // this frame, or when this frame's group exists and the new priority is no worse than
            // the group's.
            bool done = backupPriority < 0 || frame > _lastFrame || (frame == _backupFrame && backupPriority <= _backupPriority);
            if (!done)
            {
                return done;
            }

            if (backupPriority >= 0)
                _lastFrame = frame;
            // Same frame as the current group: a better priority stops everything in the group and
            // takes over, then this sound joins it.
            if (frame == _backupFrame)
            {
                if (backupPriority < _backupPriority)
                {
                    for (int i = 0; i < _backupIds.Count; i++)
                    {
                        Stop(_backupIds[i], _backupChannels[i]);
                    }

                    _backupIds.Clear();
                    _backupChannels.Clear();
                    _backupPriority = backupPriority;
                }

                if (backupPriority >= 0)
                {
                    _backupIds.Add(id);
                    _backupChannels.Add(channel);
                }

                return done;
            }

            // First prioritized sound in this frame, so a new group starts with this sound alone.
            if (backupPriority >= 0)
            {
                _backupFrame = frame;
                _backupPriority = backupPriority;
                _backupIds.Clear();
                _backupChannels.Clear();
                _backupIds.Add(id);
                _backupChannels.Add(channel);
            }

            return done;
        }

        /// <summary>
        /// Wraps the arguments in a new SoundTrackInfo. The default backupPriority of -1 skips the
        /// per-frame grouping.
        /// </summary>
        public void Play(string id, AudioClipChannel channel, float volume = 1.0f, bool loop = false, int backupPriority = -1)
        {
            var clipInfo = new SoundTrackInfo
            {
                ID = id,
                Channel = channel,
                Volume = volume,
                Loop = loop
            };

            Play(clipInfo, backupPriority);
        }

        /// <summary>
        /// Volume -1 loads the clip into the cache without playing it, because Update and Play only
        /// play volumes of zero or more.
        /// </summary>
        public void Preload(string id)
        {
            Play(id, AudioClipChannel.Sound, -1, false);
        }

        /// <summary>
        /// For a clip still loading, changes the volume it will start at. For a cached clip, sets
        /// the volume on the first source of that channel that holds the clip. On the fading music
        /// source the new volume is reached gradually in GeneralizedAudioSource.Update.
        /// </summary>
        public virtual void AdjustVolume(string id, AudioClipChannel channel, float volume)
        {
            AudioClipAsync clipAsync;
            if (!_audioClipsCache.TryGetValue(id, out clipAsync))
            {
                foreach (var pair in _resourceRequests)
                {
                    if (pair.Value.ClipInfo.ID == id &&
                        pair.Value.ClipInfo.Channel == channel)
                    {
                        pair.Value.ClipInfo.Volume = volume;
                        return;
                    }
                }

                if (Defines.SANDBOX)
                {
                    Log.Warning(MVCContext.Game.Channel.Audio, "No audio clip with ID of '" + id + "' is currently playing.");
                }

                return;
            }

            GeneralizedAudioSource audioSource = null;
            switch (channel)
            {
                case AudioClipChannel.Music:
                    _channelMusic.TryFindAudioSource(clipAsync.AudioClip, out audioSource);
                    break;
                case AudioClipChannel.Sound:
                case AudioClipChannel.Effect:
                    _channelSound.TryFindAudioSource(clipAsync.AudioClip, out audioSource);
                    break;
            }

            if (audioSource == null)
            {
                if (Defines.SANDBOX)
                {
                    Log.Warning(MVCContext.Game.Channel.Audio, "No audio clip with ID of '" + id + "' is currently playing.");
                }

                return;
            }

            audioSource.volume = volume;
        }

        /// <summary>
        /// A clip still loading is marked with volume -1, so it gets cached but never starts. A
        /// cached clip is stopped on the first source of that channel that holds it.
        /// ignoreIfNotFound only silences the warnings.
        /// </summary>
        public virtual void Stop(string id, AudioClipChannel channel, bool ignoreIfNotFound = false)
        {
            if (Defines.SANDBOX)
                Log.Info(MVCContext.Game.Channel.Audio, "Stopping: " + id);

            AudioClipAsync clipAsync;
            if (!_audioClipsCache.TryGetValue(id, out clipAsync))
            {
                foreach (var pair in _resourceRequests)
                {
                    if (pair.Value.ClipInfo.ID == id &&
                        pair.Value.ClipInfo.Channel == channel)
                    {
                        pair.Value.ClipInfo.Volume = -1;
                        return;
                    }
                }

                if (!ignoreIfNotFound && Defines.SANDBOX)
                {
                    Log.Warning(MVCContext.Game.Channel.Audio, "No audio clip with ID of '" + id + "' is currently playing.");
                }

                return;
            }

            GeneralizedAudioSource audioSource = null;
            switch (channel)
            {
                case AudioClipChannel.Music:
                    _channelMusic.TryFindAudioSource(clipAsync.AudioClip, out audioSource);
                    break;
                case AudioClipChannel.Sound:
                case AudioClipChannel.Effect:
                    _channelSound.TryFindAudioSource(clipAsync.AudioClip, out audioSource);
                    break;
            }

            if (audioSource == null)
            {
                if (!ignoreIfNotFound && Defines.SANDBOX)
                {
                    Log.Warning(MVCContext.Game.Channel.Audio, "No audio clip with ID of '" + id + "' is currently playing.");
                }

                return;
            }

            audioSource.Stop();
        }

        /// <summary>
        /// Main entry point for playback. The backup check applies only to unmuted Sound plays.
        /// Only one load starts per ID: a later call while that load is pending keeps the first
        /// call's info, so its volume, loop and channel are what Update plays. A ready cached clip
        /// plays at once; otherwise playback waits for Update.
        /// </summary>
        public void Play(SoundTrackInfo info, int backupPriority = -1)
        {
            if (info.Channel == AudioClipChannel.Sound &&
                CheckChannel(info) &&
                !CheckBackups(backupPriority, info.ID, info.Channel, info.Volume))
            {
                return;
            }

            AudioClipAsync clipAsync;
            _audioClipsCache.TryGetValue(info.ID, out clipAsync);

            if (clipAsync == null || !clipAsync.IsReady)
            {
                if (!_resourceRequests.ContainsKey(info.ID))
                {
                    if (LoadFromExternalFolder)
                    {
                        string path = "file://" + Application.dataPath + "/../../Audio/" + info.ID + ".wav";
                        WWW www = new WWW(path);
                        var audioClip = www.GetAudioClip(true, false);
                        _resourceRequests.Add(info.ID, new AudioClipAsync(info, audioClip));
                    }
                    else
                    {
                        var request = _prefabManager.Get(info.ID, false, PrefabPriority.Low);
                        _resourceRequests.Add(info.ID, new AudioClipAsync(info, request));
                    }
                }
            }

            if (info.Volume >= 0)
            {
                if (Defines.SANDBOX)
                    Log.Info(MVCContext.Game.Channel.Audio, "Requesting to play: " + info.ID);

                if (clipAsync != null && clipAsync.IsReady)
                {
                    Play(clipAsync, info);
                }
            }
        }

        /// <summary>
        /// Skips the play when a source of the channel is already playing a clip whose asset name
        /// equals the ID.
        /// </summary>
        public void PlaySingle(string id, AudioClipChannel channel)
        {
            if (IsPlayed(id, channel)) return;

            Play(id, channel);
        }

        /// <summary>
        /// Compares the ID with the clip asset's name, not with the cache key. Effect is checked on
        /// the sound pool it shares with Sound.
        /// </summary>
        public bool IsPlayed(string id, AudioClipChannel channel)
        {
            bool isPlayed = false;

            switch (channel)
            {
                case AudioClipChannel.Music:
                    isPlayed = _channelMusic.IsPlaying(id);
                    break;
                case AudioClipChannel.Sound:
                    isPlayed = _channelSound.IsPlaying(id);
                    break;
                case AudioClipChannel.Effect:
                    isPlayed = _channelSound.IsPlaying(id);
                    break;
                default:
                    return false;
            }

            return isPlayed;
        }

        /// <summary>
        /// Sound and Effect share one pool, so stopping either one stops both. The fading music
        /// source only begins to fade out here. Other channel values are ignored.
        /// </summary>
        public virtual void Stop(AudioClipChannel channel)
        {
            if (Defines.SANDBOX)
                Log.Info(MVCContext.Game.Channel.Audio, "Stopping channel: " + channel);

            switch (channel)
            {
                case AudioClipChannel.Music:
                    _channelMusic.Stop();
                    break;
                case AudioClipChannel.Sound:
                    _channelSound.Stop();
                    break;
                case AudioClipChannel.Effect:
                    _channelSound.Stop();
                    break;
            }
        }

        /// <summary>
        /// Returns false when the channel's mute flag is set. Effect follows MuteSound, and values
        /// with no case are never muted.
        /// </summary>
        bool CheckChannel(SoundTrackInfo info)
        {
            switch (info.Channel)
            {
                case AudioClipChannel.Music:
                    if (MuteMusic)
                    {
                        return false;
                    }
                    break;
                case AudioClipChannel.Sound:
                    if (MuteSound)
                    {
                        return false;
                    }
                    break;
                case AudioClipChannel.Effect:
                    if (MuteSound)
                    {
                        return false;
                    }
                    break;
                case AudioClipChannel.FX:
                    if (MuteFX)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Disposes every cached clip and starts a new dictionary. Loads still in _resourceRequests
        /// are left alone and will refill the cache in Update.
        /// </summary>
        public void ClearCache()
        {
            if (_audioClipsCache.Keys.Count > 0)
            {
                foreach (AudioClipAsync audioClip in _audioClipsCache.Values)
                {
                    audioClip.Dispose();
                }

                _audioClipsCache = new Dictionary<string, AudioClipAsync>();
            }
        }

        public virtual void Vibrate()
        {
            Handheld.Vibrate();
        }

        /// <summary>
        /// Unsubscribes from the tick first, then frees cached clips, then destroys the object.
        /// Destroying it runs OnDestroy on each GeneralizedAudioSource, which releases the clip
        /// that source holds.
        /// </summary>
        public override void Dispose()
        {
            _backupIds.Clear();
            _backupChannels.Clear();

            _timer.ONE_SECOND_TICK -= Update;

            ClearCache();

            if (_audioManager != null)
            {
                UnityEngine.Object.Destroy(_audioManager);
            }
        }
    }
}
