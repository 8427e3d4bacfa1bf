/*
 * Binds the settings window to game services. Mediate subscribes to the view's click events, and
 * ShowStart subscribes to settings, localization and social-login changes before filling the view;
 * HideEnd undoes those subscriptions. Toggles write the music, sound and notification settings.
 * Buttons open the languages window, the privacy page, a prefilled support email, the rating
 * prompt, or the social service's Facebook button handling. A reported social connection closes
 * the window.
 */
using Base.Managers;

using BaseProject.Assets.Scripts.Base.UI.Components.Services.Social;

using Injection;

using PaperPlaneTools;

using UnityEngine;
using UnityEngine.Networking;

using DorbeRo.Constants;

using DorbeRo.Enums;

using DorbeRo.Managers;

using DorbeRo.Traveling.Services;

namespace DorbeRo.UI.Windows
{
    public class SettingsWindowMediator : global::Traveling.UI.Windows.BaseWindowMediator<SettingsWindowView, WindowData>
    {
        [Inject] private ITBLocalizationManager _localizationManager = default;

        [Inject] private ISpriteManager _spriteManager = default;

        [Inject] private ISocialManager _socialManager = default;

        [Inject] private ISoundManager _soundManager = default;

        [Inject] private IPlayerManager _playerManager = default;

        [Inject] private ISettings _settings = default;

        [Inject] private ILocalDataManager _localDataManager = default;

        [Inject] private IInventoryManager _inventoryManager = default;

        [Inject] private INetworkManager _networkManager = default;

        [Inject] private IConfirmationWindowService _confirmationWindowService = default;

        [Inject] private ISocialService _socialService = default;

        [Inject] private IGameStateManager _gameStateManager = default;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            // In the HillClimb game state the Facebook button is hidden, but its click handler is
            // still subscribed below.
            if (_gameStateManager.Current == DorbeRo.Managers.GameState.HillClimb)
            {
                Target.FacebookButton.gameObject.SetActive(false);
            }

            Target.FB_CONNECT_CLICK += OnFacebookConnectClick;
            Target.RATE_US_CLICK += OnRateClick;
            Target.SUPPORT_CLICK += OnSupportClick;
            Target.CHANGE_NAME_CLICK += OnChangeNameClick;
            Target.POLICY_CLICK += OnPolicyClick;
            Target.LANGUAGES_CLICK += OnLanguagesClick;
            Target.SOUND_CLICK += OnSoundClick;
            Target.MUSIC_CLICK += OnMusicClick;
            Target.NOTIFICATIONS_CLICK += OnNotificationsClick;
        }


        public override void UnMediate()
        {
            base.UnMediate();

            Target.FB_CONNECT_CLICK -= OnFacebookConnectClick;
            Target.RATE_US_CLICK -= OnRateClick;
            Target.SUPPORT_CLICK -= OnSupportClick;
            Target.CHANGE_NAME_CLICK -= OnChangeNameClick;
            Target.POLICY_CLICK -= OnPolicyClick;
            Target.LANGUAGES_CLICK -= OnLanguagesClick;
            Target.SOUND_CLICK -= OnSoundClick;
            Target.MUSIC_CLICK -= OnMusicClick;
            Target.NOTIFICATIONS_CLICK -= OnNotificationsClick;
        }

        public override void ShowStart()
        {
            base.ShowStart();

            // Any settings change re-runs SetData, which refreshes the texts, the toggles and the
            // coin badge.
            _settings.OnChange += SetData;
            _localizationManager.OnChange += SetLocalizations;
            _socialManager.OnChange += SetLocalizations;
            // Both social handlers run on a connection change: the labels switch between Connect
            // and Disconnect, and then the window closes if a connection now exists.
            _socialManager.OnChange += CloseOnFacebookConnect;

            SetData();
        }

        public override void HideEnd()
        {
            base.HideEnd();

            _settings.OnChange -= SetData;
            _localizationManager.OnChange -= SetLocalizations;
            _socialManager.OnChange -= SetLocalizations;
            _socialManager.OnChange -= CloseOnFacebookConnect;
        }

        private void SetData()
        {
            SetLocalizations();
            SetBaseParams();
            SetFBBUtton();
        }

        private void SetFBBUtton()
        {
            // The coin count shown is the configured reward for logging in. The badge is visible
            // only while the inventory has no SocialConnect entry, so it disappears once that item
            // is granted.
            Target.CoinsText.text = _localDataManager.Config.coinLogInFB.ToString();
          
            Target.CoinsObject.SetActive(!_inventoryManager.Inventory.ContainsKey(GeneralItemId.SocialConnect));
        }

