/*
 * Wraps one Unity AudioSource, created on first use, and adds an optional crossfade. When fading,
 * Stop moves the current source into _fadingSources and detaches it, so the next clip plays on a
 * fresh source. Meanwhile Update lowers the old sources at 0.67 per second, destroys them near
 * silence, and raises the current source to the target volume at 0.33 per second. From 1 to
 * silence therefore takes about 1.5 seconds, and from 0 to 1 about 3 seconds. SetAudioClip retains
 * the AudioClipAsync it is given and releases the previous one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MVC.Managers
{
    public sealed class GeneralizedAudioSource : MonoBehaviour
    {
        const float FadingInSpeed = 0.33f;
        const float FadingOutSpeed = 0.67f;

        AudioClipAsync _audioClipAsync;
        float _volume;
        bool _fading;
        AudioSource _source;
        List<AudioSource> _fadingSources = new List<AudioSource>();

        public AudioClip clip {
            get {
                CreateSourceIfNeeded();

                return _source.clip;
            }

            private set {
                CreateSourceIfNeeded();
                _source.clip = value;
            }
        }        
        
        /// <summary>
        /// Releases the previous clip before keeping the new one, so each AudioClipAsync is
        /// retained once per source that holds it. Passing null only releases.
        /// </summary>
        public void SetAudioClip( AudioClipAsync audioClipAsync )
        {
            if(_audioClipAsync != null)
                _audioClipAsync.Release();
            
            _audioClipAsync = audioClipAsync;
            if( audioClipAsync == null )
                return;

            clip = _audioClipAsync.AudioClip;
            _audioClipAsync.Retain();
        }

        /// <summary>
        /// Releases the held clip when the component is destroyed.
        /// </summary>
        void OnDestroy()
        {
            SetAudioClip( null );
        }

        /// <summary>
        /// The value is clamped to 0..1. A non-fading source takes it at once; a fading source
        /// treats it as the target that Update ramps toward.
        /// </summary>
        public float volume {
            get {
                return _volume;
            }

            set {
                _volume = Mathf.Clamp(value, 0, 1);
                if (!_fading) {
                    CreateSourceIfNeeded();
                    _source.volume = _volume;
                }

                // Zero volume disables the source. A fading source that has no inner source yet
                // keeps only the target; Play applies it later.
                if (_source != null)
                    _source.enabled = _volume > 0;
            }
        }        
        
        public bool loop {
            get {
                CreateSourceIfNeeded();

                return _source.loop;
            }

            set {
                CreateSourceIfNeeded();
                _source.loop = value;
            }
        }        
        
        public float time {
            get {
                CreateSourceIfNeeded();
                return _source.time;
            }

            set {
                CreateSourceIfNeeded();
                _source.time = value;
            }
        }

        public bool isPlaying {
            get {
                CreateSourceIfNeeded();

                return _source.isPlaying;
            }
        }

        /// <summary>
        /// Turning fading off snaps the current source to the target volume and destroys all
        /// fading-out sources at once.
        /// </summary>
        public bool fading {
            get { return _fading; }
            set {
                _fading = value;
                if (!_fading) {
                    if (_source != null) {
                        _source.volume = volume;
                    }

                    foreach (var source in _fadingSources) {
                        Destroy(source);
                    }
                    _fadingSources.Clear();
                }
            }
        }

        /// <summary>
        /// A new source starts disabled; Play enables it.
        /// </summary>
        void CreateSourceIfNeeded()
        {
            if (_source == null) {
                _source = gameObject.AddComponent<AudioSource>();
                _source.enabled = false;
            }
        }

        /// <summary>
        /// When fading, a source still fading out with the same clip name and loop flag is taken
        /// back instead of starting over. For example, replaying music track A while it fades out
        /// destroys the fresh source and keeps the old one, which continues from its position and
        /// is ramped back up. In that case the time set on the fresh source is lost.
        /// </summary>
        public void Play()
        {
            if(fading) {
                // Walks backwards so RemoveAt does not skip entries. Sources whose clip is gone
                // are simply dropped.
                for(var i = _fadingSources.Count-1; i >=0 ; i--) {
                    if(null == _fadingSources[i].clip) {
                        _fadingSources.RemoveAt(i);
                        continue;
                    }
                    if(_fadingSources[i].clip.name == this.clip.name && _fadingSources[i].loop == this.loop) {
                        Destroy(_source);
                        _source = _fadingSources[i];
                        _fadingSources.RemoveAt(i);
                        return;
                    }
                }
            }
            CreateSourceIfNeeded();

            _source.enabled = true;
            // A fading source starts silent and reaches the target through Update.
            _source.volume = _fading ? 0 : volume;
            _source.Play();
        }

        /// <summary>
        /// A fading source keeps playing and is handed to the fade-out list; _source becomes null,
        /// so the next access creates a new source. A source that is not playing is left alone.
        /// </summary>
        public void Stop()
        {
            CreateSourceIfNeeded();

            if( isPlaying )
            {
                if( _fading )
                {
                    _fadingSources.Add( _source );
                    _source = null;
                }
                else
                {
                    _source.Stop();
                    _source.enabled = false;
                }
            }
        }

        void Update()
        {
            if( fading ) {
                float volumeSpeed = FadingOutSpeed * Time.deltaTime;

                // удаляем затухшие источники
                var index = 0;
                // The index only advances when an entry stays, because RemoveAt shifts the next
                // entry into the current slot. At 60 frames per second each step lowers the volume
                // by about 0.011.
                while (index < _fadingSources.Count) {
                    if (_fadingSources[index].volume <= volumeSpeed) {
                        _fadingSources[index].Stop();
                        _fadingSources[index].enabled = false;
                        Destroy(_fadingSources[index]);
                        _fadingSources.RemoveAt(index);
                    }
                    else {
                        _fadingSources[index].volume -= volumeSpeed;
                        index++;
                    }
                }

                // набирание громкости
                if (_source != null && System.Math.Abs(_source.volume - volume) > 0.0001f) {
                    if (_source.volume < volume) {
                        float volumeSpeedUp = FadingInSpeed * Time.deltaTime;
#pragma warning disable 0618
                        _source.volume = System.Math.Min(volume, _source.volume + volumeSpeedUp);
#pragma warning restore 0618
                    }
                    else if (_source.volume > volume) {
#pragma warning disable 0618
                        _source.volume = System.Math.Max(volume, _source.volume - volumeSpeed);
#pragma warning restore 0618
                    }
                }
            }

            // The ramp above runs first, so a fading source that Play started at volume 0 has
            // already risen by one step by the time it reaches this check, and is not disabled. A
            // source that is silent or finished is disabled until Play re-enables it.
            if (_source != null && _source.enabled) {
                if (_source.volume <= float.Epsilon || !_source.isPlaying) {
                    _source.enabled = false;
                }
            }
        }
    }
}
