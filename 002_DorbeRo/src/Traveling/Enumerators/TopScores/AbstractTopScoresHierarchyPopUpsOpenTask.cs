/*
 * Base for top-scores pop-up chains. It owns a local SequenceData that the opened windows are
 * given, and it forwards outcomes to an optional root sequence. A subclass decides in
 * OnStartSequence whether to stop at once, and in its abort and complete hooks which window opens
 * next. Whenever any of these returns true, the task calls the root's ABORTED and completes. Only
 * ForceCompleteRootSequence calls the root's COMPLETED.
 */
using Base.Managers;
using Traveling.UI.Windows;

namespace Traveling.Enumerators.TopScores
{
    public abstract class AbstractTopScoresHierarchyPopUpsOpenTask : AsyncTaskBase
    {
        /// <summary>
        /// The root sequence may be null, and every call on it uses the null-conditional operator.
        /// </summary>
        private readonly SequenceData _rootSequence;
        private readonly SequenceData _localSequence;
        protected SequenceData LocalSequence => _localSequence;

        protected AbstractTopScoresHierarchyPopUpsOpenTask(SequenceData rootSequence)
        {
            _rootSequence = rootSequence;
            // The callbacks are bound once in the constructor, so every window opened with
            // LocalSequence reports through the same two methods.
            _localSequence = new SequenceData
            {
                ABORTED = OnLocalSequenceAbortedCallback,
                COMPLETED = OnLocalSequenceCompletedCallback
            };
        }

        protected override void Execute()
        {
            base.Execute();
            if (OnStartSequence())
            {
                _rootSequence?.ABORTED();
                IsCompleted = true;   
            }
        }

        protected abstract bool OnStartSequence();

        private void OnLocalSequenceAbortedCallback()
        {
            // The local sequence's Window value selects the branch in the subclass hook.
            if (OnSequenceAborted(_localSequence.Window))
            {
                _rootSequence?.ABORTED();
                IsCompleted = true;
            }
        }

        protected abstract bool OnSequenceAborted(WindowId windowId);

        private void OnLocalSequenceCompletedCallback()
        {
            // A true result here still calls ABORTED on the root, just like an abort.
            if (OnSequenceCompleted(_localSequence.Window))
            {
                _rootSequence?.ABORTED();
                IsCompleted = true;
            }
        }

        protected abstract bool OnSequenceCompleted(WindowId windowId);

        /// <summary>
        /// This sets IsCompleted itself. Subclasses that call it return false from their hook, so
        /// the root does not also receive ABORTED.
        /// </summary>
        protected void ForceCompleteRootSequence()
        {
            _rootSequence?.COMPLETED();
            IsCompleted = true;
        }
    }
}
