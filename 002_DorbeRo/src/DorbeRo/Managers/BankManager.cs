/*
 * Tracks bank purchase state, reacts to purchase outcomes with hints and modal windows, and builds
 * the product lists the bank shows. The success, failure and no-connection handlers store a
 * callback and open a confirmation window. That window's close handler runs the callback once and,
 * in the Main or HillClimb state, opens the achieve-reward window, which forces a coin and booster
 * sync. PackItems combines the purchasing manager's packs, the promo pack and an optional
 * wheel-of-fortune pack into a short list and a full list, and the full list's order depends on
 * player solvency. BankSaveDTO carries the persisted fields out through GetSaveDTO and back in
 * through ApplySaveDTO. Reset supplies defaults when no DTO applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Db;
using Base.Managers;
using Base.Requests;
using DefaultNamespace;
using Injection;
using Managers;
using MVC.Common;
using Traveling;
using Traveling.Behaviors;
using Traveling.Behaviors.Interfaces;
using Traveling.Configs;
using Traveling.Enumerators;
using Traveling.Managers;
using Traveling.Managers.Environment;
using Traveling.Managers.Player;
using Traveling.Managers.Player.Inventory;
using Traveling.Managers.Purchasing.Common;
using Traveling.Managers.Purchasing.Services;
using Traveling.Tasks.Map.Animations;
using Traveling.Tools.Exceptions;
using Traveling.Tools.Helpers;
using Traveling.UI.VO;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Hint;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Traveling.Services;
using DorbeRo.UI.WindowsBase;
using DorbeRo.VO;
using ITaskScheduler = Tasks.ITaskScheduler;

namespace DorbeRo.Managers
{
    /// <summary>
    /// Snapshot of the persisted bank fields; Promo is not part of it.
    /// </summary>
    [Serializable]
    public class BankSaveDTO : ManagerSaveDTOBase
    {
        public float BankLastPurchasePrice { get; set; }
        public DateTime BankLastPurchaseDate { get; set; }
        public bool BankDisableConfirmPurchase { get; set; }
        public int PurchaseSequenceNumber { get; set; }
        public List<string> BankTransactionLocations { get; set; }
        /// <summary>
        /// Debug dump of the snapshot. The foreach needs BankTransactionLocations to be non-null.
        /// </summary>
        public override string ToString()
        {
            var s = new System.Text.StringBuilder();
            s.AppendLine(" - Bank Save - ");

            s.AppendLine(" last purchase ");
            s.AppendLine("price : " + BankLastPurchasePrice);
            s.AppendLine("date : " + BankLastPurchaseDate);

            s.AppendLine();

            s.AppendLine("disable confirm purchase : " + BankDisableConfirmPurchase);
            s.AppendLine("purchase sequence number : " + PurchaseSequenceNumber);

            s.AppendLine();

            s.AppendLine(" transaction locations ");
            foreach (var location in BankTransactionLocations) 
                s.AppendLine(location);

            return s.ToString();
        }

    }

    
    public class BankManager : IBankManager, ISavableManager
    {
        [Inject]
        private IHintManager _hintManager;

        [Inject]
        private IPlayerManager _playerManager;
        
        [Inject]
        private IWindowsManager _windowsManager;

        [Inject]
        private IPromoPackManager _promoPackManager;

        [Inject]
        private IInventoryManager _inventoryManager;

        [Inject]
        private IGameStateManager _gameStateManager;

        [Inject]
        private PurchasingManager _purchasingManager;

        [Inject]
        private IWheelOfFortuneManager _wheelOfFortuneManager;

        [Inject]
        private IConfirmationWindowService _confirmationWindowService;

        /// <summary>
        /// Holds only one pending callback: a second outcome handler called before the window
        /// closes replaces the first.
        /// </summary>
        private Action _callback;

        /// <summary>
        /// Backs OnChange; in this class only UpdateLastPurchasePrice invokes it.
        /// </summary>
        private readonly OneListener _changeListener = new OneListener();

        public event Action OnChange
        {
            add
            {
                _changeListener.Add(value);
            }
            remove
            {
                _changeListener.Remove(value);
            }
        }

        public float BankLastPurchasePrice { get; set; }
        public DateTime BankLastPurchaseDate { get; set; }
        public bool BankDisableConfirmPurchase { get; set; }

        public Promo Promo { get; set; }
        public int PurchaseSequenceNumber { get; set; }
        public List<string> BankTransactionLocations { get; set; }

        public void UpdateLastPurchasePrice(float price)
        {
            BankLastPurchasePrice = price;
            // A zero price resets the date to the Unix epoch, the same value Reset uses, so price
            // 0 reads as no purchase; any other price stamps the current UTC time.
            BankLastPurchaseDate = price.IsEqual(0f) ? new DateTime(1970, 01, 01) : DateTime.UtcNow;

            _changeListener.Invoke();
        }

        /// <summary>
        /// When callSuccessWindow is false, the callback is stored but not run here; it waits until
        /// some later window close runs OnModalDialogClosedCallback.
        /// </summary>
        public void OnSuccessBuy(Action callback, bool callSuccessWindow)
        {
            _callback = callback;

            _hintManager.HideNotification();

            if (callSuccessWindow)
                _confirmationWindowService.OpenSuccessWindow(OnModalDialogClosedCallback);
        }

        /// <summary>
        /// The callback is cleared after it runs, so it fires at most once even if several windows
        /// close.
        /// </summary>
        private void OnModalDialogClosedCallback()
        {
            if (_callback != null)
            {
                _callback();
                _callback = null;
            }

            if (_gameStateManager.Current == GameState.Main || _gameStateManager.Current == GameState.HillClimb)
                _windowsManager.Open(WindowId.ACHIEVE_REWARD, new AnimateAchieveRewardWindowData(() =>
                {
                    _inventoryManager.ForceSyncCoins();
                    _inventoryManager.ForceSyncVisibleBoosters();
                }));
        }

        /// <summary>
        /// Shows the processing hint with a zero showTime; the success and failure handlers hide it
        /// through HideNotification.
        /// </summary>
        public void OnProcessingBuy()
        {
            _hintManager.Notify(new HintData
            {
                type = HintType.Processing,
                showTime = 0f
            });
        }

        public void OnFailedBuy(Action callback)
        {
            _callback = callback;

            _hintManager.HideNotification();

            _confirmationWindowService.OpenFailedWindow(OnModalDialogClosedCallback);
        }

        /// <summary>
        /// Unlike the success and failure handlers, this one does not call HideNotification before
        /// opening its window.
        /// </summary>
        public void OnInternetConnectionError(Action callback)
        {
            _callback = callback;
            
            _confirmationWindowService.OpenNoInternetConnectionWindow(OnModalDialogClosedCallback);
        }

        public ProductItems PackItems
        {
            get
            {
                // Takes the first pack the wheel-of-fortune manager reports as available. While
                // the game state is Game the predicate is false for every pack, so the result is
                // null and no wheel item is shown.
                var wheelOfFortuneProduct =
                    _purchasingManager.Packs.FirstOrDefault(pack =>
                        _wheelOfFortuneManager.IsProductAvailable(pack.GPlayId, pack.AppStoreId) && _gameStateManager.Current != GameState.Game);
                
                return new ProductItems(_purchasingManager.Packs, _promoPackManager.Pack, wheelOfFortuneProduct,
                    _playerManager.IsPlayerSolvent);
            }
        }

        /// <summary>
        /// Builds both bank lists once at construction. The short list always uses the non-solvent
        /// rules, and only the full list depends on solvency.
        /// </summary>
        public class ProductItems
        {
            /// <summary>
            /// Caps the wheel, promo and bundle items in the short list, and separately caps the
            /// simple packs added after them.
            /// </summary>
            private const int MaxVisibleCount = 2;

            public class PacksData
            {
                public PacksData(List<BankProductItem> packs, BankProductItem promoPack,
                    BankProductItem wheelOfFortune)
                {
                    // Packs are split by their flags. A pack with neither flag lands in neither
                    // list and never shows.
                    SimplePacks =
                        new List<BankProductItem>(packs.FindAll(x => x.IsSimplePack));
                    BundlePacks =
                        new List<BankProductItem>(packs.FindAll(x => x.IsBundlePack));

                    PromoPack = promoPack;
                    WheelOfFortune = wheelOfFortune;
                }

                public List<BankProductItem> SimplePacks { get; private set; }
                public List<BankProductItem> BundlePacks { get; private set; }
                public BankProductItem PromoPack;
                public BankProductItem WheelOfFortune;
            }

            public ProductItems(List<BankProductItem> packs, BankProductItem promoPack,
                BankProductItem wheelOfFortune, bool isPlayerSolvent)
            {
                var data = new PacksData(packs, promoPack, wheelOfFortune);
                
                PacksShortList = GetNonSolventPackShortList(data);

                PacksFullList = isPlayerSolvent
                    ? GetSolventPackFullList(data)
                    : GetNonSolventPackFullList(data);
            }

            public List<BankProductItem> PacksShortList { get; private set;}
            public List<BankProductItem> PacksFullList { get; private set; }

            /// <summary>
            /// Insert WOF, visible Promo pack and all bundle packs, sorted in descending price order,
            /// then all simple packs
            /// </summary>
            private List<BankProductItem> GetSolventPackFullList(PacksData data)
            {
                var tmpList = new List<BankProductItem>();
                
                var bundlePacks = data.BundlePacks;
                var simplePacks = data.SimplePacks;
                var promoPack = data.PromoPack;
                var wheelOfFortune = data.WheelOfFortune;

                if (wheelOfFortune != null)
                    tmpList.Add(wheelOfFortune);
                
                if (promoPack != null && !promoPack.IsHiddenPack)
                    tmpList.Add(promoPack);
                
                bundlePacks.ForEach(x => tmpList.Add(x));
                // Wheel, promo and bundle items are sorted together, and Reverse flips
                // SortByPrice's order. For example, items sorted as prices 1, 3, 10 come out 10,
                // 3, 1.
                tmpList.Sort(BankProductItem.SortByPrice);
                tmpList.Reverse();
                
                // Simple packs go after the sorted block in their original order, unsorted.
                simplePacks.ForEach(x => tmpList.Add(x));
                
                return tmpList;
            }

            /// <summary>
            /// Insert WOF and visible Promo pack, bundle packs not cheaper than the promo pack
            /// until the list holds two items, and the first two simple packs
            /// </summary>
            private List<BankProductItem> GetNonSolventPackShortList(PacksData data)
            {
                var tmpList = new List<BankProductItem>();
                
                var bundlePacks = data.BundlePacks;
                var simplePacks = data.SimplePacks;
                var promoPack = data.PromoPack;
                var wheelOfFortune = data.WheelOfFortune;
                
                // Stays 0 when no promo is visible, so every bundle then passes the price check
                // below.
                var minVisiblePackPrice = 0f;
                
                if (wheelOfFortune != null)
                    tmpList.Add(wheelOfFortune);
                
                if (promoPack != null && !promoPack.IsHiddenPack)
                {
                    tmpList.Add(promoPack);
                    minVisiblePackPrice = promoPack.Price;
                }
                
                // choose visible bundle packs
                foreach (var pack in bundlePacks)
                {
                    // The count includes the wheel and promo items: with both present the list
                    // already holds two, so no bundle is added.
                    if (tmpList.Count == MaxVisibleCount) break;
                    
                    // Example: with no wheel and a visible promo at 4.99, a bundle at 2.99 is
                    // skipped and one at 9.99 is added, which fills the list to two.
                    if (pack.Price >= minVisiblePackPrice)
                        tmpList.Add(pack);
                }
                
                // choose minimal visible simple pack
                var count = 0; 
                // This counter is separate from tmpList.Count, so up to two simple packs are added
                // on top. The short list can reach four items.
                foreach (var pack in simplePacks)
                {
                    if (count >= MaxVisibleCount) break;
                    
                    count++;
                    tmpList.Add(pack);
                }

                return tmpList;
            }
            
            /// <summary>
            /// Insert WOF, visible Promo pack and all bundle packs, sorted in ascending price order,
            /// then all simple packs
            /// </summary>
            private List<BankProductItem> GetNonSolventPackFullList(PacksData data)
            {
                 var tmpList = new List<BankProductItem>();
                 
                 var bundlePacks = data.BundlePacks;
                 var simplePacks = data.SimplePacks;
                 var promoPack = data.PromoPack;
                 var wheelOfFortune = data.WheelOfFortune;
                 
                 if (wheelOfFortune != null)
                     tmpList.Add(wheelOfFortune);
                
                var promoVisible = promoPack != null && !promoPack.IsHiddenPack;
                if (promoVisible)
                    tmpList.Add(promoPack);
                
                bundlePacks.ForEach(x => tmpList.Add(x));
                // Same block as the solvent list but without Reverse, so it keeps SortByPrice's
                // own order; simple packs again follow unsorted.
                tmpList.Sort(BankProductItem.SortByPrice);
                
                simplePacks.ForEach(x => tmpList.Add(x));
                
                return tmpList;
            }
        }

        /// <summary>
        /// The list is passed by reference, so later changes to the manager's list also show in
        /// this DTO.
        /// </summary>
        public object GetSaveDTO()
        {
            return new BankSaveDTO
            {
                BankLastPurchasePrice = BankLastPurchasePrice,
                BankLastPurchaseDate = BankLastPurchaseDate,
                BankDisableConfirmPurchase = BankDisableConfirmPurchase,
                PurchaseSequenceNumber = PurchaseSequenceNumber,
                BankTransactionLocations = BankTransactionLocations
            };
        }

        /// <summary>
        /// Any value that is not a BankSaveDTO, including null, falls back to Reset. A valid DTO
        /// leaves Promo untouched.
        /// </summary>
        public void ApplySaveDTO(object save)
        {
            var dto = save as BankSaveDTO;
            if (dto != null)
            {
                BankLastPurchasePrice = dto.BankLastPurchasePrice;
                BankLastPurchaseDate = dto.BankLastPurchaseDate;
                BankDisableConfirmPurchase = dto.BankDisableConfirmPurchase;
                PurchaseSequenceNumber = dto.PurchaseSequenceNumber;
                BankTransactionLocations = dto.BankTransactionLocations;
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// Restores the defaults without invoking the change listener. Promo is cleared here but is
        /// never saved or restored by the DTO methods.
        /// </summary>
        public void Reset()
        {
            PurchaseSequenceNumber = 0;
            BankLastPurchasePrice = 0f;
            Promo = null;
            BankLastPurchaseDate = new DateTime(1970, 01, 01);
            BankTransactionLocations = new List<string>();
            BankDisableConfirmPurchase = false;
        }
    }
}
