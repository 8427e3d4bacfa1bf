/*
 * Chooses how to leave a finished level. If the initial-flow levels are done, or this was the last
 * level of that flow, it starts FinishRegularGameTask straight away. Otherwise it first runs
 * ReportMapProgressSilentlyTask, then starts FinishInitialGameTask if the flow is still incomplete
 * and FinishRegularGameTask if it is not. This task completes as soon as the follow-up task is
 * scheduled, not when that task finishes.
 */
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Enumerators;
using DorbeRo.Managers;

namespace Traveling.Tasks.Game
{
    public class FinishGameTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly WindowId _windowToClose;
        private readonly IInitialFlowManager _initialFlowManager;

        public FinishGameTask(IInjector injector, WindowId windowToClose)
        {
            _injector = injector;
            _windowToClose = windowToClose;
            _initialFlowManager = _injector.Get<IInitialFlowManager>();
        }

        protected override void Execute()
        {
            base.Execute();
            if (_initialFlowManager.IsCompletedInitialFlowLevels
                || _initialFlowManager.IsLastLevelOfInitialFlow)
            {
                _scheduler.RunTask(new FinishRegularGameTask(_injector, _windowToClose));
                // Completion is set right after scheduling, without waiting for the regular
                // finish.
                IsCompleted = true;
            }
            else
            {
                var reportMapProgressSilentlyTask = new ReportMapProgressSilentlyTask(_injector);
                reportMapProgressSilentlyTask.Complete += OnProgressReportedCallback;
                _scheduler.RunTask(reportMapProgressSilentlyTask);
            }
        }

        private void OnProgressReportedCallback(ITask task)
        {
            task.Complete -= OnProgressReportedCallback;
            // IsCompletedInitialFlowLevels is read again after the report, rather than reusing the
            // value checked in Execute.
            if (!_initialFlowManager.IsCompletedInitialFlowLevels)
            {
                _scheduler.RunTask(new FinishInitialGameTask(_injector, _windowToClose));
            }
            else
            {
                _scheduler.RunTask(new FinishRegularGameTask(_injector, _windowToClose));
            }

            IsCompleted = true;
        }
    }
}
