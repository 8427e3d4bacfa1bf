// Stand-in for UnityEngine.AudioSource and AudioListener (Unity engine): keep what plays (clip, volume, loop, time, paused) with time going on with the frame loop; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float _time;
        private float _startedAt = -1f;
        private bool _paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }

        /// <summary>The clips sent through PlayOneShot, in order (the stand-in's record of what sounded).</summary>
        public List<AudioClip> OneShots { get; } = new List<AudioClip>();

        /// <summary>Playing from Play until the clip's end (never, when looping), Stop or Pause.</summary>
        public bool isPlaying
        {
            get
            {
                if (_startedAt < 0f || _paused) return false;
                if (loop || clip == null) return clip != null;
                return time < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (_startedAt < 0f || _paused) return _time;
                float t = _time + (Time.time - _startedAt) * pitch;
                return clip != null && loop && clip.length > 0f ? t % clip.length : t;
            }
            set { _time = value; if (_startedAt >= 0f) _startedAt = Time.time; }
        }

        public void Play() { _time = 0f; _startedAt = Time.time; _paused = false; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { Play(); _startedAt = Time.time + delay; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) OneShots.Add(clip); }
        public void Stop() { _startedAt = -1f; _time = 0f; _paused = false; }
        public void Pause() { if (_startedAt < 0f || _paused) return; _time = time; _paused = true; }
        public void UnPause() { if (!_paused) return; _paused = false; _startedAt = Time.time; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
}
