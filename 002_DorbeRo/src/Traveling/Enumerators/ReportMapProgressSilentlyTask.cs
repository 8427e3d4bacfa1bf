/*
 * Applies the last played level's result to map progress with no animation step. On a win, the
 * stars go to the star chest, the level's point is marked passed with its stars and attempt
 * counts, the next point is opened, and the map change event fires. On a loss, only the attempt
 * count is stored. Either way, the player's level is then set from the highest opened point,
 * falling back to the highest passed one.
 */
using Injection;
using Traveling.Managers.Map;
using DorbeRo.Managers;

namespace Traveling.Enumerators {
    public class ReportMapProgressSilentlyTask : AsyncTaskBase {
        private readonly IInjector _injector;
        private readonly ILastLevelResultManager _lastLevelResultManager;
        private readonly IMapProgressManager _mapProgressManager;
        private readonly IStarChestManager _starChestManager;
        private readonly IPlayerManager _playerManager;

        public ReportMapProgressSilentlyTask(IInjector injector) {
            _injector = injector;
            _lastLevelResultManager = _injector.Get<ILastLevelResultManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
            _starChestManager = injector.Get<IStarChestManager>();
            _playerManager = injector.Get<IPlayerManager>();
        }

        protected override void Execute() {
            base.Execute();

            var levelIndex = _lastLevelResultManager.Level;
            var isCompleted = _lastLevelResultManager.IsLevelComplete;
            var starsToAdd = _lastLevelResultManager.StarsToAdd;
            var attempts = _lastLevelResultManager.Attempts;
            var firstCompletionAttempts = _lastLevelResultManager.FirstCompletionAttempts;

            AddStarsToStarChest(isCompleted, starsToAdd);

            if (isCompleted) {
                PassPoint(levelIndex, starsToAdd, attempts, firstCompletionAttempts);
                // Winning level N also opens N + 1 unless it is already passed; if no point exists
                // for N + 1, nothing is opened.
                OpenPoint(levelIndex + 1);

                _mapProgressManager.RaiseOnChanged();
            } else {
                // A loss stores attempts through ReportPoint but raises no map change event here.
                LosePoint(levelIndex, attempts);
            }

            // E.g. after winning 12, if 13 is the highest opened point the player level becomes
            // 13; if no point is opened, the highest passed one is used.
            var changedPoint = _mapProgressManager.MaxOpenedPoint ?? _mapProgressManager.MaxPassedPoint;

            _playerManager.Level = changedPoint.LevelIndex;
            _playerManager.RaiseOnChanged();

            IsCompleted = true;
        }

        private void AddStarsToStarChest(bool isCompleted, int starsToAdd) {
            // Stars are added only for a win; a loss leaves the chest total unchanged.
            if (isCompleted) {
                _starChestManager.TotalStars += starsToAdd;
            }
        }

        private void PassPoint(
            int levelIndex,
            int starsToAdd,
            int attempts,
            int firstCompletionAttempts) {
            var point = _mapProgressManager.GetPoint(levelIndex);
            if (null != point) {
                point.State = MapPointStates.Passed;
                // StarsCount is overwritten with this result's stars, not added to the previous
                // value, e.g. a replay earning 1 star on a 3-star point stores 1.
                point.StarsCount = starsToAdd;
                point.Attempts = attempts;
                point.FirstCompletionAttempts = firstCompletionAttempts;
                _mapProgressManager.ReportPoint(point);
            }
        }

        private void OpenPoint(int levelIndex) {
            var point = _mapProgressManager.GetPoint(levelIndex);
            // Already passed points keep their state, so replaying level 12 does not set a passed
            // level 13 back to Opened.
            if (null != point && point.State != MapPointStates.Passed) {
                point.State = MapPointStates.Opened;
                _mapProgressManager.ReportPoint(point);
            }
        }

        private void LosePoint(int levelIndex, int attempts) {
            var point = _mapProgressManager.GetPoint(levelIndex);
            if (null != point) {
                point.Attempts = attempts;
                _mapProgressManager.ReportPoint(point);
            }
        }
    }
}
