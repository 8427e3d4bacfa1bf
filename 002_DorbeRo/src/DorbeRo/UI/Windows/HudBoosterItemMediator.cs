/*
 * Drives one booster slot of the match HUD for the item in its data. It reduces inventory and
 * tutorial state to a BoosterItemState and renders that state on the view. On click it either
 * starts a purchase, shows a locked hint, or selects the matching Match2 ability. Selection lives
 * in three places that have to agree: _boosterItemState, _selected, and the bridge's
 * SelectedAbility, which every slot shares. Mediate subscribes to inventory, Match2 and bridge
 * events, links the slot, loads the ability prefab and renders; UnMediate removes all of it.
 * UpdateState has to run before UpdateViewToState, because the view is drawn only from the stored
 * state.
 */
using Base.Managers;
using Match2;
using Match2.Services;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Hint;
using DorbeRo.Managers;
using DorbeRo.Managers.Overrides;
using Dorbero.Managers.Fade;
using Dorbero.UI.Components;

namespace DorbeRo.UI.Windows
{
    using Match2 = global::Match2;
    public class HudBoosterItemMediator : BaseMediatorWithData<HudBoosterItemView, HudBoosterItemVO>
    {
        [Injection.Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Injection.Inject] private UILinkStorageManager _uiLinkStorageManager;
        [Injection.Inject] private IGameTutorialManager _gameTutorialManager;
        [Injection.Inject] private IInventoryManager _inventoryManager;
        [Injection.Inject] private AbilityComponent _abilityComponent;
        [Injection.Inject] private ISpriteManager _spriteManager;
        [Injection.Inject] private IMatch2Bridge _match2Bridge;
        [Injection.Inject] private IFadeManager _fadeManager;
        [Injection.Inject] private IHintManager _hintManager;

        /// <summary>
        /// Ability views instantiated from the prefabs loaded in UpdateItemPrefab. Only the field
        /// that matches Data.Item gets set, and it stays null until its load callback runs.
        /// </summary>
        private AbilityItemView _hammer;
        private AbilityItemView _crossFireworks;
        private AbilityItemView _rocketMaker;
        private AbilityItemView _colorMagnet;

        private BoosterItemState _boosterItemState;
        /// <summary>
        /// Set when a game finishes and cleared when moves are bought. Every click is ignored in
        /// between.
        /// </summary>
        private bool _isClickDisabled;
        /// <summary>
        /// True while this slot's ability is selected in Match2. UpdateState reads it to choose
        /// Selected over NotSelected.
        /// </summary>
        private bool _selected;
        
        public override void Mediate(object value)
        {
            base.Mediate(value);
            _isClickDisabled = false;
            _selected = false;
            _inventoryManager.OnChange += OnInventoryChange;
            Target.ClosedClickedSignal += LockedClick;
            global::Match2.Match2Events.OnStartAbility += OnAbilityStart;
            global::Match2.Match2Events.OnFinishGame += OnFinishGame;

            _match2Bridge.onBuyMoves += OnBuyMoves;
            Target.ClickedSignal += Clicked;
            _match2Bridge.gameRestartEvent += OnRestart;
            // The state is computed first, then the prefab and count are set up, and the visuals
            // drawn from that state come last.
            UpdateState();
			UpdateItemPrefab();
			UpdateView();
            UpdateViewToState();
        }

        private void OnBuyMoves()
        {
            _isClickDisabled = false;
        }

        /// <summary>
        /// A finished game drops any selection, sending it back through Match2 when this slot held
        /// it. Clicks then stay blocked until moves are bought.
        /// </summary>
        private void OnFinishGame()
        {
            CancelAbilitySelection(true);
            _isClickDisabled = true;
        }

        private void OnRestart()
        {
            UpdateItemPrefab();
        }

		private void OnAbilityStart(Match2.AbilityId abilityId)
		{
			// If any ability starts while this slot is selected, the selection is cleared locally
			// and in the bridge without another Match2 selection call.
			if (_boosterItemState == BoosterItemState.Selected || _selected)
			{
				CancelAbilitySelection();
			}
		}

		private void OnInventoryChange()
        {
			UpdateState();
			UpdateViewToState();
			UpdateView();
		}

		private void UpdateState()
		{
			// Example: an open item with count 3 and _selected false gives NotSelected. Count 0
			// and not unlimited gives Empty, even if _selected is true. An unlimited or
			// tutorial-infinite item is Unlimited whatever its count. A slot that is not open is
			// Closed before inventory is read.
			_boosterItemState = IsOpen
					? _inventoryManager.Inventory[Data.Item].IsUnlimited ||
					  _inventoryManager.InfinityByTutorial(Data.Item)
						? BoosterItemState.Unlimited
						: _inventoryManager.Inventory[Data.Item].Count > 0
							? _selected
									? BoosterItemState.Selected
									: BoosterItemState.NotSelected
							: BoosterItemState.Empty
					: BoosterItemState.Closed;
		}
		
