/*
 * In-level settings window. The music and sound buttons flip the stored settings, and the mute
 * icons follow the settings through OnChange. Quit closes this window and opens the quit window
 * for hill-climb or regular levels.
 */
namespace Traveling.UI.Windows.LevelSettings
{
    using Base.Managers;

    using Injection;

    using DorbeRo.Enums;
    using DorbeRo.Managers;

    using Traveling.HillClimb;

    public class LevelSettingsWindowMediator : BaseWindowMediator<LevelSettingsWindowView, WindowData>
    {
        [Inject]
        private ISettings _settings;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private IInitialFlowManager _initialFlowManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private IHillClimbManager _hillClimbManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.QuitClickEvent += OnQuit;
            Target.SoundClickEvent += OnSound;
            Target.MusicClickEvent += OnMusic;

            _settings.OnChange += OnSettingsChange;
            // Called once so the icons match the settings before any change fires.
            OnSettingsChange();
            // Quit stays hidden until the initial-flow levels are completed.
            Target.QuitEnabled = _initialFlowManager.IsCompletedInitialFlowLevels;

        }

        private void OnSettingsChange()
        {
            // A mute icon shows when its setting is off; only this handler changes the icons.
            Target.MuteMusic.gameObject.SetActive(!_settings.Music);
            Target.MuteSound.gameObject.SetActive(!_settings.Sound);
        }

        private void OnMusic()
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            _settings.SetMusic(!_settings.Music);
        }

        private void OnSound()
        {
            _settings.SetSound(!_settings.Sound);
            _soundManager.Play(AudioNames.TapButtonSound);
        }

        private void OnQuit()
        {
            // Closes first, then opens HILL_CLIMB_LEVEL_QUIT in hill-climb mode or LEVEL_QUIT
            // otherwise, with no data.
            Close();
            _soundManager.Play(AudioNames.TapButtonSound);
            _windowsManager.Open(_hillClimbManager.IsHillClimbGame ? WindowId.HILL_CLIMB_LEVEL_QUIT : WindowId.LEVEL_QUIT, null);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.QuitClickEvent -= OnQuit;
            Target.SoundClickEvent -= OnSound;
            Target.MusicClickEvent -= OnMusic;
            _settings.OnChange -= OnSettingsChange;
        }
    }
}
