/*
 * Wraps an audio clip that comes either from a prefab load request or directly as a clip, so
 * callers can poll it, read it and free it in the same way. Whichever field the constructor set
 * decides every member, and a non-null request always takes precedence.
 */
using MVC.Modules.Audio;
using MVC.Unity;
using UnityEngine;

namespace MVC.Managers
{
    public class AudioClipAsync
    {
        public SoundTrackInfo ClipInfo;
        PrefabResult _request;
        AudioClip _clip;

        public AudioClipAsync(SoundTrackInfo info, PrefabResult request)
        {
            ClipInfo = info;
            _request = request;
        }

        public AudioClipAsync(SoundTrackInfo info, AudioClip clip)
        {
            ClipInfo = info;
            _clip = clip;
        }

        /// <summary>
        /// A request is ready once it completes. A direct clip is ready once Unity reports its
        /// audio data as Loaded.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return _request != null
                    ? _request.IsCompleted
                    : _clip.loadState == AudioDataLoadState.Loaded
                    ;
            }
        }

        public AudioClip AudioClip
        {
            get
            {
                return _request != null
                    ? _request.Asset as AudioClip
                    : _clip
                    ;
            }
        }

        /// <summary>
        /// A request-backed clip drops a reference and unloads its request. A direct clip is
        /// unloaded through Resources.
        /// </summary>
        public void Dispose()
        {
            if( _request != null )
            {
                _request.ReleaseAsset();
                _request.Unload(true);
            }
            else
            {
                Resources.UnloadAsset(AudioClip);
            }
        }

        public void Retain()
        {
            _request.RetainAsset();
        }

        public void Release()
        {
            _request.ReleaseAsset();
        }
    }
}
