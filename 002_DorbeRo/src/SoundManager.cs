/*
 * Plays looping background music and one-shot sound effects for the whole game from one persistent
 * instance. Clips are found by string id in an AudioSavePath asset loaded from Resources. Found
 * clips go into a dictionary that music and effects share, so a repeated id skips the search.
 * Music plays on the AudioSource on the manager's own object, and its volume changes through
 * tweens that FadeBackgroundMusic scales per scene. Effects play on a separate source that is
 * created on first use. The player's music and sound settings are checked each time playback would
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TelreVex.MagicBakery;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    /// <summary>
    /// Duration of the fade-in when a track starts and of the fade-out when music is disabled, and
    /// of FadeOutMusic's fade.
    /// </summary>
    private const float TIME_FADE_AUDIO = 1.5f;
    private const float HalfVolume = 0.5f;
    /// <summary>
    /// Clip cache keyed by id. Entries are added on the first request for an id and are never
    /// removed.
    /// </summary>
    private readonly Dictionary<string, AudioClip> _audioClips = new Dictionary<string, AudioClip>();
    private AudioSource _backAudio;
    private AudioSavePath _audio;
    private AudioSource _sfxAudio;
    /// <summary>
    /// Target music volume before the per-scene scaling: 1 normally, 0.5 after
    /// SetHalfVolumeBackMusic(true).
    /// </summary>
    private float _volumeMusic = 1f;
    private float _fadingTutorialDuration = 0.7f;

    private SoundManager()
    {
    }

    public static SoundManager Instance
    {
        get
        {
            // If no instance is set, this first searches the loaded scenes. Only if none exists
            // does it create a new object and add the AudioSource that BackAudio later configures.
            if (_instance == null)
            {
                _instance = (SoundManager) FindObjectOfType(typeof(SoundManager));

                if (_instance == null)
                {
                    _instance = new GameObject("SoundManager").AddComponent<SoundManager>();
                    _instance.gameObject.AddComponent<AudioSource>();
                }

                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // A second copy, such as one placed in a newly loaded scene, destroys its own object so
        // the first instance and its playing music survive.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(_instance);
        }
    }

    private AudioSource BackAudio
    {
        get
        {
            // On first access the object's AudioSource is set up for music: silent and looping, so
            // the fades can raise it from zero.
            if (_backAudio == null)
            {
                _backAudio = gameObject.GetComponent<AudioSource>();
                _backAudio.volume = 0;
                _backAudio.loop = true;
            }

            return _backAudio;
        }
    }

    AudioSavePath AudioMagic
    {
        get
        {
            _audio = _audio ? _audio : Resources.Load<AudioSavePath>("ScriptableObject/AudioSavePath");
            return _audio;
        }
    }

    private void PlayBackMusic(string nameAudioClip)
    {
        // Kills any running fade first, so the Stop from an earlier fade-out cannot cut off the
        // new track.
        BackAudio.DOKill();

        AudioClip audioClip;
        if (!_audioClips.ContainsKey(nameAudioClip))
        {
            audioClip = AudioMagic.audio.Find(x => x.id == nameAudioClip).audioClip;
            _audioClips.Add(nameAudioClip, audioClip);
        }
        else
        {
            audioClip = _audioClips[nameAudioClip];
        }

        // Starting from silence makes the new clip fade in instead of jumping to full volume.
        BackAudio.volume = 0;
        BackAudio.clip = audioClip;

        if (PlayerProgressManager.Instance.progress.projectSettings.music)
        {
            BackAudio.Play();
            FadeBackgroundMusic(_volumeMusic, TIME_FADE_AUDIO);
        }
        else
        {
            BackAudio.DOFade(0, TIME_FADE_AUDIO).OnComplete(() => { BackAudio.Stop(); });
        }
    }

    public void PlaySfxSound(string nameAudioClip)
    {
        // The effect source gets its own new object, so its clip and volume stay separate from the
        // music.
        if (_sfxAudio == null)
        {
            _sfxAudio = new GameObject().AddComponent<AudioSource>();
            _sfxAudio.name = "sfxAudio";
            _sfxAudio.volume = 1;
        }

        AudioClip audioClip;
        if (!_audioClips.ContainsKey(nameAudioClip))
        {
            audioClip = AudioMagic.audio.Find(x => x.id == nameAudioClip).audioClip;
            _audioClips.Add(nameAudioClip, audioClip);
        }
        else
        {
            audioClip = _audioClips[nameAudioClip];
        }

        // The clip is still fetched and cached when sound is off; only the playback is skipped.
        // PlayOneShot lets effects overlap on this single source.
        if (PlayerProgressManager.Instance.progress.projectSettings.sound)
        {
            _sfxAudio.PlayOneShot(audioClip);
        }
    }

    public void PlaySfxSound(string nameAudioClip, float delay)
    {
        // The coroutine runs on this manager, so the sound setting is checked when the sound
        // plays, not when it is scheduled.
        StartCoroutine(AudioDelay(nameAudioClip, delay));
    }

    IEnumerator AudioDelay(string nameAudio, float secondsToWait)
    {
        yield return new WaitForSeconds(secondsToWait);
        PlaySfxSound(nameAudio);
    }

    public void TurnMusic()
    {
        // A game scene takes precedence. Otherwise HillClimbManager's flag selects the Christmas
        // track, and in every other case the lobby track plays.
        string audioClip = LoaderScene.Instance.IsSceneGame
            ? SoundConstants.LVL_MUSIC
            : HillClimbManager.IsHillClimbGame
                ? SoundConstants.CHRISTMAS_MUSIC
                : SoundConstants.LOBBY_MUSIC;
        BackAudio.volume = HalfVolume;
        PlayBackMusic(audioClip);
    }

    public void FadeOutMusic()
    {
        // This sets the volume to zero and fades it up to the scaled full volume; _volumeMusic is
        // not used here.
        BackAudio.volume = 0;
        FadeBackgroundMusic(1, TIME_FADE_AUDIO);
    }

    public void PausedMusic(bool paused)
    {
        // Returns immediately when music is disabled, so pausing neither stops nor restarts music
        // the player has turned off.
        if (BackAudio == null || !PlayerProgressManager.Instance.progress.projectSettings.music)
        {
            return;
        }

        if (paused)
        {
            // HalfVolume (0.5) serves here as the fade duration in seconds.
            BackAudio.DOFade(0, HalfVolume)
                     .OnComplete(() => { BackAudio.Stop(); });
        }
        else
        {
            BackAudio.DOKill();
            BackAudio.Play();
            FadeBackgroundMusic(_volumeMusic, _fadingTutorialDuration);
        }
    }

    public void ResetVolumeMusic()
    {
        _volumeMusic = 1;
    }

    public void FadeMusic(bool enable)
    {
        // Fades without stopping the source, so fading back in resumes the same playback.
        float endVolume = enable ? _volumeMusic : 0;
        FadeBackgroundMusic(endVolume, _fadingTutorialDuration);
    }

    public void SetHalfVolumeBackMusic(bool enable)
    {
        // The new target is stored, so later FadeMusic, PausedMusic and PlayBackMusic calls keep
        // the halved level.
        _volumeMusic = enable ? HalfVolume : 1f;
        FadeBackgroundMusic(_volumeMusic, _fadingTutorialDuration);
    }

    private void FadeBackgroundMusic(float destinationVolume, float fadeTime)
    {
        // The target is scaled by scene. For example, a destinationVolume of 0.5 becomes 0.35 in
        // Game, 0.125 in HillClimb and stays 0.5 elsewhere.
        switch (LoaderScene.Instance.CurrentSceneName)
        {
            case "Game":
                BackAudio.DOFade(destinationVolume * .7f,
                                 fadeTime);
                break;
            case "HillClimb":
                BackAudio.DOFade(destinationVolume * .25f,
                                 fadeTime);
                break;
            default:
                BackAudio.DOFade(destinationVolume,
                                 fadeTime);
                break;
        }
    }
}
