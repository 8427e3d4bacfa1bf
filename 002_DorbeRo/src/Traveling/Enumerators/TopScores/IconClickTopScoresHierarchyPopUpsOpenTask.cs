/*
 * Chain opened from the top-scores icon. With a reward pending, it ends at once and aborts the
 * root. Otherwise it opens the welcome window for a player not yet introduced, or the leaderboard
 * for one who is. Completing welcome opens level start, completing leaderboard opens rules, and
 * completing level start completes the root. Aborting welcome, leaderboard or level start ends the
 * chain, while aborting rules reopens the leaderboard. The root sequence is optional, so the task
 * can run on its own.
 */
using Base.Managers;
using Injection;
using Traveling.UI.Windows;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.Enumerators.TopScores
{
    public sealed class IconClickTopScoresHierarchyPopUpsOpenTask : AbstractTopScoresHierarchyPopUpsOpenTask
    {
        private readonly ITopScoresManager _topScoresManager;
        private readonly IWindowsManager _windowsManager;

        public IconClickTopScoresHierarchyPopUpsOpenTask(IInjector injector, SequenceData rootSequence = null) : base(rootSequence)
        {
            _topScoresManager = injector.Get<ITopScoresManager>();
            _windowsManager = injector.Get<IWindowsManager>();
        }

        protected override bool OnStartSequence()
        {
            if (_topScoresManager.IsPendingReward)
            {
                // Returning true makes the base abort the root and complete without opening any
                // window.
                return true;
            }

            if (!_topScoresManager.IsIntroduced)
            {
                _windowsManager.Open(WindowId.TOPSCORES_WELCOME,
                    new TopScoresWelcomeWindowData {Sequence = LocalSequence});
            }
            else
            {
                _windowsManager.Open(WindowId.TOPSCORES_LEADERBOARD,
                    new TopScoresLeaderBoardWindowData {Sequence = LocalSequence});
            }

            return false;
        }

        protected override bool OnSequenceAborted(WindowId windowId)
        {
            switch (windowId)
            {
                // Aborting the level start ends the chain and aborts the root.
                case WindowId.LEVEL_START:
                    return true;
                case WindowId.TOPSCORES_WELCOME:
                case WindowId.TOPSCORES_LEADERBOARD:
                    return true;
                // Closing the rules window without completing it returns the player to the
                // leaderboard and keeps the chain running.
                case WindowId.TOPSCORES_RULES:
                    _windowsManager.Open(WindowId.TOPSCORES_LEADERBOARD,
                        new TopScoresLeaderBoardWindowData {Sequence = LocalSequence});
                    break;
            }

            return false;
        }

        protected override bool OnSequenceCompleted(WindowId windowId)
        {
            switch (windowId)
            {
                case WindowId.LEVEL_START:
                    // ForceCompleteRootSequence has already completed the task, so the method
                    // breaks to false; returning true here would also make the base send ABORTED
                    // to the root.
                    ForceCompleteRootSequence();
                    break;
                case WindowId.TOPSCORES_WELCOME:
                    _windowsManager.Open(WindowId.LEVEL_START, new LevelStartWindowData {Sequence = LocalSequence});
                    break;
                case WindowId.TOPSCORES_LEADERBOARD:
                    _windowsManager.Open(WindowId.TOPSCORES_RULES,
                        new TopScoresRulesWindowData {Sequence = LocalSequence});
                    break;
                case WindowId.TOPSCORES_RULES:
                    // A player who is not yet introduced gets the leaderboard opened and the
                    // introduction recorded, so later icon clicks open the leaderboard instead of
                    // welcome. In both branches, true ends this chain and calls the root's
                    // ABORTED.
                    if (!_topScoresManager.IsIntroduced)
                    {
                        _windowsManager.Open(WindowId.TOPSCORES_LEADERBOARD,
                            new TopScoresLeaderBoardWindowData {Sequence = LocalSequence});
                        _topScoresManager.ReportIntroduced(true);
                    }

                    return true;
            }

            return false;
        }
    }
}
