/*
 * View for the in-level settings window. The quit, sound and music buttons are relayed as three
 * events through OneListener objects. These are attached in OnEnable and detached in OnDisable, so
 * clicks reach subscribers only while the window is enabled. The two mute images are exposed for
 * the mediator to show or hide.
 */
namespace Traveling.UI.Windows.LevelSettings
{
    using System;

    using Base.UI;

    using UnityEngine;
    using UnityEngine.UI;

    using DorbeRo.UI.Windows;

    public class LevelSettingsWindowView : BaseLevelWindowView
    {
        [SerializeField]
        private ButtonBehaviour _quitButton;
        [SerializeField]
        private ButtonBehaviour _soundButton;
        [SerializeField]
        private ButtonBehaviour _musicButton;
        [SerializeField]
        private ImageOverride _muteSound;
        [SerializeField]
        private ImageOverride _muteMusic;

        private readonly OneListener _quitClickEvent = new OneListener();
        private readonly OneListener _soundClickEvent = new OneListener();
        private readonly OneListener _musicClickEvent = new OneListener();

        public event Action QuitClickEvent { add { _quitClickEvent.Add(value); } remove { _quitClickEvent.Remove(value); } }
        public event Action SoundClickEvent { add { _soundClickEvent.Add(value); } remove { _soundClickEvent.Remove(value); } }
        public event Action MusicClickEvent { add { _musicClickEvent.Add(value); } remove { _musicClickEvent.Remove(value); } }

        /// <summary>
        /// Write-only: setting it false deactivates the whole quit button's GameObject, so it can
        /// neither be seen nor clicked.
        /// </summary>
        public bool QuitEnabled { set { _quitButton.gameObject.SetActive(value); } }

        public ImageOverride MuteSound { get { return _muteSound; } }
        public ImageOverride MuteMusic { get { return _muteMusic; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Each button is bound to its own listener, so the three events never fire for each
            // other's clicks.
            _quitButton.AddClickListener(_quitClickEvent);
            _soundButton.AddClickListener(_soundClickEvent);
            _musicButton.AddClickListener(_musicClickEvent);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _quitButton.RemoveClickListener(_quitClickEvent);
            _soundButton.RemoveClickListener(_soundClickEvent);
            _musicButton.RemoveClickListener(_musicClickEvent);
        }
    }
}