        private void SetLocalizations()
        {
            Target.TitleLabel = _localizationManager.Localize("SettingsPopUpTitle");
            Target.FacebookButtonText = _localizationManager.Localize(_socialManager.IsConnected ? "Disconnect" : "Connect");
            Target.RateButtonText = _localizationManager.Localize("RateUs");
            Target.SupportButtonText = _localizationManager.Localize("Support");
            Target.PolicyButtonText = _localizationManager.Localize("SettingsPopUpPrivacyPolicy");
            Target.LanguageButtonLabel = _localizationManager.Localize("Language");
            Target.NotificationLabelText = _localizationManager.Localize("SettingsPopUpNotification");

            // The build number is fixed at 0, so with a version of 1.4 the label reads "Build:
            // 1.4.0".
            int _buildId = 0;
            Target.BuildInfoText = $"Build: {Application.version}.{_buildId}";
        }

        private void SetBaseParams()
        {
            Target.MusicEnable = _settings.Music;
            Target.SoundEnable = _settings.Sound;
            Target.NotificationsEnable = _settings.Notifications;
        }

        private void OnNotificationsClick(bool value)
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            _settings.SetNotifications(value);
        }

        private void OnMusicClick(bool value)
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            // The view's value is negated before it is stored, so true from the toggle stores
            // music off; SetSound below does the same.
            _settings.SetMusic(!value);
        }

        private void OnSoundClick(bool value)
        {
            // Here the setting is updated before the tap sound plays, the reverse of the order in
            // the music handler.
            _settings.SetSound(!value);
            _soundManager.Play(AudioNames.TapButtonSound);
        }

        private void OnLanguagesClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            window.ForceOpen(WindowId.LANGUAGES);
        }

        private void OnPolicyClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            // Opens the privacy policy page through the platform's URL handler.
            Application.OpenURL("https://www.dorbero.com/privacypolicy");
        }

        private void OnChangeNameClick()
        {
        }

        private void OnSupportClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            string receiver = CommonConstants.SupportEmail;
            string subject = UnityWebRequest.EscapeURL("Traveling Blast");
            // Subject and body are URL-escaped for the mailto link. EscapeURL encodes spaces as
            // '+', which mail clients show literally, so each '+' is replaced with %20. A literal
            // plus sign in the text is escaped as %2B and is not affected.
            string body = UnityWebRequest.EscapeURL($"By sending this message you agree to provide us the information that might be private for you:\n\n" +
                                                    $"Product name: \t\t{Application.productName}\n" +
                                                    $"Device name: \t\t{SystemInfo.deviceModel}\n" +
                                                    $"Device type: \t\t{SystemInfo.deviceType}\n" +
                                                    $"Device uid: \t\t{_playerManager.DeviceId}\n" +
                                                    $"PID: \t\t        {_playerManager.PlayerId}\n" +
                                                    $"Device OS family: \t{SystemInfo.operatingSystemFamily}\n" +
                                                    $"Device OS version: {SystemInfo.operatingSystem}\n" +
                                                    $"Memory size: \t\t{SystemInfo.systemMemorySize}\n" +
                                                    $"Version: \t\t\t{Application.version}\n\n" +
                                                    $"This information is necessary for us to better and faster understand the problem that you've faced and provide the help. " +
                                                    $"Please, do not send these details if you do not want to share the information. " +
                                                    $"Please, provide also you own description of the problem and try to be as much detailed as possible. \n\n" +
                                                    $"\nSent from my device").Replace("+", "%20");

            // The message includes device, OS, memory and player identifiers, and it opens in the
            // user's mail client as a prefilled draft.
            Application.OpenURL("mailto:" + receiver + "?subject=" + subject + "&body=" + body);
        }

        private void OnRateClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            RateBox.Instance.ForceShow();
        }

        private void OnFacebookConnectClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            // The service receives the id of the popup that is currently open.
            _socialService.ProcessFBButton(window.CurrentPopupId);
        }

        /// <summary>
        /// Subscribed to social changes, so the window closes as soon as a connection is reported
        /// and stays open after a disconnect.
        /// </summary>
        private void CloseOnFacebookConnect()
        {
            if (_socialManager.IsConnected)
            {
                Close();
            }
        }
    }
}
