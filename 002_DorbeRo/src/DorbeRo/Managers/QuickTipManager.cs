/*
 * Decides when to offer a booster tip on the selected map level and which booster to suggest. A
 * level qualifies when its point exists and is not passed, the attempt count is exactly three, and
 * no tip has been recorded for it. ReportLose and ReportBoosterUsed add the level to a saved list
 * and raise OnChange, which shuts further tips off for that level. CalculateHelpBooster suggests
 * an owned booster or, if there is none, an affordable one to buy. The level list is saved and
 * restored through QuickTipSaveDTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Traveling.Managers.Map;
using DorbeRo.Enums;

namespace DorbeRo.Managers
{
    public class QuickTipManager : IQuickTipManager, ISavableManager
    {
        private const int ATTEMPTS_FOR_PRESENT = 3;
        
        [Injection.Inject] private IMapProgressManager _mapProgressManager;
        [Injection.Inject] private IInventoryManager _inventoryManager;
        [Injection.Inject] private IMatch2Bridge _match2Bridge;
        [Injection.Inject] private ILastLevelResultManager _lastLevelResultManager;
        [Injection.Inject] private ICoinsShopManager _coinsShopManager;
        
        private readonly OneListener _changeListener = new OneListener();
        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }

        /// <summary>
        /// Level indexes already tipped; this is the only state that is saved.
        /// </summary>
        private List<int> _presentedLevels = new List<int>();
        
        public bool IsAvailable()
        {
            var nextLevel = _match2Bridge.Match2SelectedIndex;
            var point = _mapProgressManager.GetPoint(nextLevel);
            // Attempts must equal ATTEMPTS_FOR_PRESENT exactly, so a level with 2 or 4 attempts is
            // not offered a tip.
            var avaliable = point != null && point.State != MapPointStates.Passed && _lastLevelResultManager.Attempts == ATTEMPTS_FOR_PRESENT && !_presentedLevels.Contains(nextLevel);

            return avaliable;
        }

        public void ReportBoosterUsed()
        {
            if (!_presentedLevels.Contains(_match2Bridge.Match2SelectedIndex))
            {
                _presentedLevels.Add(_match2Bridge.Match2SelectedIndex);
                _changeListener.SafeInvoke();
            }
        }

        public void ReportLose()
        {
            var nextLevel = _match2Bridge.Match2SelectedIndex;
            
            // Records the level only when a tip was available at the time of the loss, for example
            // on the third attempt; losses on earlier attempts change nothing.
            if (IsAvailable() && !_presentedLevels.Contains(nextLevel))
            {
                _presentedLevels.Add(nextLevel);
                _changeListener.SafeInvoke();
            }
        }
        
        public void ValidateAvailability()
        {
            // True when no entry in SelectedBooster is set, including when the dictionary is
            // empty; only then is the level marked.
            var isAllBoosterPacksUsed = _inventoryManager.SelectedBooster.All(b => !b.Value);

            if (!isAllBoosterPacksUsed)
            {
                return;
            }
            
            ReportBoosterUsed();
        }

        /// <summary>
        /// Returns the suggested booster and whether it has to be bought. It picks among the Line,
        /// Bomb and ColorBomb boosters that are limited, have a positive count and are open. For
        /// example Line at 2 and Bomb at 5 gives (BombBooster, false).
        /// </summary>
        public Tuple<GeneralItemId, bool> CalculateHelpBooster()
        {
            var filtratedInventoryList = _inventoryManager.Inventory
                .Where(b => b.Key == GeneralItemId.LineBooster || b.Key == GeneralItemId.BombBooster || b.Key == GeneralItemId.ColorBombBooster)
                .Where(b => !b.Value.IsUnlimited && 0 < b.Value.Count && _inventoryManager.OpenBoosters.Contains(b.Key))
                .OrderBy(b => b.Value.Count)
                .ToDictionary(d => d.Key, d => d.Value);

            if (filtratedInventoryList.Count == 0)
            {
                // No usable stock, so a purchase target is suggested with true; this can be None.
                return new Tuple<GeneralItemId, bool>(CalculateBoosterToBuy(), true);
            }

            var maxCount = filtratedInventoryList.Max(b => b.Value.Count);

            var boostersWithMaxCount = filtratedInventoryList
                .Where(b => b.Value.Count == maxCount)
                .OrderBy(d => d.Key)
                .ToDictionary(d => d.Key, d => d.Value);

            // When several boosters share the largest count, they are ordered by key and the last
            // one is returned.
            return new Tuple<GeneralItemId, bool>(boostersWithMaxCount.Last().Key, false);
        }
        
        /// <summary>
        /// Prefers ColorBomb, then Bomb, if it is open and affordable. Otherwise it falls back to
        /// Line, or None when Line is not open.
        /// </summary>
        private GeneralItemId CalculateBoosterToBuy()
        {
            GeneralItemId outputBooster;
            
            if (IsBoosterAvailableToBuy(GeneralItemId.ColorBombBooster) && _inventoryManager.OpenBoosters.Contains(GeneralItemId.ColorBombBooster))
            {
                outputBooster = GeneralItemId.ColorBombBooster;
            }
            else if (IsBoosterAvailableToBuy(GeneralItemId.BombBooster) && _inventoryManager.OpenBoosters.Contains(GeneralItemId.BombBooster))
            {
                outputBooster = GeneralItemId.BombBooster;
            }
            else
            {
                outputBooster = GeneralItemId.LineBooster;
            }
            
            if (_inventoryManager.OpenBoosters.Contains(outputBooster))
            {
                return outputBooster;
            }

            return GeneralItemId.None;
        }
        
        private bool IsBoosterAvailableToBuy(GeneralItemId id)
        {
            // A strict comparison, so coins equal to the price (100 against 100) do not count as
            // affordable.
            return _inventoryManager.Coins > _coinsShopManager.GetItemPrice(id);
        }

        /// <summary>
        /// The DTO holds the live list itself, not a copy.
        /// </summary>
        public object GetSaveDTO()
        {
            return new QuickTipSaveDTO
            {
                PresentedLevels = _presentedLevels
            };
        }

        /// <summary>
        /// A null list in the save becomes an empty list. A save of any other type resets the
        /// state.
        /// </summary>
        public void ApplySaveDTO(object save)
        {
            var quickTipSaveDTO = save as QuickTipSaveDTO;

            if (quickTipSaveDTO != null)
            {
                _presentedLevels = quickTipSaveDTO.PresentedLevels;
                
                if (_presentedLevels == null)
                {
                    _presentedLevels = new List<int>();
                }
            }

            else
            {
                Reset();
            }
        }

        public void Reset()
        {
            _presentedLevels = new List<int>();
        }
    }

    [Serializable]
    public class QuickTipSaveDTO : ManagerSaveDTOBase
    {
        public List<int> PresentedLevels { get; set; }
    }
}
