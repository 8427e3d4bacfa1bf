/*
 * Wraps the audio manager with clip names taken from an enum and switches the background music
 * when the game state changes. Each clip name maps to a channel by its suffix, and Play and Stop
 * pass the name string and that channel on to the audio manager. Initialize preloads some clips
 * and subscribes PlayMusic and PlayOnMapEnter to state changes, and Dispose unsubscribes both. The
 * enabled flags invert the audio manager's mute flags.
 */
using MVC.Managers;
using System;
using System.Text.RegularExpressions;
using DorbeRo.Enums;
using DorbeRo.Utils;
using DorbeRo;
using Base.Managers;
using Injection;
using Managers;

namespace DorbeRo.Managers
{
    public class SoundManager : Manager, ISoundManager
    {
        [Inject]
        private IAudioManager _audioManager;
        
        [Inject]
        private IGameStateManager _gameStateManager;

        public bool IsSoundEnabled
        {
            get { return !_audioManager.MuteSound; }
            set { _audioManager.MuteSound = !value; }
        }

        public bool IsMusicEnabled
        {
            get { return !_audioManager.MuteMusic; }
            set
            {
                _audioManager.MuteMusic = !value;
                // Enabling music at once plays the current state's track through PlayMusic;
                // disabling only sets the mute flag.
                if (value) {
                    PlayMusic(_gameStateManager.Current);
                }
            }
        }
        
        /// <summary>
        /// Like the sound and music flags, this inverts the mute value, so true
        /// here means FX are enabled.
        /// </summary>
        public bool IsFXEnabled
        {
            get { return !_audioManager.MuteFX; }
            set { _audioManager.MuteFX = !value; }
        }

        public void Play(AudioNames clipName, float volume = 1f, bool loop = false)
        {
            // Throws NotSupportedException for an enum name without a channel suffix, before
            // anything reaches the audio manager.
            _audioManager.Play(clipName.ToString(), GetChannelFromAudioName(clipName), volume, loop);
        }

        public void Stop(AudioNames clipName)
        {
            _audioManager.Stop(clipName.ToString(), GetChannelFromAudioName(clipName));
        }

        public void Stop(AudioClipChannel channel)
        {
            _audioManager.Stop(channel);
        }

        public void Vibrate()
        {
            _audioManager.Vibrate();
        }

        protected override void Initialize()
        {
            base.Initialize();
            PreloadAudioClips();
            
            // Both handlers ignore the state passed in and read the current and previous states
            // from the game state manager.
            _gameStateManager.CHANGE_STATE += PlayMusic;
            _gameStateManager.CHANGE_STATE += PlayOnMapEnter;
        }

        public override void Dispose()
        {
            base.Dispose();

            _gameStateManager.CHANGE_STATE -= PlayMusic;
            _gameStateManager.CHANGE_STATE -= PlayOnMapEnter;
        }

        private void PlayMusic(Base.Managers.GameState state)
        {
            // Stops the track of the state being left, then starts the looping track of the new
            // state. Example: going from Game to Main stops LevelMusic and loops LobbyMusic, and
            // going from Main to HillClimb stops and restarts LobbyMusic.
            if (_gameStateManager.IsPreviousState(GameState.Main) || _gameStateManager.IsPreviousState(GameState.HillClimb)) {
                Stop(AudioNames.LobbyMusic);
            } else if (_gameStateManager.IsPreviousState(GameState.Game)) {
                Stop(AudioNames.LevelMusic);
            }
            if (_gameStateManager.Current.Equals(GameState.Main) || _gameStateManager.Current.Equals(GameState.HillClimb)) {
                Play(AudioNames.LobbyMusic, 1f, true);
            } else if (_gameStateManager.Current.Equals(GameState.Game)) {
                Play(AudioNames.LevelMusic, 1f, true);
            }
        }
        
        private void PlayOnMapEnter(Base.Managers.GameState state)
        {
            // Plays only on a move from Game to Main or HillClimb, at 0.35 volume, alongside the
            // lobby music that PlayMusic starts.
            if (_gameStateManager.IsPreviousState(GameState.Game)) {
                if (_gameStateManager.Current.Equals(GameState.Main) || _gameStateManager.Current.Equals(GameState.HillClimb)) {
                    Play(AudioNames.EnterOnMapSound, 0.35f);
                }
            }
        }

        private void PreloadAudioClips()
        {
            // Clips are preloaded by their enum name string, the same key that Play passes.
            _audioManager.Preload(AudioNames.TapButtonSound.ToString());
            
            //achieve reward sounds
            _audioManager.Preload(AudioNames.RewardCollectedSound.ToString());
            _audioManager.Preload(AudioNames.RewardReceivedStar1Sound.ToString());
            _audioManager.Preload(AudioNames.RewardReceivedStar2Sound.ToString());
            _audioManager.Preload(AudioNames.RewardReceivedStar3Sound.ToString());
            _audioManager.Preload(AudioNames.RewardReceivedAllStarsSparkleSound.ToString());
            _audioManager.Preload(AudioNames.CoinDropSound.ToString());
        }

        /// <summary>
        /// Defines clip type - music, sound or fx - by clip name (if name ends with one of the channel suffixes).
        /// It throws exception whenever it fails while parsing.
        /// </summary>
        private static AudioClipChannel GetChannelFromAudioName(AudioNames clipName)
        {
            var audioName = clipName.ToString();

            AudioClipChannel result;

            // The matched suffix text is converted to AudioClipChannel by EnumConverter, so each
            // suffix the pattern accepts must match a channel name. Example: "TapButtonSound"
            // yields "Sound".
            if (!Regex.IsMatch(audioName, @"(Sound|Music|FX|Effects)$"))
            {
                throw new NotSupportedException(string.Format("Audio name {0} must contains AudioClipChannel name in the end!",
                    clipName));
            }

            var match = Regex.Match(audioName, @"(Sound|Music|FX|Effects)$").ToString();

            result = EnumConverter.ToEnum<AudioClipChannel>(match);

            return result;
        }
    }
}
