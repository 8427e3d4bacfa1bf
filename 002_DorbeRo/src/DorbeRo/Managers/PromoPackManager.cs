/*
 * Chooses which promo offer is current, keeps its expiry deadline, and moves between offers when
 * the deadline passes or a purchase completes. Three nested controllers each hold the bank
 * products of one type (starter, promo and hidden). They hand the current pack to one another
 * through SelectPack, which stores the new id, sets the deadline from the pack's WorkTimeSpan and
 * notifies listeners. Init must run before Update or purchases, because it fills the controllers
 * and subscribes to the one-second timer and to post-purchase updates. The current id and deadline
 * are saved and restored through PromoPackDTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Base.Managers;
using Injection;
using Managers;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;

using DorbeRo.Managers.Purchasing;
using Traveling.UI.Windows;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.Managers
{
    public class PromoPackManager : IHUDIconPresentedManager, IInitializeManager, IPromoPackManager, ISavableManager
    {
        /// <summary>
        /// Holds the packs of one type and reaches into the owning manager to read and change the
        /// current pack and its deadline.
        /// </summary>
        public abstract class PackControllerBase
        {
            public virtual BankProductItem.EType Type { get { return BankProductItem.EType.StarterPack; } }

            public virtual void Init( List<BankProductItem> promoPacks, PromoPackManager manager )
            {
                // The base keeps packs sorted by ascending price, so index 0 is the cheapest and
                // stepping forward moves to pricier packs.
                var packs = promoPacks.Where( i => i.Type == Type ).OrderBy( i => i.Price );
                foreach ( var pack in packs )
                {
                    _packs.Add( pack );
                }

                _manager = manager;
            }

            public virtual bool OnPurchase( string packId = "" )
            {
                // By default a purchase counts as handled when the current pack is not one of this
                // controller's packs.
                return GetPackIndex( _manager.CurrentPackId ) == -1;
            }

            public BankProductItem GetPack( string id )
            {
                var index = _packs.FindIndex( x => x.GuidId == id );
                return index == -1 ? null : _packs[ index ];
            }

            protected int GetPackIndex( string id )
            {
                return _packs.FindIndex( x => x.GuidId == id );
            }

            public void SelectFirstPack()
            {
                // Needs at least one pack of this type, since it indexes the list directly.
                SelectPack( _packs[ 0 ] );
            }

            public void SelectLastPack()
            {
                SelectPack( _packs[ _packs.Count - 1 ] );
            }

            protected void SelectPack( BankProductItem pack )
            {
                // The analytics event is sent only when the pack really changes and the new pack
                // is not hidden. Reselecting the same pack just restarts its timer.
                if ( _manager.CurrentPackId != pack.GuidId )
                {
                    var currentPack = _manager.GetPackById( pack.GuidId );
                    if ( currentPack != null && !currentPack.IsHiddenPack )
                    {
                        _manager._analyticManager.PromoAvailable( currentPack.Title.Replace( ' ', '_' ) );
                    }
                }

                _manager.CurrentPackId = pack.GuidId;
                // The deadline is measured from now, e.g. a pack with a 24-hour WorkTimeSpan
                // chosen at 10:00 UTC expires at 10:00 UTC the next day.
                _manager._checkTimeUtc = TimeHelper.UtcNow() + pack.WorkTimeSpan;
                _manager.OnChangeState();
            }

            public abstract bool OnTimeFinished();

            protected PromoPackManager _manager;
            protected readonly List<BankProductItem> _packs = new List<BankProductItem>();
        }

        public class StarterPackController : PackControllerBase
        {
            public override BankProductItem.EType Type
            {
                get { return BankProductItem.EType.StarterPack; }
            }

            public override void Init( List<BankProductItem> promoPacks, PromoPackManager manager )
            {
                // Unlike the base Init, starter packs keep the order of the given list rather than
                // being sorted by price.
                foreach ( var pack in promoPacks )
                {
                    if ( pack.Type == Type )
                    {
                        _packs.Add( pack );
                    }
                }

                _manager = manager;
            }

            public override bool OnPurchase( string packId = "" )
            {
                var currentPackIndex = GetPackIndex( _manager.CurrentPackId );
                if ( currentPackIndex == -1 )
                {
                    return false;
                }

                // Buying while a starter pack is current moves the player on to the first promo
                // pack.
                _manager._promoPackController.SelectFirstPack();
                return true;
            }

            public override bool OnTimeFinished()
            {
                var packIndex = GetPackIndex( _manager.CurrentPackId );
                if ( packIndex == -1 )
                {
                    return false;
                }

                // Expiry steps to the next starter pack, but the last one is simply reselected
                // with a fresh deadline.
                if ( packIndex < _packs.Count - 1 )
                {
                    packIndex++;
                }

                SelectPack( _packs[ packIndex ] );
                return true;
            }
        }

        public class PromoPackController : PackControllerBase
        {
            public override BankProductItem.EType Type
            {
                get { return BankProductItem.EType.PromoPack; }
            }

            public override bool OnPurchase( string packId = "" )
            {
                var currentPackIndex = GetPackIndex( _manager.CurrentPackId );
                if ( currentPackIndex == -1 )
                {
                    return false;
                }

                var currentPackInDeck = _packs[ currentPackIndex ];
                // If the bought pack is the current one, the offer moves up one step. From the
                // last promo pack it moves to the first hidden pack. Any other purchase restarts
                // the current pack's timer.
                if ( currentPackInDeck.GuidId == packId )
                {
                    if ( currentPackIndex == _packs.Count - 1 )
                    {
                        _manager._hiddenPackController.SelectFirstPack();
                    }
                    else
                    {
                        currentPackIndex++;
                        SelectPack( _packs[ currentPackIndex ] );
                    }

                    return true;
                }

                SelectPack( currentPackInDeck );
                return true;
            }

            public override bool OnTimeFinished()
            {
                var packIndex = GetPackIndex( _manager.CurrentPackId );
                if ( packIndex == -1 )
                {
                    return false;
                }

                // Expiry steps back to the cheaper promo pack. Expiry at the first promo pack
                // falls back to the first starter pack.
                if ( packIndex > 0 )
                {
                    packIndex--;
                    SelectPack( _packs[ packIndex ] );
                }
                else
                {
                    _manager._starterPackController.SelectFirstPack();
                }

                return true;
            }
        }

        public class HiddenPackController : PackControllerBase
        {
            public override BankProductItem.EType Type
            {
                get { return BankProductItem.EType.HiddenPack; }
            }

            public override bool OnTimeFinished()
            {
                var packIndex = GetPackIndex( _manager.CurrentPackId );
                if ( packIndex == -1 )
                {
                    return false;
                }

                // When a hidden pack expires, the offer returns to the last, highest-priced promo
                // pack.
                _manager._promoPackController.SelectLastPack();
                return true;
            }
        }

        [Inject] private IPlayerManager _playerManager;
        [Inject] private PurchasingManager _purchasingManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private ITimer _timer;

        public const int START_LEVEL = 12;

        private readonly PromoPackController _promoPackController = new PromoPackController();
        private readonly StarterPackController _starterPackController = new StarterPackController();
        private readonly HiddenPackController _hiddenPackController = new HiddenPackController();

        private readonly List<PackControllerBase> _packControllers = new List<PackControllerBase>();

        private string _currentPackId;
        private string _previousPackId;
        /// <summary>
        /// UTC moment at which the current pack expires. Update acts only once the clock has passed
        /// it.
        /// </summary>
        public DateTime _checkTimeUtc;
        private SequenceWindowData _sequenceData;
        private bool _lastPackBuyAttemptResult;

        private string CurrentPackId
        {
            get { return _currentPackId; }
            set
            {
                // Every assignment shifts the old id into _previousPackId, so assigning A and then
                // B leaves A as the previous pack.
                _previousPackId = _currentPackId;
                _currentPackId = value;
            }
        }

        public string GetPreviousPackName
        {
            get
            {
                var previousPack = GetPackById( _previousPackId );
                return previousPack != null ? previousPack.Title : "UnknownPack";
            } 
        }

        public event Action OnChange = () => { };

        private readonly OneListener _OnIconColorChangeListener = new OneListener();

        public event Action<Type> OnIconAvailabilityChangedEvent = ( a ) => { };

        public event Action OnIconColorChangeEvent
        {
            add { _OnIconColorChangeListener.Add( value ); }
            remove { _OnIconColorChangeListener.Remove( value ); }
        }

        public bool IsEnable
        {
            // Offers start at player level 12 and only after purchasing is initialized.
            get { return _playerManager.Level >= START_LEVEL && _purchasingManager.IsInit; }
        }

        public bool IsEnableShowUI
        {
            get
            {
                if ( !IsEnable )
                {
                    return false;
                }

                var currentPack = Pack;
                if ( currentPack == null )
                {
                    return false;
                }

                // Hidden packs are never advertised through the icon or UI, even while they are
                // current.
                return currentPack.Type == BankProductItem.EType.StarterPack ||
                       currentPack.Type == BankProductItem.EType.PromoPack;
            }
        }

        public void OnChangeState()
        {
            _OnIconColorChangeListener.SafeInvoke();
            RaiseOnIconAvailabilityChanged();
        }

        public bool IsNeedToIntroduce { get; private set; }
        public BankProductItem Pack { get { return GetPackById( CurrentPackId ); } }
        public BankProductItem PreviousPack { get { return GetPackById( _previousPackId ); } }

        public bool IsPendingGameLose { get; private set; }

        public TimeSpan TimeLeft
        {
            // Clamped at zero, so an expired deadline reports no time left instead of a negative
            // span.
            get { return _checkTimeUtc > TimeHelper.UtcNow() ? _checkTimeUtc - TimeHelper.UtcNow() : TimeSpan.Zero; }
        }

        public long ExpireTimeStamp
        {
            get { return DateOptions.ConvertToTimestamp( _checkTimeUtc ); }
        }

        public void ReportGameLose()
        {
            IsPendingGameLose = true;
        }

        public void ReportPromoPackPresented()
        {
            IsNeedToIntroduce = false;
            IsPendingGameLose = false;
        }

        public void Init()
        {
            // All three controllers read the same PromoPacks list, and each keeps only its own
            // type.
            _starterPackController.Init( _purchasingManager.PromoPacks, this );
            _promoPackController.Init( _purchasingManager.PromoPacks, this );
            _hiddenPackController.Init( _purchasingManager.PromoPacks, this );

            // The order matters: Update, GetPackById and UpdateAfterPurchase ask the controllers
            // in this order.
            _packControllers.Add( _starterPackController );
            _packControllers.Add( _promoPackController );
            _packControllers.Add( _hiddenPackController );

            _timer.ONE_SECOND_TICK += Update;
            _purchasingManager.UPDATE_AFTER_PURCHASE += UpdateAfterPurchase;
        }

        public void Dispose()
        {
            _timer.ONE_SECOND_TICK -= Update;
            _purchasingManager.UPDATE_AFTER_PURCHASE -= UpdateAfterPurchase;
        }

        /// <summary>
        /// Called once a second by the timer, and does nothing until the deadline has passed.
        /// </summary>
        public void Update()
        {
            if ( !IsEnable || _checkTimeUtc > TimeHelper.UtcNow() )
            {
                return;
            }

            // With no current pack, solvent players start on the first promo pack and others on
            // the first starter pack.
            if ( string.IsNullOrEmpty( CurrentPackId ) )
            {
                if ( _playerManager.IsPlayerSolvent )
                {
                    _promoPackController.SelectFirstPack();
                }
                else
                {
                    _starterPackController.SelectFirstPack();
                }

                return;
            }

            // Only the controller owning the current pack returns true and moves the offer on. The
            // others return false because they cannot find it.
            foreach ( var controller in _packControllers )
            {
                if ( controller.OnTimeFinished() )
                {
                    return;
                }
            }
        }

        private BankProductItem GetPackById( string guidId )
        {
            foreach ( var controller in _packControllers )
            {
                var pack = controller.GetPack( guidId );
                if ( pack != null )
                {
                    return pack;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the deadline to now, so the next tick treats the current pack as expired.
        /// </summary>
        public void TestTimeLeft()
        {
            _checkTimeUtc = TimeHelper.UtcNow();
            OnChangeState();
        }

        public void BuySimplePackOrBundle()
        {
            BuyPromo( _purchasingManager.GetSimplePack, null );
        }

        public void BuyPromo( BankProductItem pack, SequenceWindowData data )
        {
            if (pack == null)
            {
                // A missing or hidden pack cancels the window sequence right away, without a
                // purchase.
                data?.RaiseOnSequenceAborted();
                return;
            }

            if ( pack.IsHiddenPack )
            {
                data?.RaiseOnSequenceAborted();
                return;
            }
            
            _sequenceData = data;
            // Remembers the sequence so it can be cancelled after the purchase's result window
            // closes.
            _purchasingManager.BuyProduct( pack, Locations.PromoPack, ResultCallback, null, true );
        }

        private void ResultCallback( bool result )
        {
            // The result is only stored here. The sequence is cancelled later, when the matching
            // window closes.
            _windowsManager.CLOSE += OnWindowCloseCallback;
            _lastPackBuyAttemptResult = result;
        }
        
        private void BreakWindowSequence()
        {
            if ( _sequenceData != null )
            {
                // Clearing the field afterwards means the abort is raised only once per purchase.
                _sequenceData.RaiseOnSequenceAborted();
                _sequenceData = null;
            }
        }
        
        private void OnWindowCloseCallback( WindowId windowId )
        {
            // After success the sequence is cancelled when the reward window closes, and after
            // failure when the confirmation window closes. Other windows closing are ignored and
            // the handler stays subscribed.
            if ( _lastPackBuyAttemptResult && windowId == WindowId.ACHIEVE_REWARD 
                 || !_lastPackBuyAttemptResult && windowId == WindowId.CONFIRMATION )
            {
                _windowsManager.CLOSE -= OnWindowCloseCallback;
                
                BreakWindowSequence();
            }
        }

        private void UpdateAfterPurchase( BankProductItem pack )
        {
            // Purchases made while no pack is current, or while a hidden pack is current, do not
            // move the offer.
            if ( Pack == null || Pack.IsHiddenPack )
            {
                return;
            }

            // A null pack becomes an empty id, which never equals a pack id in the promo
            // controller, so that controller just restarts the current pack.
            var packId = pack != null ? pack.GuidId : string.Empty;
            foreach ( var controller in _packControllers )
            {
                if ( controller.OnPurchase( packId ) )
                {
                    OnChange();
                    OnChangeState();
                    return;
                }
            }

            OnChange();
        }

        public override string ToString()
        {
            var currentPack = Pack;
            if ( currentPack == null )
            {
                return "Pack is empty";
            }

            var currTimeLeft = TimeLeft;

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine( string.Format( "Pack: {0}", Pack.Title ) );
            stringBuilder.AppendLine( string.Format( "Type: {0}", Pack.Type ) );
            stringBuilder.AppendLine( string.Format( "IsEnableShowUI: {0}", IsEnableShowUI ) );
            stringBuilder.AppendLine( string.Format( "Time: {0}, {1:0.00}h",
                TimeHelper.FormatTimer( ExpireTimeStamp - DateOptions.ConvertToTimestamp(TimeHelper.UtcNow()) ), currTimeLeft.TotalHours ) );

            return stringBuilder.ToString();
        }
        
        public void Reset()
        {
            // The empty id and the minimum deadline make the next Update treat the offer as
            // expired and pick a starting pack again.
            CurrentPackId = string.Empty;
            _checkTimeUtc = DateTime.MinValue;
            IsNeedToIntroduce = true;
        }

        public object GetSaveDTO()
        {
            // Stores the deadline as raw ticks next to the current pack id.
            return new PromoPackDTO( CurrentPackId, _checkTimeUtc.Ticks );
        }

        public void ApplySaveDTO( object save )
        {
            // A null or foreign save object is treated as no save and resets the manager.
            var saveData = save as PromoPackDTO;
            if ( saveData == null )
            {
                Reset();
                return;
            }

            // Assigning through the property also moves the id held before loading into the
            // previous pack slot.
            CurrentPackId = saveData.GuidId;
            _checkTimeUtc = saveData.TimeUtc;
        }

        public bool IsIconAvailable { get { return IsEnableShowUI; } }

        private void RaiseOnIconAvailabilityChanged()
        {
            OnIconAvailabilityChangedEvent( typeof ( IPromoPackManager ) );
        }
    }
}
