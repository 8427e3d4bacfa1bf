/*
 * Turns the player's pre-level booster choices into bonus power-ups for the match engine. Each
 * selected limited booster is spent one unit at a time. Crown Rush reward boosters are added
 * outside hill-climb games, and every unlimited inventory item adds its power-up whether or not it
 * was selected. The combined list goes to the match bridge in one call, a save of all models is
 * queued so the spent stock persists, and the selection is cleared. The task completes
 * synchronously within Execute.
 */
using System.Collections.Generic;
using Injection;
using DorbeRo.Enums;
using DefaultNamespace;
using Match2;
using Traveling.Enumerators;
using Traveling.Enumerators.ModelStore;
using Traveling.HillClimb;
using DorbeRo;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace System {
    using PowerUp = global::Match2.PowerUp;
    using RewardItem = global::DorbeRo.VO.RewardItem;

    public class AddBoostersToSpawnTask : AsyncTaskBase {
        private IInventoryManager _inventoryManager;
        private ICrownRushManager _crownRushManager;
        private IManageableTaskScheduler _manageableTaskScheduler;
        private IMatch2Bridge _match2Bridge;
        private IInjector _injector;
        private IHillClimbManager _hillClimbManager;
        private IMatch2AnalyticsManager _match2AnalyticsManager;
        
        public AddBoostersToSpawnTask(IInjector injector) {
            _injector = injector;
            _inventoryManager = _injector.Get<IInventoryManager>();
            _crownRushManager = _injector.Get<ICrownRushManager>();
            _manageableTaskScheduler = _injector.Get<IManageableTaskScheduler>();
            _match2Bridge = _injector.Get<IMatch2Bridge>();
            _hillClimbManager = _injector.Get<IHillClimbManager>();
            _match2AnalyticsManager = _injector.Get<IMatch2AnalyticsManager>();
        }

        protected override void Execute() {
            base.Execute();
            ProcessSpawningBoosters();
            IsCompleted = true;
        }

        private void ProcessSpawningBoosters() {
            // Works on a copy, so the loop does not enumerate the inventory manager's own
            // selection dictionary while items are being spent.
            var selectedBoosters =
                new Dictionary<GeneralItemId, bool>(
                    _inventoryManager.SelectedBooster);
            var powerUps = new List<PowerUp>();
            foreach (var item in selectedBoosters) {
                // Unselected entries are skipped, and so are unlimited ones, because the last loop
                // adds those without spending. Handling them here would add them twice. E.g. Line
                // selected with 2 left and Bomb selected but unlimited: Line is spent to 1 and
                // gives LinePowerUp here, while Bomb gives RadialBomb only in the last loop.
                if (!item.Value || _inventoryManager.Inventory[item.Key].IsUnlimited) {
                    continue;
                }

                // Only a successful spend yields a power-up and an analytics entry.
                if (_inventoryManager.TrySpendItem(item.Key, 1)) {
                    AddBooster(item.Key, ref powerUps);
                    _match2AnalyticsManager.AddUsedPowerUps(item.Key);
                }
            }

            if (!_hillClimbManager.IsHillClimbGame) {
                if (_crownRushManager.IsActive && _crownRushManager.BoostersToSpawn != null) {
                    foreach (RewardItem item in _crownRushManager.BoostersToSpawn) {
                        // Each reward item contributes Quantity copies, e.g. quantity 3 of
                        // BombBooster adds three RadialBomb entries.
                        for (int i = 0; i < item.Quantity; i++) {
                            AddBooster(item.Id, ref powerUps);
                        }
                    }
                }
            }

            foreach (var pair in _inventoryManager.Inventory) {
                if (pair.Value.IsUnlimited) {
                    AddBooster(pair.Value.Type, ref powerUps);
                }
            }
            _match2Bridge.SetBonusPowerUps(powerUps);
            _manageableTaskScheduler.QueueTask(new SaveModelsTask(_injector));
            _inventoryManager.DeselectAllBoosters();
        }

        private static void AddBooster(GeneralItemId boosterId, ref List<PowerUp> powerUps) {
            // Regular and infinity variants map to the same power-up; any other item ID adds
            // nothing.
            switch (boosterId) {
                case GeneralItemId.LineBooster:
                case GeneralItemId.InfinityLineBooster:
                    powerUps.Add(PowerUp.LinePowerUp);
                    break;
                case GeneralItemId.BombBooster:
                case GeneralItemId.InfinityBombBooster:
                    powerUps.Add(PowerUp.RadialBomb);
                    break;
                case GeneralItemId.ColorBombBooster:
                case GeneralItemId.InfinityColorBombBooster:
                    powerUps.Add(PowerUp.ColorCompass);
                    break;
            }
        }
    }
}
