/*
 * Settings view built on PopUpWindowView. It stores click and toggle handlers in OneListener and
 * StateListener fields, exposes them as events, and binds them to the buttons and toggles in
 * OnEnable. Setters push localized texts and toggle states into labels and CustomToggle controls.
 * While enabled, it also keeps Application.runInBackground on.
 */
using Base.UI;

using System;

using TMPro;

using UnityEngine;

using UnityEngine.UI;

using DorbeRo.Common;

using Text = TMPro.TextMeshProUGUI;

namespace DorbeRo.UI.Windows
{
    public class SettingsWindowView : PopUpWindowView
    {
        [SerializeField] private Text _titleLabel;

        [SerializeField] private CustomToggle _soundToggle;
        [SerializeField] private CustomToggle _musicToggle;
        [SerializeField] private CustomToggle _notificationsToggle;

        [SerializeField] private Text _languageButtonText;

        [SerializeField] private LanguageButton _languageButton;
        [SerializeField] private Text _serverIdText;
        [SerializeField] private Text _emailSupportText;
        [SerializeField] private Text _notificationLabelText;
        [SerializeField] private Text _buildInfoText;

        [SerializeField] private ButtonLabel _facebookButton;
        [SerializeField] private ButtonLabel _rateButton;
        [SerializeField] private ButtonLabel _supportButton;

        [SerializeField] private Text _coinText;
        [SerializeField] private GameObject _coinObject;

        [SerializeField] private GameObject _fbScreen;
        [SerializeField] private GameObject _mainScreen;

        [SerializeField] private GameObject _endScreen;

        /// <summary>
        /// Handlers live in these fields, so subscriptions made through the events survive the view
        /// being disabled and enabled again.
        /// </summary>
        private readonly OneListener _rateListener = new OneListener();
        private readonly OneListener _languagesListener = new OneListener();
        private readonly OneListener _supportListener = new OneListener();
        private readonly OneListener _changeNameListener = new OneListener();
        private readonly OneListener _facebookListener = new OneListener();
        private readonly OneListener _policyListener = new OneListener();
        /// <summary>
        /// Unlike the button events, the toggle events carry the new bool state.
        /// </summary>
        private readonly StateListener<bool> _musicListener = new StateListener<bool>();
        private readonly StateListener<bool> _soundListener = new StateListener<bool>();
        private readonly StateListener<bool> _notificationsListener = new StateListener<bool>();

        public event Action RATE_US_CLICK
        {
            add => _rateListener.Add(value);
            remove => _rateListener.Remove(value);
        }

        public event Action LANGUAGES_CLICK
        {
            add => _languagesListener.Add(value);
            remove => _languagesListener.Remove(value);
        }

        public event Action SUPPORT_CLICK
        {
            add => _supportListener.Add(value);
            remove => _supportListener.Remove(value);
        }

        public event Action CHANGE_NAME_CLICK
        {
            add => _changeNameListener.Add(value);
            remove => _changeNameListener.Remove(value);
        }

        public event Action FB_CONNECT_CLICK
        {
            add => _facebookListener.Add(value);
            remove => _facebookListener.Remove(value);
        }

        public event Action POLICY_CLICK
        {
            add => _policyListener.Add(value);
            remove => _policyListener.Remove(value);
        }

        public event Action<bool> MUSIC_CLICK
        {
            add => _musicListener.Add(value);
            remove => _musicListener.Remove(value);
        }

        public event Action<bool> SOUND_CLICK
        {
            add => _soundListener.Add(value);
            remove => _soundListener.Remove(value);
        }

        public event Action<bool> NOTIFICATIONS_CLICK
        {
            add => _notificationsListener.Add(value);
            remove => _notificationsListener.Remove(value);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            UIUtils.AddClickListener(_facebookButton, _facebookListener);
            UIUtils.AddClickListener(_rateButton, _rateListener);
            UIUtils.AddClickListener(_supportButton, _supportListener);
            UIUtils.AddClickListener(_languageButton, _languagesListener);

            UIUtils.AddValueListener(ref _musicToggle, _musicListener);
            UIUtils.AddValueListener(ref _soundToggle, _soundListener);
            UIUtils.AddValueListener(ref _notificationsToggle, _notificationsListener);

            // runInBackground is true only while this view is enabled, so the app keeps updating
            // if focus leaves it meanwhile. OnDisable then sets it to false rather than restoring
            // an earlier value.
            Application.runInBackground = true;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            UIUtils.RemoveAllClickListeners(_facebookButton);
            UIUtils.RemoveAllClickListeners(_rateButton);
            UIUtils.RemoveAllClickListeners(_supportButton);

            // Clicks on the language button are removed here and added again in OnEnable.
            UIUtils.RemoveAllClickListeners(_languageButton);

            // Value listeners are removed from each CustomToggle's inner Toggle, although they
            // were added through the CustomToggle itself.
            UIUtils.RemoveAllValueListeners(_musicToggle.Toggle);
            UIUtils.RemoveAllValueListeners(_soundToggle.Toggle);
            UIUtils.RemoveAllValueListeners(_notificationsToggle.Toggle);

            Application.runInBackground = false;
        }

        public string TitleLabel { set => _titleLabel.text = value; }

        public string FacebookButtonText { set => _facebookButton.Text = value; }

        public string RateButtonText { set => _rateButton.Text = value; }

        public string SupportButtonText { set => _supportButton.Text = value; }

        public string EmailText { set => _emailSupportText.text = value; }

        public string PolicyButtonText { set => _serverIdText.text = value; }

        public string LanguageButtonLabel { set => _languageButtonText.text = value; }

        public string NotificationLabelText { set => _notificationLabelText.text = value; }

        public string BuildInfoText { set => _buildInfoText.text = value; }

        /// <summary>
        /// Exposed so the mediator can hide the Facebook button in the HillClimb state.
        /// </summary>
        public Button FacebookButton => _facebookButton;

        /// <summary>
        /// Toggle states are written directly, with no inversion.
        /// </summary>
        public bool MusicEnable { set => _musicToggle.IsOn = value; }

        public bool SoundEnable { set => _soundToggle.IsOn = value; }

        public bool NotificationsEnable { set => _notificationsToggle.IsOn = value; }

        public Text CoinsText => _coinText;

        public GameObject CoinsObject => _coinObject;
    }
}
