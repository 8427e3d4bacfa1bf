/*
 * Wraps one Unity AudioSource so that AudioChannel can start it, stop it and give it new clip
 * data. The AudioSource is created on first access and kept disabled while idle.
 */
using UnityEngine;

namespace Match2.Services.Sound
{
    public class AudioSourceController : MonoBehaviour
    {
        private AudioClipData _clipData;
        private AudioSource _source;

        public AudioSource Source
        {
            get
            {
                // The AudioSource is added lazily and disabled, so IsPlaying stays false until
                // Play enables it.
                if (_source != null)
                    return _source;
                
                _source = gameObject.AddComponent<AudioSource>();
                _source.enabled = false;
                return _source;
            }
        }

        public void Play()
        {
            Source.volume = _clipData.volume;
            Source.clip = _clipData.clip;
            Source.loop = _clipData.loop;
            Source.enabled = true;
            Source.Play();
        }

        public void Stop()
        {
            Source.Stop();
            Source.enabled = false;
        }

        public AudioClipData AudioClipData
        {
            get { return _clipData; }
            set
            {
                // Stopping before the swap keeps the old clip from playing on under the new data.
                // The first assignment has nothing to stop.
                if (_clipData != null)
                {
                    Stop();
                }
                _clipData = value;
            }
        }

        public float Volume
        {
            set
            {
                Source.volume = value;
                // A volume of zero disables the source instead of only silencing it.
                Source.enabled = value > 0f;
            }
        }

        public bool IsPlaying => _source != null && _source.isPlaying;
    }
}
