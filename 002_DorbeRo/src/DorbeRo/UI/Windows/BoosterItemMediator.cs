/*
 * Drives one booster slot on the level-start screen from inventory data. Mediate subscribes to
 * inventory changes and view clicks. It then derives a BoosterItemState from whether the booster
 * is open, unlimited, stocked and selected, and pushes that state to the view. The booster icon
 * prefab loads by item kind, and its callback attaches the icon to the view and registers the view
 * under a UI link key. Clicks act on the current state and re-render, while UnMediate drops every
 * subscription and all three link keys.
 */
namespace DorbeRo.UI.Windows
{
    using global::Managers;

    using Base.Managers;

    using Injection;

    using MVC.Unity;

    using UnityEngine;

    using DorbeRo.Constants;
    using DorbeRo.Enums;
    using DorbeRo.Hint;
    using DorbeRo.Managers;
    using DorbeRo.Utils;
    using DorbeRo.VO;

    public class BoosterItemMediator : BaseMediatorWithData<BoosterItemView, BoosterItemVO>
    {
        [Inject]
        private ITimer _timer;
        [Inject]
        private IHintManager _hintManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private IInventoryManager _inventoryManager;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private UILinkStorageManager _linkStorageManager;

        /// <summary>
        /// Cached result of UpdateState. Clicked reads it to decide what a tap means and may
        /// overwrite it before UpdateViewToState renders it.
        /// </summary>
        private BoosterItemState _boosterItemState;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            _inventoryManager.OnChange += OnInventoryChange;
            Target.CLosedClickedSignal += LockedClick;
            Target.ClickedSignal += Clicked;
            // State must be computed before UpdateViewToState renders it. OnSecondsTick fills the
            // timer text at once instead of waiting for the first tick.
            UpdateState();
            UpdateItemPrefab();
            UpdateView();
            UpdateViewToState();
            OnSecondsTick();
        }

        private void UpdateItemPrefab()
        {
            // Only these three booster kinds load a prefab; any other item gets no icon, no
            // animator and no UI link.
            switch (Data.Item)
            {
                case GeneralItemId.LineBooster:
                    _loadPrefabHelpManager.LoadPrefab("BOOSTER_ROCKET", OnBoosterLoad);
                    break;
                case GeneralItemId.ColorBombBooster:
                    _loadPrefabHelpManager.LoadPrefab("BOOSTER_COMPAS", OnBoosterLoad);
                    break;
                case GeneralItemId.BombBooster:
                    _loadPrefabHelpManager.LoadPrefab("BOOSTER_BOMB", OnBoosterLoad);
                    break;
            }
        }

        /// <summary>
        /// Runs when the prefab is ready. The instance goes under the open-state group, its
        /// Animator becomes the one the view plays, and the attract-attention trigger fires after
        /// Data.AttractAnimationDelay seconds.
        /// </summary>
        private void OnBoosterLoad(PrefabResult result)
        {
            var go = result.Instantiate();
            Target.AddBoosterItem(go, go.GetComponent<Animator>());
            Target.SetTrigger(Constants.AnimationConstants.ATTRACT_ATTENTION, Data.AttractAnimationDelay);

            // Registers the view under the key matching the item. UnMediate removes all three
            // keys, whichever one was set.
            switch (Data.Item)
            {
                case GeneralItemId.LineBooster:
                    _linkStorageManager.Link(UILinkKey.LevelStart_Rocket, Target);
                    break;
                case GeneralItemId.ColorBombBooster:
                    _linkStorageManager.Link(UILinkKey.LevelStart_ColorBomb, Target);
                    break;
                case GeneralItemId.BombBooster:
                    _linkStorageManager.Link(UILinkKey.LevelStart_Bomb, Target);
                    break;
            }
        }

        /// <summary>
        /// Same steps as Mediate minus the prefab load, so a count or selection change made
        /// elsewhere re-renders the slot.
        /// </summary>
        private void OnInventoryChange()
        {
            UpdateState();
            UpdateViewToState();
            UpdateView();
        }

        private void UpdateState()
        {
            // Closed if the item is not in OpenBoosters. Otherwise Unlimited wins, a count of 0
            // gives Empty, and a positive count gives Selected or NotSelected from
            // SelectedBooster. Example: open, limited, Count 3, not selected gives NotSelected;
            // Count 0 gives Empty even when SelectedBooster is true.
            _boosterItemState = 
                IsOpen
                ? _inventoryManager.Inventory[Data.Item].IsUnlimited 
                    ? BoosterItemState.Unlimited 
                    : _inventoryManager.Inventory[Data.Item].Count > 0
                        ? _inventoryManager.SelectedBooster[Data.Item]
                            ? BoosterItemState.Selected
                            : BoosterItemState.NotSelected
                        : BoosterItemState.Empty
                : BoosterItemState.Closed;
        }

