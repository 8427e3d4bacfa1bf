/*
 * Settings window view on BaseWindowView. It turns button clicks and toggle changes into events
 * for a mediator and exposes null-tolerant properties for labels and toggle states. Each event
 * keeps its handlers in a OneListener field; OnEnable attaches those listeners to the buttons and
 * toggles, and OnDisable removes all their listeners. Music and sound toggles are stored inverted,
 * so a toggle that is on means disabled, while notifications map directly.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.UI.Common;

namespace DorbeRo.UI.Windows
{
    public class SettingsWindowView : BaseWindowView
    {
        [Header("BUTTONS")]
        [SerializeField] private ButtonLabel _facebookButton;
        [SerializeField] private GameObject _coinsObject;
        [SerializeField] private TextOverride _coinsText;
        [SerializeField] private ButtonLabel _rateButton;
        [SerializeField] private ButtonLabel _supportButton;
        [SerializeField] private ButtonLabel _changeNameButton;
        [SerializeField] private ButtonLabel _privacyPolicyButton;
        [SerializeField] private ButtonLabel _languageButton;
        
        [Header("TOGGLES")]
        [SerializeField] private ToggleOverride _musicToggle;
        [SerializeField] private ToggleOverride _soundToggle;
        [SerializeField] private ToggleOverride _notificationsToggle;

        [Header("FOOTER")]
        [SerializeField] private TextOverride _notificationLabelText;
        [SerializeField] private TextOverride _buildInfo;

        /// <summary>
        /// Each listener field sits beside the event that forwards add and remove to it, so
        /// subscriptions persist across disable and enable.
        /// </summary>
        private readonly OneListener _facebookConnectClick = new OneListener();
        public event Action FB_CONNECT_CLICK
        {
            add { _facebookConnectClick.Add(value); }
            remove { _facebookConnectClick.Remove(value); }
        }
        
        private readonly OneListener _rateUsClick = new OneListener();
        public event Action RATE_US_CLICK
        {
            add { _rateUsClick.Add(value); }
            remove { _rateUsClick.Remove(value); }
        }
        
        private readonly OneListener _supportClick = new OneListener();
        public event Action SUPPORT_CLICK
        {
            add { _supportClick.Add(value); }
            remove { _supportClick.Remove(value); }
        }
        
        private readonly OneListener _changeNameClick = new OneListener();
        public event Action CHANGE_NAME_CLICK
        {
            add { _changeNameClick.Add(value); }
            remove { _changeNameClick.Remove(value); }
        }
        
        private readonly OneListener _policyClick = new OneListener();
        public event Action POLICY_CLICK
        {
            add { _policyClick.Add(value); }
            remove { _policyClick.Remove(value); }
        }
        
        private readonly OneListener _languagesListener = new OneListener();
        public event Action LANGUAGES_CLICK
        {
            add { _languagesListener.Add(value); }
            remove { _languagesListener.Remove(value); }
        }
        
        /// <summary>
        /// Toggles use OneListener&lt;bool&gt;, which passes the new toggle state to handlers.
        /// </summary>
        private readonly OneListener<bool> _musicListener = new OneListener<bool>();
        public event Action<bool> MUSIC_CLICK
        {
            add { _musicListener.Add(value); }
            remove { _musicListener.Remove(value); }
        }
        
        private readonly OneListener<bool> _soundListener = new OneListener<bool>();
        public event Action<bool> SOUND_CLICK
        {
            add { _soundListener.Add(value); }
            remove { _soundListener.Remove(value); }
        }
        
        private readonly OneListener<bool> _notificationsListener = new OneListener<bool>();
        public event Action<bool> NOTIFICATIONS_CLICK
        {
            add { _notificationsListener.Add(value); }
            remove { _notificationsListener.Remove(value); }
        }

        public GameObject CoinsObject { get { return _coinsObject; } }
        public TextOverride CoinsText => _coinsText;
        public ButtonLabel FacebookButton => _facebookButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            _facebookButton.AddClickListener(_facebookConnectClick);
            _rateButton.AddClickListener(_rateUsClick);
            _supportButton.AddClickListener(_supportClick);
            _changeNameButton.AddClickListener(_changeNameClick);
            _privacyPolicyButton.AddClickListener(_policyClick);
            _languageButton.AddClickListener(_languagesListener);
            _musicToggle.AddToggleListener(_musicListener);
            _soundToggle.AddToggleListener(_soundListener);
            _notificationsToggle.AddToggleListener(_notificationsListener);
        }

        /// <summary>
        /// RemoveAllClickListeners and RemoveAllToggleListeners clear every listener on each
        /// control, not only the ones added in OnEnable.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            
            _facebookButton.RemoveAllClickListeners();
            _rateButton.RemoveAllClickListeners();
            _supportButton.RemoveAllClickListeners();
            _changeNameButton.RemoveAllClickListeners();
            _privacyPolicyButton.RemoveAllClickListeners();
            _languageButton.RemoveAllClickListeners();
            _musicToggle.RemoveAllToggleListeners();
            _soundToggle.RemoveAllToggleListeners();
            _notificationsToggle.RemoveAllToggleListeners();
        }
        
        /// <summary>
        /// Text properties tolerate an unassigned reference: the getter then returns an empty
        /// string and the setter does nothing.
        /// </summary>
        public string FacebookButtonText
        {
            get { return _facebookButton != null ? _facebookButton.Text : string.Empty; }
            set
            {
                if (_facebookButton != null)
                    _facebookButton.Text = value;
            }
        }
        
        public string RateButtonText
        {
            get { return _rateButton != null ? _rateButton.Text : string.Empty; }
            set
            {
                if (_rateButton != null)
                    _rateButton.Text = value;
            }
        }
        
        public string SupportButtonText
        {
            get { return _supportButton != null ? _supportButton.Text : string.Empty; }
            set
            {
                if (_supportButton != null)
                    _supportButton.Text = value;
            }
        }
        
        public string ChangeNameButtonText
        {
            get { return _changeNameButton != null ? _changeNameButton.Text : string.Empty; }
            set
            {
                if (_changeNameButton != null)
                    _changeNameButton.Text = value;
            }
        }
        
        public string PolicyButtonText
        {
            get { return _privacyPolicyButton != null ? _privacyPolicyButton.Text : string.Empty; }
            set
            {
                if (_privacyPolicyButton != null)
                    _privacyPolicyButton.Text = value;
            }
        }
        
        public string LanguageButtonLabel
        {
            get { return _languageButton != null ? _languageButton.Text : string.Empty; }
            set
            {
                if (_languageButton != null)
                    _languageButton.Text = value;
            }
        }

        /// <summary>
        /// Music uses an inverted mapping, where enabled music is a toggle that is off. Setting
        /// true writes isOn false, and reading then returns true; an unassigned toggle reads as
        /// false.
        /// </summary>
        public bool MusicEnable
        {
            get
            {
                return _musicToggle != null && !_musicToggle.isOn;
            }
            set
            {
                if (_musicToggle == null)
                    return;
        
                var ison = !value;
                // isOn is assigned only when it differs from the current state.
                if (_musicToggle.isOn != ison)
                    _musicToggle.isOn = ison;
            }
        }
        
        public bool SoundEnable
        {
            get
            {
                return _soundToggle != null && !_soundToggle.isOn;
            }
            set
            {
                if (_soundToggle == null)
                    return;
        
                var ison = !value;
                if (_soundToggle.isOn != ison)
                    _soundToggle.isOn = ison;
            }
        }
        
        /// <summary>
        /// Unlike music and sound, the notifications toggle maps directly, so on means enabled.
        /// </summary>
        public bool NotificationsEnable
        {
            get
            {
                return _notificationsToggle != null && _notificationsToggle.isOn;
            }
            set
            {
                if (_notificationsToggle == null)
                    return;
        
                var isOn = value;
                if (_notificationsToggle.isOn != isOn)
                    _notificationsToggle.isOn = isOn;
            }
        }
        
        public string NotificationLabelText
        {
            get { return _notificationLabelText != null ? _notificationLabelText.text : string.Empty; }
            set
            {
                if (_notificationLabelText != null)
                    _notificationLabelText.text = value;
            }
        }
        
        public string BuildInfoText
        {
            get { return _buildInfo != null ? _buildInfo.text : string.Empty; }
            set
            {
                if (_buildInfo != null)
                    _buildInfo.text = value;
            }
        }
    }
}
