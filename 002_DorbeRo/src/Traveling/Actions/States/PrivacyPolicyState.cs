/*
 * Gates startup on privacy acceptance. If it was already accepted, Do moves straight to
 * SimpleInitialization; otherwise it shows the policy window and waits for OnAccept. Whenever the
 * app regains focus, it waits a few ticks and shows the window again. Acceptance switches the
 * state and completes the action.
 */
using Base.Managers;
using DorbeRo.Managers;
using MVC;
using MVC.Applications;
using MVC.Managers;
using DorbeRo.Traveling.Initialize;
using Injection;
using DorbeRo.Traveling.Services;

namespace Traveling.Actions.States
{
    public class PrivacyPolicyState : ActionBase
    {
        [Inject]
        private IGameStateManager _gameStateManager;
        [Inject]
        private IApplication _application;
        [Inject]
        private ITick _tick;
        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;
        [Inject]
        private LanguageService _languageService;

        /// <summary>
        /// Counts ticks since the last focus gain; with ticksToShowPrivacy at 4, the window is
        /// shown again on the fourth tick.
        /// </summary>
        private int ticksCount = 0;
        private int ticksToShowPrivacy = 4;

        public override bool Do()
        {
            if (PrivacyPolicyChecker.IsPrivacyPolicyAccepted)
            {
                // This path returns true at once; the other path returns false and finishes later
                // through Complete(true) in OnPrivacyAccepted.
                _gameStateManager.Current = DorbeRo.Managers.GameState.SimpleInitialization;
                return true;
            }

            _application.FOCUS += OnFocus;
            ShowPrivacyPopup();
            return false;
        }

        private void OnFocus(bool hasFocus)
        {
            // Focus loss is ignored; only a gain restarts the count and starts listening to ticks.
            if (hasFocus)
            {
                ticksCount = 0;
                _tick.TICK += OnTick;
            }
        }

        private void OnTick()
        {
            ticksCount++;
            if (ticksCount >= ticksToShowPrivacy)
            {
                _tick.TICK -= OnTick;
                ShowPrivacyPopup();
            }
        }

        private void ShowPrivacyPopup()
        {
            // The language is set before localizing, so every string below comes out in the
            // default game language.
            _tbLocalizationManager.Language = _languageService.GetDefaultGameLanguage();

            // Rechecked on every call, so a reshow after a focus gain does nothing once the policy
            // is accepted.
            if (!PrivacyPolicyChecker.IsPrivacyPolicyAccepted)
            {
                string title = _tbLocalizationManager.Localize("PrivacyPolicy.Title.NewUser", LocalesCategory.PrivacyPolicy);
                string body = _tbLocalizationManager.Localize("PrivacyPolicy.Body.NewUser", LocalesCategory.PrivacyPolicy);
                string linkWord = _tbLocalizationManager.Localize("PrivacyPolicy.LinkWord.NewUser", LocalesCategory.PrivacyPolicy);
                string linkSource = "https://www.studio.example/privacypolicy";
                string linkButton = _tbLocalizationManager.Localize("PrivacyPolicy.Button.NewUser", LocalesCategory.PrivacyPolicy);
                string moreButton = _tbLocalizationManager.Localize("PrivacyPolicy.MoreButton", LocalesCategory.PrivacyPolicy);

                PrivacyPolicyChecker.ShowPrivacyPolicyWindow(title, body, linkWord, linkSource, linkButton, moreButton);
                // Removing before adding keeps exactly one OnAccept subscription from this
                // handler, even when the window is shown repeatedly.
                PrivacyPolicyChecker.OnAccept -= OnPrivacyAccepted;
                PrivacyPolicyChecker.OnAccept += OnPrivacyAccepted;
            }
        }

        private void OnPrivacyAccepted()
        {
            PrivacyPolicyChecker.OnAccept -= OnPrivacyAccepted;
            _gameStateManager.Current = DorbeRo.Managers.GameState.SimpleInitialization;
            Complete(true);
        }

        public override void Dispose()
        {
            base.Dispose();
            _application.FOCUS -= OnFocus;
        }
    }
}
