/*
 * Runs the chain of pop-up windows shown at game startup, in the SimpleInitialization state.
 * MapSequences ties each sequence id to the handler for that step. A handler either opens a window
 * or starts a sub-task, handing over ActiveSequenceData, or calls StartNextSequence to skip the
 * step when there is nothing to show. The chain covers forced update or CDN reward, system reward,
 * free wheel spin, promo pack, treasure chest, crown rush, top scores, hill climb and the level
 * start window.
 */
using System.Collections.Generic;
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Actions.Map;
using Traveling.Enumerators.TopScores;
using Traveling.HillClimb;
using Traveling.Managers;
using Traveling.Managers.Map;
using Traveling.Managers.Purchasing.Common;
using Traveling.UI.Windows;
using DorbeRo.Managers;
using DorbeRo.Traveling.Services;
using DorbeRo.Traveling.WheelOfFortune;
using DorbeRo.UI.Windows;
using DorbeRo.UI.WindowsBase;

namespace Traveling.Enumerators
{
    public class InitialHierarchyPopUpsOpenTask : AbstractHierarchyPopUpsOpenTask
    {
        /// <summary>
        /// Tells the base class which game state this chain belongs to. The regular chain returns
        /// Game instead.
        /// </summary>
        protected override Base.Managers.GameState WorkingGameState { get { return DorbeRo.Managers.GameState.SimpleInitialization; } }

        private readonly IWindowsManager _windowsManager;
        private readonly ICrownRushManager _crownRushManager;
        private readonly IMatch2Bridge _match2Bridge;
        private readonly IHillClimbManager _hillClimbManager;
        private readonly IPlayerManager _playerManager;
        private readonly IPromoPackManager _promoPackManager;
        private readonly IStarChestManager _starChestManager;
        private readonly ICDNManager _cdnManager;
        private readonly IConfirmationWindowService _confirmationWindowService;
        private readonly IWheelOfFortuneManager _wheelOfFortuneManager;
        private readonly ISystemRewardManager _systemRewardManager;
        private readonly IMapProgressManager _mapProgressManager;

        public InitialHierarchyPopUpsOpenTask(IInjector injector)
            : base(injector)
        {
            _windowsManager = injector.Get<IWindowsManager>();
            _crownRushManager = injector.Get<ICrownRushManager>();
            _match2Bridge = injector.Get<IMatch2Bridge>();
            _hillClimbManager = injector.Get<IHillClimbManager>();
            _playerManager = injector.Get<IPlayerManager>();
            _promoPackManager = injector.Get<IPromoPackManager>();
            _starChestManager = injector.Get<IStarChestManager>();
            _systemRewardManager = injector.Get<ISystemRewardManager>();
            _confirmationWindowService = injector.Get<IConfirmationWindowService>();
            _wheelOfFortuneManager = injector.Get<IWheelOfFortuneManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
            _cdnManager = injector.Get<ICDNManager>();
        }

        /// <summary>
        /// Only the ids mapped here get a handler. Unlike the regular chain, this one starts with a
        /// forced update step.
        /// </summary>
        protected override void MapSequences()
        {
            Map(SequenceIds.ForceUpdate, StartForceUpdate);
            Map(SequenceIds.SystemReward, StartSystemReward);
            Map(SequenceIds.WheelOfFortuneInitial, StartWheelOfFortune);
            Map(SequenceIds.PromoPackInitial, StartPromoPack);
            Map(SequenceIds.TreasureChestInitial, StartTreasureChest);
            Map(SequenceIds.CrownRushInitial, StartCrownRush);
            Map(SequenceIds.TopScoresInitial, StartTopScores);
            Map(SequenceIds.HillClimbInitial, StartHillClimb);
            Map(SequenceIds.LevelStart, StartLevelStart);
        }

