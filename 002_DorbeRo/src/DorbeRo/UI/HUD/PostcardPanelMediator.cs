/*
 * Drives the HUD postcard button: it keeps the title localized, reflects the postcard manager's
 * chest and discovery state, and opens the postcard storage window on click. Subscriptions to
 * localization, clicks and postcard changes are made in Mediate and removed in UnMediate. Show
 * refreshes the view without the change animation, while a postcard change refreshes it with that
 * animation.
 */
namespace DorbeRo.UI.HUD
{
    using Base.UI;
    using Base.Managers;
    using Managers;
    using Enums;
    using Constants;

    public class PostcardPanelMediator : BaseHudMediator<PostcardPanelView>
    {
        #region Injections

        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        [Injection.Inject]
        private IWindowsManager _windowsManager;

        [Injection.Inject]
        private ISoundManager _soundManager;

        [Injection.Inject]
        private IPostcardManager _postcardManager;

        [Injection.Inject]
        private IMainStateFlowManager _mainStateFlowManager;

        [Injection.Inject]
        private IGameManager _gameManager;

        #endregion


        #region Public Implementation

        public override void Mediate(object value)
        {
            base.Mediate(value);

            _tbLocalizationManager.OnChange += UpdateLocales;

            Target.ClickedSignal += OnPostcardPanelClick;

            _postcardManager.OnChange += OnPostcardChangedCallback;
        }

        public override void UnMediate()
        {
            base.UnMediate();

            _tbLocalizationManager.OnChange -= UpdateLocales;

            Target.ClickedSignal -= OnPostcardPanelClick;

            _postcardManager.OnChange -= OnPostcardChangedCallback;
        }

        /// <summary>
        /// Overrides without calling base; it only refreshes the view and the title.
        /// </summary>
        public override void Show()
        {
            UpdateView(false);
            UpdateLocales();
        }

        /// <summary>
        /// Left empty, so hiding leaves the view as it is and does not call the base Hide.
        /// </summary>
        public override void Hide()
        {

        }

        #endregion


        #region Private Implementation

        private void UpdateLocales()
        {
            Target.Title = _tbLocalizationManager.Localize("PostcardStoragePopUpTitle", LocalesCategory.Default);
        }


        private void OnPostcardChangedCallback()
        {
            UpdateView(true);
        }

        /// <summary>
        /// isPostcardChange matters only when chests are ready. Ready after a change plays
        /// POSTCARD_ICON_CHEST_CHANGE_TO_READY, and ready otherwise plays the ready idle. When not
        /// ready, the none idle plays whatever the flag.
        /// </summary>
        private void UpdateView(bool isPostcardChange)
        {
            Target.IsHighlightEnabled = _postcardManager.IsReadyToClaimChestsAvailable;

            Target.AnimationName = _postcardManager.IsReadyToClaimChestsAvailable ?
                isPostcardChange ? AnimationConstants.POSTCARD_ICON_CHEST_CHANGE_TO_READY : AnimationConstants.POSTCARD_ICON_CHEST_READY_IDLE
                : AnimationConstants.POSTCARD_ICON_CHEST_NONE_IDLE;

            // The bubble shows only for a positive count, so 3 shows "3". At 0 the bubble is
            // hidden, while its text still becomes "0".
            Target.IsBubbleEnabled = _postcardManager.DiscoveredPostcardsCount > 0;

            Target.BubbleCounter = _postcardManager.DiscoveredPostcardsCount;
        }

        private void OnPostcardPanelClick()
        {
            // The sound plays before the busy check, so a tap makes a sound even when no window
            // opens.
            _soundManager.Play(AudioNames.TapButtonSound);

            if (_gameManager.StateIsBusy)
                return;

            _windowsManager.Open(WindowId.POSTCARD_STORAGE);
        }
        #endregion
    }
}
