/*
 * A MonoBehaviour that keeps a list of sound options, serialized but hidden in the inspector, and
 * forwards plays to the injected audio manager. A play does nothing when the manager has not been
 * injected. AudioLocationComponent overrides Play with the same forwarding.
 */
using Injection;
using MVC.Managers;
using System.Collections.Generic;
using UnityEngine;
using Managers;

namespace MVC.Modules.Audio
{
    public class AudioComponentBase : MonoBehaviour
    {
        [UnityEngine.SerializeField]
        [UnityEngine.HideInInspector]
        public List<SoundTrackInfo> options;

        [Inject] protected IAudioManager _audioManager;

        public virtual void Play(SoundTrackInfo audioClipInfo)
        {
            if (_audioManager != null)
            {
                _audioManager.Play(audioClipInfo);
            }
        }

        /// <summary>
        /// Plays every option whose ID matches, not only the first. AudioManager starts one load
        /// per ID, so while that load is pending, a later entry with the same ID does not change
        /// what plays.
        /// </summary>
        public virtual void Play(string id)
        {
            foreach (var info in options)
            {
                if (info.ID.Equals(id))
                {
                    Play(info);
                }
            }
        }
    }

    public class AudioLocationComponent : AudioComponentBase
    {
        public override void Play(SoundTrackInfo info)
        {
            if (_audioManager != null)
            {
                _audioManager.Play(info);
            }
        }
    }
}
