using System;
using System.Collections.Generic;
using System.Linq;
using Injection;
using Managers;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    /// <summary>
    /// Coins and boosters. Lives, stars and timed boosters given through Add go to the managers
    /// that keep them.
    /// </summary>
    public class InventoryManager : IInventoryManager
    {
        /// <summary>
        /// Reset gives each of these a model with count 0, and AchieveTutorialBoosters only opens
        /// boosters from this list.
        /// </summary>
        public static readonly GeneralItemId[] EmbeddedBoosters =
        {
            GeneralItemId.LineBooster, GeneralItemId.BombBooster, GeneralItemId.ColorBombBooster,
            GeneralItemId.Eraser, GeneralItemId.ColorMagnet, GeneralItemId.RollingPin, GeneralItemId.BoxOfSoda
        };

        [Inject] private ITimer _timer;
        [Inject] private ILivesManager _livesManager;
        [Inject] private IStarChestManager _starChestManager;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private ILocalDataManager _localDataManager;

        private readonly OneListener _changeListener = new OneListener();

        public InventoryManager()
        {
            // Built here so the dictionaries exist before injection and Init.
            Reset();
        }

        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }

        public int Coins { get; private set; }
        public int VisibleCoins { get; private set; }
        /// <summary>
        /// Coins is the real balance and VisibleCoins the shown one. They differ after a change
        /// made with sync off, until ForceSyncCoins runs.
        /// </summary>
        public bool IsCoinsOutOfSync { get { return Coins != VisibleCoins; } }

        public Dictionary<GeneralItemId, BoosterModel> Inventory { get; set; }
        public Dictionary<GeneralItemId, int> VisibleBoosters { get; private set; }
        /// <summary>
        /// Builds the whole difference dictionary on every read.
        /// </summary>
        public bool IsBoostersOutOfSync { get { return GenerateDeSyncBoosters().Count > 0; } }

        public List<GeneralItemId> OpenBoosters { get; set; }
        public Dictionary<GeneralItemId, bool> SelectedBooster { get; set; }

        public void Init()
        {
            _timer.ONE_SECOND_TICK += OnTick;
        }

        private void OnTick()
        {
            foreach (var booster in Inventory.Values)
            {
                booster.Update(_changeListener);
            }
        }

        #region Items

        /// <summary>
        /// isSync defaults to false here, unlike AddCoins and AddBooster, so by default coins and
        /// boosters given through Add leave the visible values behind. It has no effect on lives,
        /// stars or timed boosters.
        /// </summary>
        public void Add(GeneralItemId itemId, int count = 1, bool isSync = false)
        {
            switch (itemId)
            {
                case GeneralItemId.Coin:
                    AddCoins(count, isSync);
                    break;
                case GeneralItemId.SingleLife:
                    _livesManager.AddLives(count);
                    break;
                case GeneralItemId.FillLives:
                    // The count is ignored; lives are filled by MaxLivesCount.
                    _livesManager.AddLives(_livesManager.MaxLivesCount);
                    break;
                case GeneralItemId.InfinityLives:
                    _livesManager.AddUnlimLives(count);
                    break;
                case GeneralItemId.Star:
                    _starChestManager.TotalStars += count;
                    break;
                // Timed boosters: the count is the seconds the booster stays unlimited.
                case GeneralItemId.InfinityLineBooster:
                    AddUnlimitedTime(GeneralItemId.LineBooster, count);
                    break;
                case GeneralItemId.InfinityBombBooster:
                    AddUnlimitedTime(GeneralItemId.BombBooster, count);
                    break;
                case GeneralItemId.InfinityColorBombBooster:
                    AddUnlimitedTime(GeneralItemId.ColorBombBooster, count);
                    break;
                default:
                    AddBooster(itemId, count, isSync);
                    break;
            }
        }

        private void AddUnlimitedTime(GeneralItemId item, int seconds)
        {
            GetModel(item).SetTime(seconds);
            _changeListener.SafeInvoke();
        }

        public bool TrySpendCoins(int value, bool isSyncVisible = true)
        {
            // A negative amount or one above the balance changes nothing and returns false. For
            // example, 50 coins and a spend of 60 is refused.
            if (value < 0 || value > Coins)
            {
                return false;
            }

            Coins -= value;
            if (isSyncVisible)
            {
                VisibleCoins = Coins;
            }

            _changeListener.SafeInvoke();
            return true;
        }

        public void AddCoins(int value, bool isSyncVisible = true)
        {
            Coins += value;
            if (isSyncVisible)
            {
                VisibleCoins = Coins;
            }

            _changeListener.SafeInvoke();
        }

        public void AddBooster(GeneralItemId item, int count = 1, bool isSyncVisible = true)
        {
            var model = GetModel(item);
            model.Count += count;
            if (isSyncVisible)
            {
                VisibleBoosters[item] = model.Count;
            }

            _changeListener.SafeInvoke();
        }

        /// <summary>
        /// Unlimited boosters, and boosters given free by the level's tutorial, are used without
        /// spending.
        /// </summary>
        public bool TrySpendItem(GeneralItemId item, int count = 1)
        {
            // Unlimited boosters and boosters free in their tutorial level cost nothing and raise
            // no change event.
            if (InfinityByTutorial(item) || Inventory.ContainsKey(item) && Inventory[item].IsUnlimited)
            {
                return true;
            }

            if (Count(item) < count)
            {
                return false;
            }

            Inventory[item].Count -= count;
            // A spend always brings the visible count in line with the real one.
            VisibleBoosters[item] = Inventory[item].Count;
            _changeListener.SafeInvoke();
            return true;
        }

        public bool TrySelectItem(GeneralItemId item, int count = 1)
        {
            // The same test as TrySpendItem, but nothing is spent; only the selection flag is set.
            var isAvailable = InfinityByTutorial(item) || Inventory.ContainsKey(item) && Inventory[item].IsUnlimited
                              || Count(item) >= count;
            if (isAvailable)
            {
                SelectedBooster[item] = true;
                _changeListener.SafeInvoke();
            }

            return isAvailable;
        }

        public void DeselectAllBoosters()
        {
            // The keys are copied because assigning to the dictionary during key enumeration
            // throws. No change event is raised.
            foreach (var item in SelectedBooster.Keys.ToList())
            {
                SelectedBooster[item] = false;
            }
        }

        public bool IsContains(GeneralItemId itemId)
        {
            // An unlimited booster counts as held even with a count of 0.
            return Inventory.ContainsKey(itemId) && (Inventory[itemId].Count > 0 || Inventory[itemId].IsUnlimited);
        }

        public int Count(GeneralItemId itemId)
        {
            if (itemId == GeneralItemId.Coin)
            {
                return Coins;
            }

            return Inventory.ContainsKey(itemId) ? Inventory[itemId].Count : 0;
        }

        /// <summary>
        /// Inventory, VisibleBoosters and SelectedBooster entries are created together, so a
        /// booster made here can be read in all three.
        /// </summary>
        private BoosterModel GetModel(GeneralItemId item)
        {
            if (!Inventory.ContainsKey(item))
            {
                Inventory[item] = new BoosterModel(item);
                VisibleBoosters[item] = 0;
                SelectedBooster[item] = false;
            }

            return Inventory[item];
        }

        #endregion

        #region Tutorial

        /// <summary>
        /// The level where the booster's tutorial is played, or -1 for an item with no tutorial.
        /// </summary>
        private int TutorialLevel(GeneralItemId item)
        {
            var config = _localDataManager.Config;
            switch (item)
            {
                case GeneralItemId.LineBooster:
                case GeneralItemId.BombBooster:
                case GeneralItemId.ColorBombBooster:
                    // The three power-ups share one tutorial level.
                    return config.powerUpTutorial;
                case GeneralItemId.Eraser:
                    return config.eraserTutorial;
                case GeneralItemId.ColorMagnet:
                    return config.colorMagnetTutorial;
                case GeneralItemId.RollingPin:
                    return config.rollingPinTutorial;
                case GeneralItemId.BoxOfSoda:
                    return config.boxOfSodaTutorial;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The booster is free while its tutorial level is played.
        /// </summary>
        public bool InfinityByTutorial(GeneralItemId item)
        {
            // Nothing is free while the config is not loaded.
            return _localDataManager.Config != null && _playerManager.Level == TutorialLevel(item);
        }

        public bool AvailableAfterTutorial(GeneralItemId item)
        {
            // The booster is open and the player is not in its tutorial level right now.
            return OpenBoosters.Contains(item) && !InfinityByTutorial(item);
        }

        /// <summary>
        /// A won tutorial level opens its boosters for good.
        /// </summary>
        public void AchieveTutorialBoosters()
        {
            foreach (var item in EmbeddedBoosters.Where(InfinityByTutorial))
            {
                if (!OpenBoosters.Contains(item))
                {
                    OpenBoosters.Add(item);
                }
            }

            // Raised even when nothing new was opened.
            _changeListener.SafeInvoke();
        }

        #endregion

        #region Sync

        public void ForceSyncCoins()
        {
            VisibleCoins = Coins;
            _changeListener.SafeInvoke();
        }

        /// <summary>
        /// Changes only the shown value, so IsCoinsOutOfSync stays true until ForceSyncCoins runs.
        /// </summary>
        public void ForceSetVisualCoins(int coinsOverride)
        {
            VisibleCoins = coinsOverride;
            _changeListener.SafeInvoke();
        }

        public void ForceSyncVisibleBoosters()
        {
            foreach (var booster in Inventory)
            {
                VisibleBoosters[booster.Key] = booster.Value.Count;
            }

            _changeListener.SafeInvoke();
        }

        /// <summary>
        /// Each value is the real count minus the visible one, with a missing visible entry counted
        /// as 0. For example, real 5 and visible 3 gives +2, and real 4 with no visible entry gives
        /// +4.
        /// </summary>
        public Dictionary<GeneralItemId, int> GenerateDeSyncBoosters()
        {
            return Inventory
                .Where(b => !VisibleBoosters.ContainsKey(b.Key) || VisibleBoosters[b.Key] != b.Value.Count)
                .ToDictionary(b => b.Key, b => b.Value.Count - (VisibleBoosters.ContainsKey(b.Key) ? VisibleBoosters[b.Key] : 0));
        }

        #endregion

        #region Save

        /// <summary>
        /// Boosters in the DTO replace the ones held; boosters not listed keep their models.
        /// </summary>
        public void ApplyServerSaveDTO(InventoryDTO dto)
        {
            Coins = dto.Coins;
            VisibleCoins = Coins;
            foreach (var booster in dto.Boosters)
            {
                Inventory[booster.Type] = new BoosterModel(booster);
            }

            ForceSyncVisibleBoosters();
        }

        /// <summary>
        /// Purchases set counts rather than add to them. The open list is replaced only when the
        /// progress has one.
        /// </summary>
        public void ConvertAndApplyLegacyProgress(PlayerProgress progressToParse)
        {
            Coins = progressToParse.coins;
            VisibleCoins = Coins;
            if (progressToParse.purchases != null)
            {
                foreach (var item in progressToParse.purchases)
                {
                    GetModel(item.Key).Count = item.Value;
                }
            }

            if (progressToParse.openElements != null)
            {
                OpenBoosters = new List<GeneralItemId>(progressToParse.openElements);
            }

            ForceSyncVisibleBoosters();
        }

        /// <summary>
        /// Raises no change event.
        /// </summary>
        public void Reset()
        {
            Coins = 0;
            VisibleCoins = 0;
            Inventory = new Dictionary<GeneralItemId, BoosterModel>();
            VisibleBoosters = new Dictionary<GeneralItemId, int>();
            SelectedBooster = new Dictionary<GeneralItemId, bool>();
            OpenBoosters = new List<GeneralItemId>();
            foreach (var item in EmbeddedBoosters)
            {
                GetModel(item);
            }
        }

        public object GetSaveDTO()
        {
            return new InventorySaveDTO
            {
                Coins = Coins,
                VisibleCoins = VisibleCoins,
                Boosters = Inventory.Values.Select(b => b.GetDTO()).ToList(),
                OpenBoosters = new List<GeneralItemId>(OpenBoosters)
            };
        }

        public void ApplySaveDTO(object save)
        {
            // Reset runs first, so a null or foreign save leaves a fresh inventory that still has
            // the embedded boosters.
            Reset();
            var dto = save as InventorySaveDTO;
            if (dto == null)
            {
                return;
            }

            Coins = dto.Coins;
            // Restored as saved, so it can differ from Coins.
            VisibleCoins = dto.VisibleCoins;
            foreach (var booster in dto.Boosters ?? new List<BoosterDTO>())
            {
                Inventory[booster.Type] = new BoosterModel(booster);
                VisibleBoosters[booster.Type] = booster.Count;
                SelectedBooster[booster.Type] = false;
            }

            // The DTO's own list is used, not a copy.
            OpenBoosters = dto.OpenBoosters ?? new List<GeneralItemId>();
        }

        #endregion
    }
}
