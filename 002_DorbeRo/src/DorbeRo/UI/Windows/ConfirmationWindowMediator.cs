/*
 * Drives a confirmation dialog. ShowStart subscribes to the view's confirm and background clicks,
 * writes the localized title, message and button text, and then asks for one of two item prefabs
 * by window type. When the prefab has loaded, its callback adds either one status item or one
 * reward row per configured force-update reward under the view's panel. Confirm, background and
 * close events are forwarded to optional callbacks carried in the window data. HideStart removes
 * the click subscriptions that ShowStart adds.
 */
namespace DorbeRo.UI.Windows
{
    using Base.Managers;
    using BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon;
    using global::Traveling.UI.Windows; 
    using global::Traveling.UI.Windows.Confirmation;
    using Sounds.App;
    using Traveling.Utils;
    using Injection;
    using MVC.Unity;
    using DorbeRo.Communications;
    using DorbeRo.Enums;
    using DorbeRo.Managers;
    using DorbeRo.Models;
    using DorbeRo.UI.WindowsBase;
    using DorbeRo.Utils;

    public class ConfirmationWindowMediator : BaseWindowMediator<ConfirmationWindowView, ConfirmationWindowData>
    {
        [Inject] private IIconService _iconService;
        [Inject] private ITBLocalizationManager _localizationManager;
        [Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private ISpriteManager _spriteManager;
        [Inject] private ISoundManager _soundManager;
        [Inject] private IGameManager _gameManager;

        /// <summary>
        /// Loaded prefab results kept from the load callbacks. Each is used there to create the
        /// item instances.
        /// </summary>
        private PrefabResult _confirmItem;
        private PrefabResult _confirmItemWithText;

        public override void ShowStart()
        {
            base.ShowStart();

            Target.CONFIRM_CLICK += OnConfirmClick;
            Target.BACKGROUND_CLICK += OnBackgroundClick;
            SetData();
        }

        public override void HideStart()
        {
            Target.CONFIRM_CLICK -= OnConfirmClick;
            Target.BACKGROUND_CLICK -= OnBackgroundClick;

            base.HideStart();
        }

        /// <summary>
        /// The text fields are filled at once. The item appears only when the prefab load calls
        /// back, so the window can show its text before its item exists.
        /// </summary>
        private void SetData()
        {
            Target.TitleLabel = _localizationManager.Localize(Data.Title);
            Target.SetConfirmText(_localizationManager.Localize(Data.Message));
            Target.SetConfirmButtontext(_localizationManager.Localize(Data.ButtonText));

            // Only ForceUpdateReward uses the reward prefab. Every other type goes to the
            // single-item prefab and its icon switch.
            if (Data.WindowType == ConfirmationWindowType.ForceUpdateReward)
            {
                _loadPrefabHelpManager.LoadPrefab("ITEMWITHTEXT - CONFIRMATION", OnConfirmationWithTextLoadComplete);
            }
            else
            {
                _loadPrefabHelpManager.LoadPrefab("ITEM - CONFIRMATION", OnConfirmationLoadComplete);
            }
        }

        private void OnConfirmationWithTextLoadComplete(PrefabResult result)
        {
            _confirmItemWithText = result;
            
            // One row is created per entry in the config's forceUpdateReward list, so three
            // rewards give three rows and an empty list adds none. Each row's count text comes
            // from Helper.ItemCountToString with that entry's id and quantity.
            for (int i = 0; i < _localDataManager.Config.forceUpdateReward.Count; i++)
            {
                ConfirmationItemWithText confirmationItemWithTextView =
                    _confirmItemWithText.Instantiate().GetComponent<ConfirmationItemWithText>();

                confirmationItemWithTextView.Icon.AsyncSprite =
                    _iconService.GetGeneralItemIconOutline(_localDataManager.Config.forceUpdateReward[i].Id);
                confirmationItemWithTextView.CountText.text = Helper.ItemCountToString(_localDataManager.Config.forceUpdateReward[i].Id, _localDataManager.Config.forceUpdateReward[i].Quantity);
                // Passing false to SetParent keeps the prefab's local position and scale relative
                // to Panel instead of keeping its world placement.
                confirmationItemWithTextView.transform.SetParent(Target.Panel, false);
            }
        }

        private void OnConfirmationLoadComplete(PrefabResult result)
        {
            _confirmItem = result;
            var item = _confirmItem.Instantiate().GetComponent<ConfirmationItemView>();
            // Success, Failed, ForceUpdate and NoInternetConnection pick a sprite by key. Waiting
            // hides both the icon and the confirm button, so the user cannot confirm. Any type
            // without a case keeps the prefab's own icon.
            switch (Data.WindowType)
            {
                case ConfirmationWindowType.Success:
                    item.Icon.AsyncSprite = _spriteManager.GetSprite("ICON_SUCCESSFULLY");
                    break;
                case ConfirmationWindowType.Failed:
                case ConfirmationWindowType.ForceUpdate:
                    item.Icon.AsyncSprite = _spriteManager.GetSprite("ICON_FAILED");
                    break;
                case ConfirmationWindowType.NoInternetConnection:
                    item.Icon.AsyncSprite = _spriteManager.GetSprite("ICON_NO_CONNECTION");
                    break;
                case ConfirmationWindowType.Waiting:
                    item.Icon.gameObject.SetActive(false);
                    Target.ConfirmButton.gameObject.SetActive(false);
                    break;
            } 
            Target.ConfirmationItem = item;
            item.transform.SetParent(Target.Panel, false);
        }

        /// <summary>
        /// The data's close callback runs before the base close logic.
        /// </summary>
        protected override void Close(bool byIconClick = false)
        {
            CallCloseAction();
            
            base.Close(byIconClick);
        }

        private void OnConfirmClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            // With UnsubscribeCallback set, the handler detaches itself before running the action,
            // so later clicks during this showing do nothing.
            if (Data.UnsubscribeCallback)
            {
                Target.CONFIRM_CLICK -= OnConfirmClick;
            }

            CallConfirmAction();

            // Going back happens only after the confirm callback has run.
            if (Data.GoBackAfterConfirmation)
            {
                Back(false);
            }
        }

        private void OnBackgroundClick()
        {
            CallBackgroundAction();
        }
        
        /// <summary>
        /// All three Call methods invoke their data callback only when it is set, so a null
        /// callback is simply skipped.
        /// </summary>
        private void CallConfirmAction()
        {
            if (Data.CallAction != null)
            {
                Data.CallAction();
            }
        }
        
        private void CallCloseAction()
        {
            if (Data.CloseCallback != null)
            {
                Data.CloseCallback();
            }
        }

        private void CallBackgroundAction()
        {
            if (Data.BackgroundCallback != null)
            {
                Data.BackgroundCallback();
            }
        }
    
    }
}
