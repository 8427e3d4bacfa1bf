/*
 * Top-scores chain for the initial flow. If the feature is neither available nor active, it ends
 * at once and aborts the root; otherwise it always opens the welcome window. Completing welcome
 * opens level start, and completing level start completes the root; completing leaderboard opens
 * rules. Aborting welcome, leaderboard or level start ends the chain, and aborting rules reopens
 * the leaderboard.
 */
using Base.Managers;
using Injection;
using Traveling.UI.Windows;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.Enumerators.TopScores
{
    public sealed class InitialTopScoresHierarchyPopUpsOpenTask : AbstractTopScoresHierarchyPopUpsOpenTask
    {
        private readonly ITopScoresManager _topScoresManager;
        private readonly IWindowsManager _windowsManager;

        public InitialTopScoresHierarchyPopUpsOpenTask(IInjector injector, SequenceData rootSequence) : base(rootSequence)
        {
            _topScoresManager = injector.Get<ITopScoresManager>();
            _windowsManager = injector.Get<IWindowsManager>();
        }

        protected override bool OnStartSequence()
        {
            // Both flags must be false to skip. Example: a feature that is active but not
            // available still shows welcome.
            if (!_topScoresManager.IsAvailable && !_topScoresManager.IsActive)
            {
                return true;
            }

            // Unlike the icon flow, this chain always opens welcome, and it never reads or sets
            // the introduced flag.
            _windowsManager.Open(WindowId.TOPSCORES_WELCOME,
                new TopScoresWelcomeWindowData {Sequence = LocalSequence});

            return false;
        }

        protected override bool OnSequenceAborted(WindowId windowId)
        {
            switch (windowId)
            {
                case WindowId.TOPSCORES_WELCOME:
                case WindowId.TOPSCORES_LEADERBOARD:
                case WindowId.LEVEL_START:
                    return true;
                // Aborting rules does not end the chain; it leads back to the leaderboard.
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
                case WindowId.TOPSCORES_WELCOME:
                    _windowsManager.Open(WindowId.LEVEL_START, new LevelStartWindowData {Sequence = LocalSequence});
                    break;
                case WindowId.LEVEL_START:
                    // ForceCompleteRootSequence completes the task itself, and returning false
                    // keeps the base from also aborting the root.
                    ForceCompleteRootSequence();
                    break;
                case WindowId.TOPSCORES_LEADERBOARD:
                    _windowsManager.Open(WindowId.TOPSCORES_RULES,
                        new TopScoresRulesWindowData {Sequence = LocalSequence});
                    break;
                // Completing the rules window opens nothing and leaves the task running.
                case WindowId.TOPSCORES_RULES:
                    break;
            }

            return false;
        }
    }
}