        private void StartForceUpdate()
        {
            // Forced update takes precedence: when both flags are set, only the update window
            // opens, with NavigateToStore handed over as its callback.
            if (_cdnManager.NeedForceUpdate)
            {
            	_confirmationWindowService.OpenForceUpdateWindow(_cdnManager.NavigateToStore);
            }
            else if (_cdnManager.NeedCollectReward)
            {
                // The reward is collected through the CDN manager with the sequence data rather
                // than through a window opened here.
                _cdnManager.CollectReward(new SequenceWindowData
                {
                    Sequence = ActiveSequenceData
                });
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartSystemReward()
        {
            // A null CurrentReward means nothing is pending, and the step is skipped.
            if (_systemRewardManager.CurrentReward != null)
            {
                _windowsManager.Open(WindowId.SYSTEM_REWARD, new SequenceWindowData { Sequence = ActiveSequenceData });
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartWheelOfFortune()
        {
            if (_wheelOfFortuneManager.IsFreeSpinAvailable)
            {
                _windowsManager.Open(WindowId.WHEEL_OF_FORTUNE,
                                     new WheelOfFortuneWindowData {Sequence = ActiveSequenceData});
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartPromoPack()
        {
            // The startup chain shows a pack whenever IsEnableShowUI is set. It does not check
            // introduction or a pending loss as the regular chain does.
            if (_promoPackManager.IsEnableShowUI)
            {
                // The presentation is reported before the window opens, and only on the path that
                // opens one.
                _promoPackManager.ReportPromoPackPresented();

                var pack = _promoPackManager.Pack;
                // The pack kind picks the window: a starter pack opens STARTER_PACK, and any other
                // pack opens PROMO_PACK.
                if (pack.IsStarterPack)
                {
                    _windowsManager.Open(WindowId.STARTER_PACK, new StarterPackWindowData {Sequence = ActiveSequenceData});
                }
                else
                {
                    _windowsManager.Open(WindowId.PROMO_PACK, new PromoPackWindowData { Sequence = ActiveSequenceData });
                }
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartTreasureChest()
        {
            // There is no check here, so whether a chest window shows is left to the sub-task,
            // which gets the injector and the current sequence data. The regular chain uses the
            // same sub-task.
            _scheduler.RunTask(new RegularTreasureChestHierarchyPopUpsOpenSequenceTask(_injector, ActiveSequenceData));
        }

        private void StartCrownRush()
        {
            // Only IsActive is checked at startup. The regular chain also checks availability, a
            // level change and whether the window was already presented.
            if (_crownRushManager.IsActive)
            {
                _windowsManager.Open(WindowId.CROWN_RUSH, new CrownRushWindowData { Sequence = ActiveSequenceData });
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartTopScores()
        {
            // Top scores use the initial variant of the sub-task, which receives the current
            // sequence data.
            _scheduler.RunTask(new InitialTopScoresHierarchyPopUpsOpenTask(_injector, ActiveSequenceData));
        }

        private void StartHillClimb()
        {
            // The rules window opens only for an active event that has not been introduced yet.
            // Once it has been introduced, the step is skipped.
            if (_hillClimbManager.IsEventActive && !_hillClimbManager.IsEventIntroduced)
            {
                _windowsManager.Open(WindowId.HILL_CLIMB_RULES, new HillClimbRulesData {Sequence = ActiveSequenceData});
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartLevelStart()
        {
            // The step is skipped when the active step's window is already LEVEL_START or a star
            // chest is ready to open.
            if (ActiveSequenceData.Window == WindowId.LEVEL_START || _starChestManager.ReadyToOpen)
            {
                StartNextSequence();
                return;
            }

            // The queue runs its tasks in turn: a half-second delay, then the action on the main
            // thread.
            var tasks = new List<ITask>
            {
                new TimerAsyncTaskBase(0.5f),
                new ActionTask(() =>
                {
                    // Prefers the furthest opened point and falls back to the furthest passed one;
                    // if both are null, the index becomes 0. For example, with no opened point and
                    // a passed point with LevelIndex 7, index 7 is selected.
                    var availablePoint = _mapProgressManager.MaxOpenedPoint ?? _mapProgressManager.MaxPassedPoint;

                    _match2Bridge.Match2SelectedIndex = availablePoint?.LevelIndex ?? 0;
                    // ActiveSequenceData is read here, when the action runs after the delay, not
                    // when the queue was built.
                    _windowsManager.Open(WindowId.LEVEL_START, new LevelStartWindowData {Sequence = ActiveSequenceData});
                }, TaskThreadExecute.Main)
            };

            var task = new TaskQueue(tasks);
            _scheduler.RunTask(task);
        }
    }
}
