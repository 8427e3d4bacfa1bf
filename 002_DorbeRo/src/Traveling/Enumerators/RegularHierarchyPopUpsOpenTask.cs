/*
 * Runs the chain of pop-up windows shown during normal play, in the Game state. Each mapped
 * handler opens a window with ActiveSequenceData, starts a sub-task with it, or calls
 * StartNextSequence when there is nothing to show. Compared with the startup chain, there is no
 * forced update step. Promo packs show only to introduce them or after a pending loss, and the
 * crown rush window opens only when its level has changed or it has not been presented yet.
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
using DorbeRo.Traveling.WheelOfFortune;
using DorbeRo.UI.Windows;

namespace Traveling.Enumerators
{
    public class RegularHierarchyPopUpsOpenTask : AbstractHierarchyPopUpsOpenTask
    {
        /// <summary>
        /// Tells the base class that this chain belongs to the Game state.
        /// </summary>
        protected override Base.Managers.GameState WorkingGameState { get { return DorbeRo.Managers.GameState.Game; } }

        private readonly IWindowsManager _windowsManager;
        private readonly ICrownRushManager _crownRushManager;
        private readonly IMatch2Bridge _match2Bridge;
        private readonly IPlayerManager _playerManager;
        private readonly IStarChestManager _starChestManager;
        private readonly ISystemRewardManager _systemRewardManager;
        private readonly IWheelOfFortuneManager _wheelOfFortuneManager;
        private readonly IPromoPackManager _promoPackManager;
        private readonly IHillClimbManager _hillClimbManager;
        private readonly IMapProgressManager _mapProgressManager;

        public RegularHierarchyPopUpsOpenTask(IInjector injector)
            : base(injector)
        {
            _crownRushManager = injector.Get<ICrownRushManager>();
            _windowsManager = injector.Get<IWindowsManager>();
            _match2Bridge = injector.Get<IMatch2Bridge>();
            _playerManager = injector.Get<IPlayerManager>();
            _starChestManager = injector.Get<IStarChestManager>();
            _systemRewardManager = injector.Get<ISystemRewardManager>();
            _wheelOfFortuneManager = injector.Get<IWheelOfFortuneManager>();
            _promoPackManager = injector.Get<IPromoPackManager>();
            _hillClimbManager = injector.Get<IHillClimbManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
        }

        /// <summary>
        /// Hill climb reuses the HillClimbInitial id from the startup chain, and LevelStart is
        /// shared too. Every other step uses its own regular id.
        /// </summary>
        protected override void MapSequences()
        {
            Map(SequenceIds.SystemReward, StartSystemReward);
            Map(SequenceIds.WheelOfFortuneRegular, StartWheelOfFortune);
            Map(SequenceIds.PromoPackRegular, StartPromoPack);
            Map(SequenceIds.TopScoresRegular, StartTopScores);
            Map(SequenceIds.HillClimbInitial, StartHillClimb);
            Map(SequenceIds.TreasureChestRegular, StartTreasureChest);
            Map(SequenceIds.CrownRushRegular, StartCrownRush);
            Map(SequenceIds.LevelStart, StartLevelStart);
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
            // The wheel window opens only while a free spin is available.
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
            // A pack shows when it needs introducing or a game loss is pending, and only if the UI
            // may be shown. For example, IsNeedToIntroduce false, IsPendingGameLose true and
            // IsEnableShowUI false give false, so the step is skipped.
            var enableShow = _promoPackManager.IsNeedToIntroduce || _promoPackManager.IsPendingGameLose;
            enableShow &= _promoPackManager.IsEnableShowUI;
            if (enableShow)
            {
                // The presentation is reported only on the path that opens a window, and before
                // that window opens.
                _promoPackManager.ReportPromoPackPresented();

                var pack = _promoPackManager.Pack;
                // A starter pack opens STARTER_PACK, and any other pack opens PROMO_PACK.
                if (pack.IsStarterPack)
                {
                    _windowsManager.Open(WindowId.STARTER_PACK, new StarterPackWindowData {Sequence = ActiveSequenceData});
                }
                else
                {
                    _windowsManager.Open(WindowId.PROMO_PACK, new PromoPackWindowData {Sequence = ActiveSequenceData});
                }
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartTopScores()
        {
            // Uses the regular top scores sub-task, which opens the rules and leaderboard windows
            // itself.
            _scheduler.RunTask(new RegularTopScoresHierarchyPopUpsOpenTask(_injector, ActiveSequenceData));
        }

        private void StartHillClimb()
        {
            // The rules window opens only for an active event that has not been introduced yet.
            if (_hillClimbManager.IsEventActive && !_hillClimbManager.IsEventIntroduced)
            {
                _windowsManager.Open(WindowId.HILL_CLIMB_RULES, new HillClimbRulesData {Sequence = ActiveSequenceData});
            }
            else
            {
                StartNextSequence();
            }
        }

        private void StartTreasureChest()
        {
            // There is no check here, so the sub-task decides whether a chest window shows.
            _scheduler.RunTask(new RegularTreasureChestHierarchyPopUpsOpenSequenceTask(_injector, ActiveSequenceData));
        }

        private void StartCrownRush()
        {
            // The window needs the event to be available and active, plus either a level change
            // since the last time or not having been presented yet. For example, CurrentLevel 4
            // with PreviousLevel 3 opens it, while equal levels with IsPresented true skip it.
            if (_crownRushManager.IsAvailable)
            {
                if ((_crownRushManager.IsActive && _crownRushManager.CurrentLevel != _crownRushManager.PreviousLevel)
                   || (_crownRushManager.IsActive && !_crownRushManager.IsPresented))
                {
                    _windowsManager.Open(WindowId.CROWN_RUSH, new CrownRushWindowData {Sequence = ActiveSequenceData});
                    // Returning here keeps StartNextSequence from also running once the window has
                    // taken over the step.
                    return;
                }
            }

            StartNextSequence();
        }

        private void StartLevelStart()
        {
            // ActiveSequenceData is null-checked before its Window is read. A ready star chest
            // alone also skips the step.
            if ((ActiveSequenceData != null && ActiveSequenceData.Window == WindowId.LEVEL_START) || _starChestManager.ReadyToOpen)
            {
                StartNextSequence();
                return;
            }

            var tasks = new List<ITask>
            {
                new TimerAsyncTaskBase(0.5f),
                new ActionTask(() =>
                {
                    // Uses the furthest opened point, else the furthest passed one, and index 0
                    // when both are null.
                    var availablePoint = _mapProgressManager.MaxOpenedPoint ?? _mapProgressManager.MaxPassedPoint;

                    _match2Bridge.Match2SelectedIndex = availablePoint?.LevelIndex ?? 0;
                    // Runs after the half-second delay on the main thread, so the sequence data is
                    // read at that time.
                    _windowsManager.Open(WindowId.LEVEL_START, new LevelStartWindowData { Sequence = ActiveSequenceData });

                }, TaskThreadExecute.Main)
            };
            var task = new TaskQueue(tasks);
            _scheduler.RunTask(task);
        }
    }
}