        public void UpdateViewToState()
        {
            // Shows the open group first so every state except Closed renders on it; Closed then
            // flips to the locked group.
            Target.SetActive(true);
            switch (_boosterItemState)
            {
                case BoosterItemState.Empty:
                    Target.EmptyState();
                    break;
                case BoosterItemState.Selected:
                    Target.SelectedState();
                    PlayActiveAnim();
                    break;
                case BoosterItemState.NotSelected:
                    Target.NotSelectedState();
                    Target.PlayAnimation(AnimationConstants.IDLE);
                    break;
                case BoosterItemState.Unlimited:
                    Target.UnlimitedState();
                    // Removing before adding keeps one subscription while this state is re-applied
                    // on each inventory change. The handler stays subscribed until UnMediate.
                    _timer.ONE_SECOND_TICK -= OnSecondsTick;
                    _timer.ONE_SECOND_TICK += OnSecondsTick;
                    // An unlimited booster is always marked selected in the inventory.
                    _inventoryManager.SelectedBooster[Data.Item] = true;
                    PlayActiveAnim();
                    break;
                case BoosterItemState.Closed:
                    Target.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Picks the selected animation by item kind; other kinds play nothing.
        /// </summary>
        private void PlayActiveAnim()
        {
            switch (Data.Item)
            {
                case GeneralItemId.LineBooster:
                    Target.PlayAnimation(AnimationConstants.ROCKET_SELECTED);
                    break;
                case GeneralItemId.ColorBombBooster:
                    Target.PlayAnimation(AnimationConstants.COMPASS_SELECTED);
                    break;
                case GeneralItemId.BombBooster:
                    Target.PlayAnimation(AnimationConstants.BOMB_SELECTED);
                    break;
            }
        }

        /// <summary>
        /// Both the main and plus buttons arrive here, so the cached state gives the tap its
        /// meaning. Empty asks to buy, Selected and NotSelected toggle, Unlimited re-selects
        /// without changing state, and Closed shows the locked hint.
        /// </summary>
        private void Clicked()
        {
            switch (_boosterItemState)
            {
                case BoosterItemState.Empty:
                    if(Data.BuyClick != null)
                        Data.BuyClick(Data.Item);
                    break;
                case BoosterItemState.Selected:
                    // The local state changes along with the inventory flag so the
                    // UpdateViewToState call below shows the deselected look.
                    _boosterItemState = BoosterItemState.NotSelected;
                    _inventoryManager.SelectedBooster[Data.Item] = false;
                    break;
                case BoosterItemState.NotSelected:
                    _inventoryManager.TrySelectItem(Data.Item);
                    _boosterItemState = BoosterItemState.Selected;
                    break;
                case BoosterItemState.Unlimited:
                    _inventoryManager.TrySelectItem(Data.Item);
                    break;
                case BoosterItemState.Closed:
                    LockedClick();
                    break;
            }
            UpdateViewToState();
        }

        /// <summary>
        /// Open means the inventory lists the item among OpenBoosters; UpdateState tests this
        /// before anything else.
        /// </summary>
        private bool IsOpen { get { return _inventoryManager.OpenBoosters.Contains(Data.Item); } }

        /// <summary>
        /// Shows a bubble hint. It is reached from the locked button and from a tap while Closed.
        /// </summary>
        private void LockedClick()
        {
            _hintManager.Notify(new HintData
            {
                type = HintType.Bubble,
                messageKey = "BeatLevel5"
            });
        }

        /// <summary>
        /// Reads the remaining unlimited seconds fresh on every tick and formats them for the timer
        /// label.
        /// </summary>
        private void OnSecondsTick()
        {
            var seconds = _inventoryManager.Inventory[Data.Item].UnlimitedTimeSec;
            Target.SetTimerText(TimeHelper.FormatTimer(seconds));
        }

        private void UpdateView()
        {
            Target.SetCountText(_inventoryManager.Inventory[Data.Item].Count.ToString());
        }

        public override void UnMediate()
        {
            base.UnMediate();
            _inventoryManager.OnChange -= OnInventoryChange;
            // Drops the tick handler that the Unlimited state may have added.
            _timer.ONE_SECOND_TICK -= OnSecondsTick;
            Target.CLosedClickedSignal -= LockedClick;
            Target.ClickedSignal -= Clicked;
            _linkStorageManager.Unlink(UILinkKey.LevelStart_Bomb);
            _linkStorageManager.Unlink(UILinkKey.LevelStart_Rocket);
            _linkStorageManager.Unlink(UILinkKey.LevelStart_ColorBomb);
        }
    }
}