		private void UpdateViewToState()
		{
			// The open root is shown first so every open state renders there; only Closed flips to
			// the locked root.
			Target.SetActive(true);

			switch (_boosterItemState)
			{
				case BoosterItemState.Empty:
					Target.EmptyState();
					break;
				case BoosterItemState.Selected:
					Target.SelectedState();
					break;
				case BoosterItemState.NotSelected:
					Target.NotSelectedState();
					break;
				case BoosterItemState.Unlimited:
					Target.UnlimitedState();
					break;
				case BoosterItemState.Closed:
					Target.SetActive(false);
					break;
			}
        }

        public void Clicked()
        {
            if (_match2Bridge.Match2InterfaceDisabled || _isClickDisabled)
            {
                return;
            }

            // && binds tighter than ||. The click is therefore ignored when another slot's ability
            // is selected, or when any ability is active at all.
            if (_match2Bridge.SelectedAbility != GeneralItemId.None &&
                _match2Bridge.SelectedAbility != Data.Item || global::Match2.Match2Events.IsAbilityActive)
                return;

            // Empty forwards the item to the data's buy callback, if one is set. The three usable
            // states go through selection. Closed shows the hint.
            switch (_boosterItemState)
            {
                case BoosterItemState.Empty:
                    if (Data.BuyClick != null)
                    {
                        Data.BuyClick.Invoke(Data.Item);
                    }
                    break;
                case BoosterItemState.Selected:
                case BoosterItemState.NotSelected:
                case BoosterItemState.Unlimited:
                    SelectAbilityClick();
                    break;
                case BoosterItemState.Closed:
                    LockedClick();
                    break;
            }

            // The state is derived again because selection may have changed _selected.
            UpdateState();
            UpdateViewToState();

        }

        private void CancelAbilitySelection(bool disableInMatch2 = false)
        {
            // Only the finish-game path sends the selection back through Match2. The ability-start
            // path resets only local and bridge state.
            if (_boosterItemState == BoosterItemState.Selected && disableInMatch2)
            {
                SelectAbilityClick();
            }
            UpdateState();
            _selected = false;
            // UpdateState ran while _selected was still true, so a selected slot is turned into
            // NotSelected here. For example, count 2 first gives Selected and then NotSelected.
            _boosterItemState = _boosterItemState == BoosterItemState.Selected ? BoosterItemState.NotSelected : _boosterItemState;
            UpdateViewToState();
            _fadeManager.UnFade(true);
            _match2Bridge.SelectedAbility = GeneralItemId.None;
        }

        private void SelectAbilityClick()
        {
            // Each item has its own ability view, link key and start scale. Eraser uses the hammer
            // at 0.5, ColorMagnet the magnet at 0.4, and RollingPin and BoxOfSoda use scale 1. Any
            // other item does nothing.
            switch (Data.Item)
            {
                case GeneralItemId.Eraser:
                    OnClick(_hammer, UILinkKey.GameHud_Hammer,new Vector3(0.5f,0.5f,0.5f));
                    break;
                case GeneralItemId.ColorMagnet:
                    OnClick(_colorMagnet, UILinkKey.GameHud_ColorMagnet, new Vector3(0.4f, 0.4f, 0.4f));
                    break;
                case GeneralItemId.RollingPin:
                    OnClick(_crossFireworks, UILinkKey.GameHud_RollingPin, Vector3.one);
                    break;
                case GeneralItemId.BoxOfSoda:
                    OnClick(_rocketMaker, UILinkKey.GameHud_BoxOfSoda, Vector3.one);
                    break;
            }
        }
        
        private void OnClick(AbilityItemView itemView, UILinkKey link, Vector3 startScale)
        {
            // During an unfinished tutorial for the selected level, a click is ignored while an
            // ability is already being selected.
            if (!_gameTutorialManager.IsTutorialComplete(_match2Bridge.Match2SelectedIndex) && Match2Events.IsAbilitySelect)
            {
                return;
            }
            if (!global::Match2.Match2Events.IsSevectAbilityValid())
            {
                return;
            }
            SelectMatch2Ability(itemView, startScale);
            // The result is read back from Match2 after the call. If an ability is now selecting,
            // the slot records its item in the bridge, passes its link key to the fade manager and
            // marks itself selected. Otherwise the selection is cleared in the bridge, the fade
            // and the slot.
            if (Match2Events.IsAbilitySelect)
            {
                _match2Bridge.SelectedAbility = Data.Item;
                _fadeManager.Fade(new List<UILinkKey> { link });
                _selected = true;
            }
            else
            {
                _match2Bridge.SelectedAbility = GeneralItemId.None;
                _fadeManager.UnFade(true);
                _selected = false;
            }
        }

        private void SelectMatch2Ability(AbilityItemView itemView, Vector3 startScale)
        {
            Match2Events.SelectAbility(itemView, Target.transform.position, startScale);
        }

