/*
 * Records a won level as one action. Crown rush and treasure chest are told of the win, the result
 * is reported as Complete with the cheat flag, level analytics are sent and tutorial boosters are
 * granted. The abandoned flag that level start sets is cleared last, and Do always returns true.
 */
using Injection;
using MVC.Managers;
using Traveling.HillClimb;
using DorbeRo.Managers;

namespace DorbeRo.Actions
{
    public sealed class WinLevelAction : ActionBase
    {
        [Inject] private ILastLevelResultManager _lastLevelResultManager;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private ICrownRushManager _crownRushManager;
        [Inject] private DorbeRo.Traveling.TreasureChest.ITreasureChestManager _treasureChestManager;
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private IManageableTaskScheduler _taskScheduler;
        [Inject] private DefaultNamespace.IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private IInjector _injector;

        private readonly bool _isCheat;

        public WinLevelAction(bool isCheat)
        {
            _isCheat = isCheat;
        }

        public override bool Do()
        {
            _crownRushManager.ReportWin();
            _treasureChestManager.ReportWin();
            _lastLevelResultManager.Report(LevelEndResult.Complete, _isCheat);
            if (!_hillClimbManager.IsHillClimbGame)
            {
                // The server completion report runs immediately, and only for regular levels;
                // hill-climb wins skip it.
                _taskScheduler.ExecuteImmediately(new global::Traveling.Tasks.ServerRequests.ReportLevelCompletedServerTask(_injector));
            }
            _match2AnalyticsManager.ReportLevel();
            _inventoryManager.AchieveTutorialBoosters();
            _lastLevelResultManager.GameWasAbandoned = false;
            return true;
        }
    }
}
