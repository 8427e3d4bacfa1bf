/*
 * Holds the player's music, sound, notification and language choices, saves and restores them as a
 * SettingsSaveDTO, and pushes them to the sound manager, the Match2 mute flag and the localization
 * manager. Each Set method acts only when the value differs: it stores the value, forwards it and
 * raises OnChange once. Loading a save or resetting only assigns the properties. The sound manager
 * and the Match2 flag get those values when Init calls UpdateManagers, so a save applied after
 * Init is not forwarded to them.
 */
using Managers;
using Injection;
using Match2;
using DorbeRo.Traveling.Services;

namespace DorbeRo.Managers
{
    public class SettingsManager : IInitializeManager, ISavableManager, ISettings
    {
        #region Inject

        [Inject] private ITBLocalizationManager _localizationManager;
        [Inject] private ISoundManager _soundManager;
        [Inject] private LanguageService _languageService;

        #endregion

        private bool _needToResetLanguage = false;
        
        /// <summary>
        /// Backs OnChange; subscribers are added and removed through the event accessors below.
        /// </summary>
        private readonly OneListener _changeListener = new OneListener();

        public event System.Action OnChange
        {
            add => _changeListener.Add(value);
            remove => _changeListener.Remove(value);
        }

        public bool Music { get; set; }

        public bool Sound { get; set; }

        public bool Notifications {get; set; }

        public GameLanguage Language { get; set; }

        public void Init()
        {
            if (_needToResetLanguage)
            {
                _needToResetLanguage = false;
            }
            
            // Forwards the current sound and music values; Language is not sent here, only through
            // SetLanguage.
            UpdateManagers();
        }

        public void SetMusic(bool value)
        {
            // Setting the same value again does nothing and raises no OnChange.
            if (Music != value)
            {
                Music = value;
                
                _soundManager.IsMusicEnabled = value;
                _changeListener.Invoke();
            }
        }

        public void SetSound(bool value)
        {
            if (Sound != value)
            {
                Sound = value;
                
                _soundManager.IsSoundEnabled = value;
                // Match2 uses a mute flag, so its value is the inverse of Sound.
                Match2Events.IsSoundsMuted = !value;
                _changeListener.Invoke();
            }
        }

        public void SetNotifications(bool value)
        {
            if (Notifications != value)
            {
                Notifications = value;
                _changeListener.Invoke();
            }
        }

        public void SetLanguage(GameLanguage value)
        {
            if (Language != value)
            {
                Language = value;
                _localizationManager.Language = value;
                _changeListener.Invoke();
            }
        }

        private void UpdateManagers()
        {
            _soundManager.IsMusicEnabled = Music;
            _soundManager.IsSoundEnabled = Sound;
            Match2Events.IsSoundsMuted = !Sound;
        }

        #region ISavableManager

        /// <summary>
        /// Defaults are everything on and the language chosen by the language service; no OnChange
        /// is raised.
        /// </summary>
        public void Reset()
        {
            Music = true;
            Sound = true;
            Notifications = true;
            Language = _languageService.GetDefaultGameLanguage();
            _needToResetLanguage = true;
        }

        public object GetSaveDTO()
        {
            return new SettingsSaveDTO
            {
                Music = Music,
                Sound = Sound,
                Notifications = Notifications,
                Language = Language
            };
        }

        public void ApplySaveDTO(object save)
        {
            if (save is SettingsSaveDTO dto)
            {
                Music = dto.Music;
                Sound = dto.Sound;
                Notifications = dto.Notifications;
                Language = dto.Language;
            }
            else
            {
                // Any other save object, including null, falls back to the defaults.
                Reset();
            }
        }

        #endregion
    }
}
