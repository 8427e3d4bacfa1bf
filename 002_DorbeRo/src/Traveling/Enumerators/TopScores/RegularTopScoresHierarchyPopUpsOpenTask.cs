/*
 * Runs the top scores part of the regular pop-up chain as its own local sequence of windows. Each
 * override returns false when it has just opened another window and true when it opens none. On a
 * first show, the path is the rules window, then the leaderboard after introduction is recorded,
 * then the rules window again, which then returns true.
 */
using Base.Managers;
using Injection;
using Traveling.UI.Windows;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.Enumerators.TopScores
{
    public sealed class RegularTopScoresHierarchyPopUpsOpenTask : AbstractTopScoresHierarchyPopUpsOpenTask
    {
        private readonly ITopScoresManager _topScoresManager;
        private readonly IWindowsManager _windowsManager;

        /// <summary>
        /// Only the root sequence goes to the base class. The managers are resolved here from the
        /// injector.
        /// </summary>
        public RegularTopScoresHierarchyPopUpsOpenTask(IInjector injector, SequenceData rootSequence)
            : base(rootSequence)
        {
            _topScoresManager = injector.Get<ITopScoresManager>();
            _windowsManager = injector.Get<IWindowsManager>();
        }

        #region Override

        protected override bool OnStartSequence()
        {
            var res = false;

            // The rules window opens only when the event is available, active and not yet
            // introduced. Otherwise no window opens and true is returned.
            if (_topScoresManager.IsAvailable && _topScoresManager.IsActive && !_topScoresManager.IsIntroduced)
            {
                _windowsManager.Open(WindowId.TOPSCORES_RULES, new TopScoresRulesWindowData {Sequence = LocalSequence});
                res = false;
            }
            else
            {
                res = true;
            }

            return res;
        }

        protected override bool OnSequenceAborted(WindowId windowId)
        {
            var res = false;

            // Window ids other than the two cases below leave res false.
            switch (windowId)
            {
                case WindowId.TOPSCORES_LEADERBOARD:
                    res = true;
                    break;
                case WindowId.TOPSCORES_RULES:
                    // Aborting the rules window still leads on to the leaderboard.
                    _windowsManager.Open(WindowId.TOPSCORES_LEADERBOARD,
                                         new TopScoresLeaderBoardWindowData {Sequence = LocalSequence});
                    res = false;
                    break;
            }

            return res;
        }

        protected override bool OnSequenceCompleted(WindowId windowId)
        {
            var res = false;

            switch (windowId)
            {
                case WindowId.TOPSCORES_LEADERBOARD:
                    // Completing the leaderboard reopens the rules window.
                    _windowsManager.Open(WindowId.TOPSCORES_RULES, new TopScoresRulesWindowData {Sequence = LocalSequence});
                    res = false;
                    break;
                case WindowId.TOPSCORES_RULES:
                    // This check ends the rules-leaderboard loop: the first completion records the
                    // introduction and opens the leaderboard, and the second finds it set and
                    // returns true.
                    if (!_topScoresManager.IsIntroduced)
                    {
                        _topScoresManager.ReportIntroduced(true);
                        _windowsManager.Open(WindowId.TOPSCORES_LEADERBOARD,
                                             new TopScoresLeaderBoardWindowData {Sequence = LocalSequence});
                        res = false;
                    }
                    else
                    {
                        res = true;
                    }
                    break;
            }

            return res;
        }

        #endregion
    }
}
