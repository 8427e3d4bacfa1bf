/*
 * Runs the wheel-of-fortune window as a state machine: SetState stores the new state, runs its
 * handler and, for most states, refreshes the texts. Opening loads one sector prefab and builds
 * both the free and the paid wheel, and the manager's state then picks the free, buy or paid entry
 * point. A spin asks the manager for the winning sector, spins for a fixed time, stops on that
 * sector and shows the reward. After a free reward the view switches to the paid wheel; after a
 * paid reward the bank opens and this window closes.
 */
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon;
using CustomDebugLogger;
using DG.Tweening;
using ExtensionMethods;
using Injection;
using Traveling.Managers.Purchasing.Common;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Services;
using DorbeRo.Traveling.Services;
using DorbeRo.UI.WindowsBase;
using DorbeRo.Utils.Time;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public class WheelOfFortuneWindowMediator : BaseWindowMediator<WheelOfFortuneWindowView, WheelOfFortuneWindowData>
    {
        /// <summary>
        /// Each value except Default has a handler in SetState; ShowBank and Dispose both end with
        /// the window closed.
        /// </summary>
        private enum WindowState
        {
            Default,
            LoadView,
            Initialization,
            FreeSpinReady,
            Spinning,
            RewardAchieve,
            SwitchingView,
            BuySpinAvailable,
            PaidSpinReady,
            ShowBank,
            Dispose
        }

        [Inject] private IConfirmationWindowService _confirmationWindowService;
        [Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject] private IWheelOfFortuneManager _wheelOfFortuneManager;
        [Inject] private PurchasingManager _purchasingManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private INetworkManager _networkManager;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private ISoundManager _soundManager;
        [Inject] private IIconService _iconService;

        /// <summary>
        /// Sector mediators for both wheels, kept so that UnMediate can unmediate each of them.
        /// </summary>
        private readonly List<MVC.Mediator.IMediator> _itemsMediators = new List<MVC.Mediator.IMediator>();
        
        /// <summary>
        /// Interval config of the wheel in use, refreshed by UpdateConfig. When the reward is
        /// shown, its rewardsValues is indexed by the selected sector.
        /// </summary>
        private LevelIntervalConfig Config { get; set; }

        /// <summary>
        /// Holds the sequence saved in OnShowBank, because the window is disposed right after the
        /// bank opens and ContinueSequence still needs the sequence when the bank closes.
        /// </summary>
        private SequenceData _cachedData;
        
        private Animator _wheelAnimator;
        private Transform _wheel;

        /// <summary>
        /// Delayed call that stops the wheel; it is kept so a new spin can complete a delay that is
        /// still running.
        /// </summary>
        private Tween _tween;

        private WindowState _state;
        /// <summary>
        /// Free or Paid, set by UpdateConfig. It decides which config is loaded and whether a
        /// claimed reward leads to the paid view or to the bank.
        /// </summary>
        private SpinType _windowType;

        /// <summary>
        /// Sector index the manager returned for the current spin; it sets both the stop angle and
        /// the reward amount.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Seconds the wheel spins before WheelStop is called.
        /// </summary>
        private const int WheelSpinDuration = 4;

        #region StateMachine

        /// <summary>
        /// Handlers call SetState again, so calls nest. Initialization runs OnInitialization, which
        /// sets FreeSpinReady and refreshes the texts. The outer call then refreshes the texts
        /// again, with _state already FreeSpinReady.
        /// </summary>
        private void SetState(WindowState state)
        {
            if (_wheelOfFortuneManager.IsDebugMode)
            {
                DebugLogger.Log($"Wheel of Fortune window new state: ({state})");
            }
            _state = state;

            switch (_state)
            {
                case WindowState.LoadView :
                    OnLoadView();
                    break;
                case WindowState.Initialization :
                    OnInitialization();
                    break;
                case WindowState.FreeSpinReady :
                    OnFreeSpinReady();
                    break;
                case WindowState.Spinning :
                    OnSpinning();
                    break;
                case WindowState.RewardAchieve :
                    OnRewardAchieve();
                    break;
                case WindowState.SwitchingView :
                    OnSwitchingView();
                    break;
                case WindowState.BuySpinAvailable :
                    OnBuySpinAvailable();
                    break;
                case WindowState.PaidSpinReady :
                    OnPaidSpinReady();
                    break;
                case WindowState.ShowBank :
                    OnShowBank();
                    // Both closing states return before UpdateLocales, so no texts are written
                    // while the window closes.
                    return;
                case WindowState.Dispose :
                    OnDispose();
                    return;
            }

            UpdateLocales();
        }
         
        #endregion

        #region LoadView

        /// <summary>
        /// UpdateConfig runs first so that _windowType and Config are set before the open animation
        /// and the prize icon read them.
        /// </summary>
        private void OnLoadView()
        {
            UpdateConfig();
            Target.PlayOpenAnimation(_windowType);
            Target.PrizeIcon = _iconService.GetGeneralItemIcon(Config.rewardsType);
            // The sector items are built in the load callback, and the state machine moves on only
            // from there.
            _loadPrefabHelpManager.LoadPrefab("ITEM - WHEEL", OnPrefabLoaded, MVC.Unity.PrefabPriority.Normal);
        }

        private void OnPrefabLoaded(MVC.Unity.PrefabResult result)
        {
            // The one loaded prefab is instantiated for both wheels, so switching from the free to
            // the paid view needs no second load.
            InstantiateItems(result, SpinType.Free);
            InstantiateItems(result, SpinType.Paid);
            SetState(WindowState.Initialization);
        }

        private void InstantiateItems(MVC.Unity.PrefabResult result, SpinType windowType)
        {
            var config = _wheelOfFortuneManager.GetIntervalConfig(windowType);
            // The probabilities are for the next attempt: with 2 free spins already made,
            // attemptIndex is 3.
            var attemptIndex = (windowType == SpinType.Free ? _wheelOfFortuneManager.FreeSpinsCount : _wheelOfFortuneManager.PaidSpinsCount) + 1;
            var probabilities = _wheelOfFortuneManager.GetAppropriateProbabilities(config, attemptIndex);
            
            for (var i = 0; i < config.rewardsValues.Length; i++)
            {
                // Per-iteration copy for the lambda below. Capturing i directly would give the
                // callback the loop variable's value when it runs, not this sector's index.
                var sectorIndex = i;
                var dataArgs = new WheelOfFortuneSectorItemData
                {
                    rewardType = config.rewardsType,
                    rewardAmount = config.rewardsValues[i],
                    chance = probabilities[i],
                };

                // AddToContainer parents each sector view into the matching wheel and places it
                // around the circle by sectorIndex.
                var mediator =
                    _loadPrefabHelpManager.InitView<WheelOfFortuneSectorItemMediator, WheelOfFortuneSectorItemView,
                        WheelOfFortuneSectorItemData>(result,
                                                      go => Target.AddToContainer(windowType, go, sectorIndex), null,
                                                      dataArgs);
                _itemsMediators.Add(mediator);
            }
        }
        #endregion

        #region Initialization

        private void OnInitialization()
        {
            var state = _wheelOfFortuneManager.State;
            // The manager's state picks where the window starts; the view root is switched after
            // the nested SetState has returned.
            switch (state)
            {
                case WheelOfFortuneState.FreeSpinIsAvailable :
                    SetState(WindowState.FreeSpinReady);
                    Target.IsPaidView = false;
                    break;
                case WheelOfFortuneState.FreeSpinSpent :
                    SetState(WindowState.BuySpinAvailable);
                    Target.IsPaidView = true;
                    break;
                case WheelOfFortuneState.PaidSpinIsAvailable :
                    SetState(WindowState.PaidSpinReady);
                    Target.IsPaidView = true;
                    break;
                // Any other manager state has no matching window state, so it is logged and the
                // window closes.
                default:
                    DebugLogger.Log($"Window can't be initialized with state {state}");
                    SetState(WindowState.Dispose);
                    break;
            }
        }
        
        #endregion
        
        #region FreeSpinReady

        private void OnFreeSpinReady()
        {
            // Points the shared wheel fields at the free wheel; Spin and Stop act on whichever
            // wheel these fields hold.
            _wheel = Target.FreeWheelContainer;
            _wheelAnimator = Target.FreeWheelAnimator;
            Target.OnSpin += OnSpinClick;
        }

        private void OnSpinClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            // A negative index means the manager made no spin. The handler stays subscribed so the
            // player can tap again.
            var index = _wheelOfFortuneManager.TryMakeSpin(SpinType.Free);
            if (index < 0)
            {
                return;
            }
            
            _selectedIndex = index;
            // Unsubscribed before spinning so that further taps are ignored until a ready state
            // subscribes again.
            Target.OnSpin -= OnSpinClick;
            
            SetState(WindowState.Spinning);
        }
        #endregion
        
        #region Spinning

        private void OnSpinning()
        {
            // For the whole spin the close button is hidden and the spin button shows its disabled
            // sprite; OnSpinningEnd restores both.
            Target.SetSpinningTrigger();
            Target.CloseButtonActive = false;
            Target.SpinButtonEnabled = false;
            
            WheelSpin();
            // A delay still running from an earlier spin is completed and dropped before the new
            // one is scheduled.
            if (_tween != null && _tween.IsPlaying())
            {
                _tween.Complete();
                _tween = null;
            }
            _tween = DOVirtual.DelayedCall(WheelSpinDuration,() =>
            {
                // Subscribed before WheelStop so that the view's end-of-spin signal, raised from
                // the stop animation, reaches this mediator.
                Target.OnSpinningEnd += OnSpinningEnd; 
                WheelStop(); 
            });
        }

        private void WheelSpin()
        {
            Target.Spin(_wheel, _wheelAnimator);
        }

        private void WheelStop()
        {
            // Sectors are 45 degrees apart, as in AddToContainer, with a random offset inside the
            // sector. The int Random.Range excludes its upper bound, so index 3 gives 135 +
            // (-20..19), that is 115 to 154.
            var finalAngle = _selectedIndex * 45 + Random.Range(-20, 20);
            Target.Stop(_wheel, _wheelAnimator, finalAngle);
        }

        private void OnSpinningEnd()
        {
            // Removed here so the next spin does not get this handler twice.
            Target.OnSpinningEnd -= OnSpinningEnd;
            Target.SpinButtonEnabled = true;
            Target.CloseButtonActive = true;

            SetState(WindowState.RewardAchieve);
        }
        #endregion

        #region RewardView
        
        private void OnRewardAchieve()
        {
            // The amount is read from Config at the selected sector and shortened by
            // ToShortCountFormat.
            Target.RewardText = $"{Config.rewardsValues[_selectedIndex].ToShortCountFormat()}";
            Target.RewardWindowActive = true;
            // Close and spin buttons are hidden while the reward panel is up, which leaves Claim
            // as the only way forward.
            Target.CloseButtonActive = false;
            Target.SpinButtonActive = false;
            
            Target.OnClaim += OnRewardReceive;
        }

        private void OnRewardReceive()
        {
            Target.OnClaim -= OnRewardReceive;
            Target.SpinButtonActive = true;
            Target.CloseButtonActive = true;
            Target.RewardWindowActive = false;
            
            // A free reward leads to the paid wheel; a paid reward opens the bank.
            SetState(_windowType == SpinType.Free ? WindowState.SwitchingView : WindowState.ShowBank);
        }
        #endregion

        #region FreeToPaidView
        
        private void OnSwitchingView()
        {
            // Config is refreshed after the free spin is used, so the paid texts that
            // UpdateLocales writes in this state read the current config's paidRewardIncreaseRate.
            UpdateConfig();
            Target.OnSwitchingViewEnd += OnAnimationEnd;
            // The view raises OnSwitchingViewEnd when the switch animation finishes, which moves
            // the window to BuySpinAvailable.
            Target.PlaySwitching();
        }

        private void OnAnimationEnd()
        {
            Target.OnSwitchingViewEnd -= OnAnimationEnd;
            SetState(WindowState.BuySpinAvailable);
        }
        #endregion

        #region BuySpinAvailable
        
        private void OnBuySpinAvailable()
        {
            UpdateConfig();
            // In this state a tap on spin starts a purchase instead of a spin.
            Target.OnSpin += BuySpin;
        }

        private void BuySpin()
        {
            // Without internet no purchase is attempted. The window closes and a no-connection
            // dialog opens, and its callback reports the abort.
            if (_networkManager.IsInternetAvailable)
            {
                _purchasingManager.BuyProduct(ProductItem, Locations.DailyBonus, OnPurchaseResponse);
                return;
            }
            // Data is read before Dispose closes the window, so the callback holds the data this
            // window was opened with.
            var dataClone = Data;
            SetState(WindowState.Dispose);
            _confirmationWindowService.OpenNoInternetConnectionWindow(() => dataClone.RaiseOnAborted());
        }
        
        private void OnPurchaseResponse(bool isSuccess)
        {
            // Unsubscribed for both outcomes; on success PaidSpinReady subscribes the paid spin
            // handler instead.
            Target.OnSpin -= BuySpin;
            _wheelOfFortuneManager.UpdateSpinConfigIndex();
            
            var dataClone = Data;
            
            // On failure the window closes first, and the sequence abort is then raised on the
            // saved data.
            SetState(isSuccess ? WindowState.PaidSpinReady : WindowState.Dispose);

            if (!isSuccess) dataClone.RaiseOnSequenceAborted();
        }
        #endregion

        #region PaidSpinReady
        
        private void OnPaidSpinReady()
        {
            UpdateConfig();
            // Points the shared wheel fields at the paid wheel for Spin and Stop.
            _wheel = Target.PaidWheelContainer;
            _wheelAnimator = Target.PaidWheelAnimator;
            Target.OnSpin += OnPaidSpinClick;
        }

        private void OnPaidSpinClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            // As in the free case, a negative index means no spin and the handler stays
            // subscribed.
            var index = _wheelOfFortuneManager.TryMakeSpin(SpinType.Paid);
            if (index < 0)
            {
                return;
            }
            
            _selectedIndex = index;
            Target.OnSpin -= OnPaidSpinClick;
            
            SetState(WindowState.Spinning);
        }
        #endregion
        
        private void OnShowBank()
        {
            // Without a sequence the bank just opens, and nothing is continued when it closes.
            if (Data.Sequence != null)
            {
                _windowsManager.CLOSE += ContinueSequence;
                _cachedData = Data.Sequence;
            }
            
            _windowsManager.Open(WindowId.BANK);
            // This window closes right after the bank opens, and the sequence continues from the
            // windows manager's CLOSE event.
            SetState(WindowState.Dispose);
        }

        private void ContinueSequence(WindowId id)
        {
            // CLOSE fires for any window, so only the bank's close continues the sequence.
            if (id != WindowId.BANK)
            {
                return;
            }
            
            _windowsManager.CLOSE -= ContinueSequence;
            // Unsubscribed first so the abort runs once; then ABORTED is invoked on the saved
            // sequence.
            _cachedData.ABORTED.Invoke();
        }

        private void OnDispose()
        {
            Close();
        }

        #region Tools

        private void UpdateConfig()
        {
            // Paid is chosen when a paid spin is available or no free spin is. A free spin without
            // a paid one gives Free; neither available gives Paid.
            _windowType = _wheelOfFortuneManager.IsPaidSpinAvailable || !_wheelOfFortuneManager.IsFreeSpinAvailable
                ? SpinType.Paid
                : SpinType.Free;
            
            Config = _wheelOfFortuneManager.GetIntervalConfig(_windowType);
            if (_wheelOfFortuneManager.IsDebugMode)
            {
                DebugLogger.Log($"Wheel of Fortune config now is: ({_windowType})");
            }
        }

        private void UpdateTimer()
        {
            // The cooldown time is always written first, and both cooldown texts are cleared while
            // a free spin is available. This runs from UpdateLocales and on every timer change.
            Target.SpinCooldownTimeText = TimeFormatter.ToTimeString(_wheelOfFortuneManager.FreeSpinCooldown);
            if (_wheelOfFortuneManager.IsFreeSpinAvailable)
            {
                Target.SpinCooldownText = string.Empty;
                Target.SpinCooldownTimeText = string.Empty;
            }
        }
        
        protected override void UpdateLocales()
        {
            // Title, claim label and level text are written on every call, whatever the state.
            Target.TitleLabel = "WheelOfFortuneWindowTitle".Localize(LocalesCategory.GameEvents);
            Target.ClaimText = "Claim".Localize();
            Target.LevelCountText = string.Format("WheelOfFortuneLevelMessage".Localize(LocalesCategory.GameEvents),
                                                                _playerManager.VisibleLevel);
            
            switch (_state)
            {
                case WindowState.FreeSpinReady:
                    Target.FreeSpinText = "Spin".Localize();
                    break;
                case WindowState.SwitchingView:
                case WindowState.BuySpinAvailable:
                case WindowState.PaidSpinReady:
                    Target.BonusIncreasePercentText = string.Format("WheelOfFortuneBonusIncrease".Localize(LocalesCategory.GameEvents), 
                                                                Config.paidRewardIncreaseRate);
                    Target.SpinCooldownText = "FreeSpinIn".Localize();
                    // Before purchase the paid button label includes the product's localized
                    // price; once the spin is bought it reads just Spin.
                    Target.PaidSpinText = _state == WindowState.PaidSpinReady
                        ? "Spin".Localize()
                        : $"{"Spin".Localize()} {ProductItem.LocalizePrice}";
                    break;
            }
            
            UpdateTimer();
        }
        #endregion

        /// <summary>
        /// Looked up on first access and stored in Data for later reads. It takes the first bank
        /// pack that the manager accepts by its store ids; if none matches, the lookup runs again
        /// on the next access.
        /// </summary>
        private BankProductItem ProductItem => Data.productItem ?? (Data.productItem =
            _purchasingManager.Packs.FirstOrDefault(pack => 
                                       _wheelOfFortuneManager.IsProductAvailable(pack.GPlayId, pack.AppStoreId)));

        #region Tools
        public override void Mediate(object value)
        {
            base.Mediate(value);

            if (Data != null)
            {
                Data.SetWindow(WindowId.WHEEL_OF_FORTUNE);
            }

            // Timer and close-button subscriptions are removed again in UnMediate.
            _wheelOfFortuneManager.OnTimerChange += UpdateTimer;
            Target.CLOSE_BUTTON_CLICK += CloseByIconClick;
            // Starts the state machine; every later state follows from LoadView.
            SetState(WindowState.LoadView);
        }

        public override void UnMediate()
        {
            Target.CLOSE_BUTTON_CLICK -= CloseByIconClick;
            _wheelOfFortuneManager.OnTimerChange -= UpdateTimer;
            // Each sector mediator created in InstantiateItems is unmediated before the base.
            foreach (var itemsMediator in _itemsMediators)
            {
                itemsMediator.UnMediate();
            }
            base.UnMediate();
        }

        protected override void Close(bool byIconClick = false)
        {
            // Data is read before base.Close. The sequence abort is raised only when the player
            // closed through the close icon, because OnDispose calls Close without the flag.
            var data = Data;
            base.Close(byIconClick);
            if (data != null && byIconClick)
            {
                data.RaiseOnSequenceAborted();
            }
        }

        /// <summary>
        /// The body is empty, so background clicks do nothing for this window.
        /// </summary>
        public override void BackgroundClick()
        {
            
        }
        #endregion
    }
}