        /// <summary>
        /// The slot is open when the tutorial grants the item infinitely or has made it available.
        /// </summary>
        private bool IsOpen => _inventoryManager.InfinityByTutorial(Data.Item) || _inventoryManager.AvailableAfterTutorial(Data.Item);

        void LockedClick()
        {
            // Hints are suppressed while any slot has an ability selected.
            if (_match2Bridge.SelectedAbility != GeneralItemId.None)
            {
                return;
            }

            var requiredLevel = string.Empty;
            // Each of the four items maps to its own hint message key, which is shown as a bubble
            // hint.
            switch (Data.Item)
            {
                case GeneralItemId.Eraser:
                    requiredLevel = "BeatLevel7";
                    break;
                case GeneralItemId.BoxOfSoda:
                    requiredLevel = "BeatLevel18";
                    break;
                case GeneralItemId.ColorMagnet:
                    requiredLevel = "BeatLevel23";
                    break;
                case GeneralItemId.RollingPin:
                    requiredLevel = "BeatLevel33";
                    break;
            }
            _hintManager.Notify(new HintData()
            {
                type = HintType.Bubble,
                messageKey = requiredLevel
            });
        }

        private void UpdateView()
        {
			// The count is written whatever the current state is.
			Target.SetCountText(_inventoryManager.Inventory[Data.Item].Count.ToString());
		}

        public override void UnMediate()
        {
            base.UnMediate();
            // All four link keys are removed regardless of Data.Item; UpdateItemPrefab linked only
            // the one that matches the item.
            _uiLinkStorageManager.Unlink(UILinkKey.GameHud_Hammer);
            _uiLinkStorageManager.Unlink(UILinkKey.GameHud_ColorMagnet);
            _uiLinkStorageManager.Unlink(UILinkKey.GameHud_RollingPin);
            _uiLinkStorageManager.Unlink(UILinkKey.GameHud_BoxOfSoda);
            _inventoryManager.OnChange -= OnInventoryChange;
            Target.ClosedClickedSignal -= LockedClick;
            global::Match2.Match2Events.OnStartAbility -= OnAbilityStart;
            global::Match2.Match2Events.OnFinishGame -= OnFinishGame;
            _match2Bridge.onBuyMoves -= OnBuyMoves;
            Target.ClickedSignal -= Clicked;
            _match2Bridge.gameRestartEvent -= OnRestart;
        }

        void UpdateItemPrefab()
        {
            // Runs on Mediate and again on every restart. It links the slot under the item's key
            // and sets the icon. It then loads the ability prefab, whose callback stores the new
            // view in the item's field.
            switch (Data.Item)
            {
                case GeneralItemId.Eraser:
                    _uiLinkStorageManager.Link(UILinkKey.GameHud_Hammer, Target);
                    Target.Icon.AsyncSprite = _spriteManager.GetSprite("ICON_HAMMER");
                    _loadPrefabHelpManager.LoadPrefab("HAMMERABILITY", (prefabResult) => {
                        _hammer = LoadBooster(prefabResult);
                    });
                    break;
                case GeneralItemId.ColorMagnet:
                    _uiLinkStorageManager.Link(UILinkKey.GameHud_ColorMagnet, Target);
                    Target.Icon.AsyncSprite = _spriteManager.GetSprite("ICON_MAGNET");
                    _loadPrefabHelpManager.LoadPrefab("COLORMAGNETABILITY", (prefabResult) => { _colorMagnet = LoadBooster(prefabResult); });
                    break;
                case GeneralItemId.RollingPin:
                    _uiLinkStorageManager.Link(UILinkKey.GameHud_RollingPin, Target);
                    Target.Icon.AsyncSprite = _spriteManager.GetSprite("ICON_ROLLING");
                    _loadPrefabHelpManager.LoadPrefab("CROSSFIREWORKSABILITY", (prefabResult) => {
                        _crossFireworks = LoadBooster(prefabResult);
                    });
                    break;
                case GeneralItemId.BoxOfSoda:
                    _uiLinkStorageManager.Link(UILinkKey.GameHud_BoxOfSoda, Target);
                    Target.Icon.AsyncSprite = _spriteManager.GetSprite("ICON_BOX");
                    _loadPrefabHelpManager.LoadPrefab("ROCKETMAKERABILITY", (prefabResult) => {
                        _rocketMaker = LoadBooster(prefabResult);
                    });
                    break;
            }
        }

        AbilityItemView LoadBooster(MVC.Unity.PrefabResult result)
        {
            // AddBoosterItem parents the instance under the view's open root. The next lines then
            // move it into the ability container and hide it. The view keeps the reference and the
            // animator, but the object lives in the container.
            var item = result.Instantiate();
            Target.AddBoosterItem(item, item.GetComponent<Animator>());
            var itemView = item.GetComponent<AbilityItemView>();
            itemView.transform.SetParent(_abilityComponent.AbilityContainer.transform, false);
            itemView.gameObject.SetActive(false);
            return itemView;
        }
    }
}
