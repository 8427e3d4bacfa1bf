/*
 * Contract for the player's coins and boosters that keeps real amounts next to visible ones, which
 * can fall out of sync and be forced back; it also tracks opened and selected boosters,
 * tutorial-related booster rules, and applying server or legacy saves.
 */
using System.Collections.Generic;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface IInventoryManager :IInitializeManager, ISavableManager
    {
        int Coins { get; }
        int VisibleCoins { get; }
        bool IsCoinsOutOfSync { get; }

        Dictionary<GeneralItemId, BoosterModel> Inventory { get; set; }

        Dictionary<GeneralItemId, int> VisibleBoosters { get; }
        bool IsBoostersOutOfSync { get; }
        bool InfinityByTutorial(GeneralItemId item);

        List<GeneralItemId> OpenBoosters { get; set; }
        Dictionary<GeneralItemId, bool> SelectedBooster { get; set; }

        void DeselectAllBoosters();
        void Add(GeneralItemId itemId, int count = 1, bool isSync = false);

        /// <summary>
        /// Returns whether spending succeeded; isSyncVisible selects whether the visible amount is
        /// updated too.
        /// </summary>
        bool TrySpendCoins(int value, bool isSyncVisible = true);
        void AddCoins(int value, bool isSyncVisible = true);

        void AddBooster(GeneralItemId item, int count = 1, bool isSyncVisible = true);

        bool TrySpendItem(GeneralItemId item, int count = 1);
        bool TrySelectItem(GeneralItemId item, int count = 1);

        bool IsContains(GeneralItemId itemId);
        int Count(GeneralItemId itemId);

        bool AvailableAfterTutorial(GeneralItemId item);

        void ForceSyncCoins();
        void ForceSetVisualCoins(int coinsOverride);
        void ForceSyncVisibleBoosters();
        Dictionary<GeneralItemId, int> GenerateDeSyncBoosters();

        /// <summary>
        /// Server saves arrive typed as InventoryDTO, unlike the object-typed ApplySaveDTO from
        /// ISavableManager.
        /// </summary>
        void ApplyServerSaveDTO(InventoryDTO dto);

        void ConvertAndApplyLegacyProgress(PlayerProgress progressToParse);

        void AchieveTutorialBoosters();
    }
}
