/*
 * Holds a pool of GeneralizedAudioSource components on its own GameObject, created by
 * AddAudioSources. AudioManager asks it for a source to play on, checks whether a clip is playing
 * by name, stops the whole pool, or finds the source holding a given clip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MVC.Managers
{
    public class AudioManagerChannel : MonoBehaviour
    {
        [SerializeField]
        List<GeneralizedAudioSource> _audioSources = new List<GeneralizedAudioSource>();

        /// <summary>
        /// Each call adds count more components and gives every one the same fading setting.
        /// </summary>
        public void AddAudioSources(int count, bool fading = false)
        {
            for (int i = 0; i < count; i++)
            {
                var audioSource = gameObject.AddComponent<GeneralizedAudioSource>();
                audioSource.fading = fading;
                _audioSources.Add(audioSource);
            }
        }

        /// <summary>
        /// Returns the pool list itself, so changes made by the caller change the pool.
        /// </summary>
        public List<GeneralizedAudioSource> GetAllAudioSources()
        {
            return _audioSources;
        }

        /// <summary>
        /// Builds a new list on each call, holding the sources that are not playing right now.
        /// </summary>
        public List<GeneralizedAudioSource> GetFreeAudioSources()
        {
            var items = new List<GeneralizedAudioSource>();
            foreach (var item in _audioSources)
            {
                if (!item.isPlaying)
                {
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// A source that finished keeps its clip but no longer plays, so it does not count as a
        /// match.
        /// </summary>
        public bool IsPlaying(string name)
        {
            foreach (var source in _audioSources)
            {
                if (source.isPlaying && source.clip != null && source.clip.name.Equals(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On fading sources Stop starts a fade-out instead of cutting the sound.
        /// </summary>
        public void Stop()
        {
            foreach (var source in _audioSources)
            {
                if (source.isPlaying && source.clip != null)
                {
                    source.Stop();
                }
            }
        }

        /// <summary>
        /// With free set to false, returns the first source whatever its state; music uses this
        /// with its single source. With free set to true, returns the first source that is not
        /// playing. An empty pool or an all-busy pool gives false and null.
        /// </summary>
        public bool TryGetAudioSource(bool free, out GeneralizedAudioSource audioSource)
        {
            if (_audioSources.Count > 0)
            {
                if (!free)
                {
                    audioSource = _audioSources[0];
                    return true;
                }

                foreach (GeneralizedAudioSource source in _audioSources)
                {
                    if (!source.isPlaying)
                    {
                        audioSource = source;
                        return true;
                    }
                }
            }

            audioSource = null;

            return false;
        }

        /// <summary>
        /// Compares clip references regardless of whether the source is playing, and returns the
        /// first match.
        /// </summary>
        public bool TryFindAudioSource(AudioClip audioClip, out GeneralizedAudioSource audioSource)
        {
            foreach (GeneralizedAudioSource source in _audioSources)
            {
                if (source.clip == audioClip)
                {
                    audioSource = source;
                    return true;
                }
            }

            audioSource = null;

            return false;
        }
    }
}
