/*
 * Records a lost level as one action. The constructor keeps the end result and cheat flag, and Do
 * reports them to the last-result manager, stamps the analytics end time, then branches on whether
 * a hill-climb game is running. A hill-climb loss goes only to analytics and the hill-climb
 * manager. A regular loss also costs a life once the initial-flow levels are done, notifies the
 * crown rush, treasure chest and promo pack managers, and removes the level's tutorial from the
 * completed set. Do always returns true.
 */
using Injection;
using MVC.Managers;
using Traveling.HillClimb;
using DorbeRo.Managers;
using UnityEngine;

namespace DorbeRo.Actions
{
    public class LoseLevelAction : ActionBase
    {
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private IInitialFlowManager _initialFlowManager;
        [Inject] private IInjector _injector;
        [Inject] private ILivesManager _livesManager;
        [Inject] private ICrownRushManager _crownRushManager;
        [Inject] private DorbeRo.Traveling.TreasureChest.ITreasureChestManager _treasureChestManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private ILastLevelResultManager _lastLevelResultManager;
        [Inject] private DefaultNamespace.IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject] private IGameTutorialManager _gameTutorialManager;
        [Inject] private IPromoPackManager _promoPackManager;
        
        private readonly LevelEndResult _result;
        private readonly bool _isCheat;

        public LoseLevelAction(LevelEndResult result, bool isCheat)
        {
            _result = result;
            _isCheat = isCheat;
        }

        public override bool Do()
        {
            _lastLevelResultManager.Report(_result, _isCheat);
            // Real time since startup, truncated to whole seconds.
            _match2AnalyticsManager.LevelEndTime = (int)Time.realtimeSinceStartup;
            if (_hillClimbManager.IsHillClimbGame)
            {
                _analyticManager.LevelAttempt();
                _analyticManager.HCLevelEnd(_result);
                _hillClimbManager.ReportLose(false);
            }
            else
            {
                if (_initialFlowManager.IsCompletedInitialFlowLevels)
                {
                    _livesManager.AddLives(-1);
                }
                _crownRushManager.ReportLose();
                _treasureChestManager.ReportLose();
                _promoPackManager.ReportGameLose();
                _analyticManager.LevelAttempt();
                _analyticManager.LevelEnd(_result);
                // Uses the level number that Match2Manager.PrepareMatch2 stored when the board was
                // built.
                _gameTutorialManager.RemoveTutorialFromComplete(_lastLevelResultManager.Level);
            }
            // Match2Manager sets this flag to true when a level starts after the initial flow, so
            // reporting the loss clears it.
            _lastLevelResultManager.GameWasAbandoned = false;
            return true;
        }
    }
}
