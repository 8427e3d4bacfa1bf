/*
 * Runs the hill-climb event icon: while it is shown it counts the event's remaining time down once
 * per second, and tapping it logs analytics, shows a loading screen and then switches the game
 * state to HillClimb. The countdown starts from EventEndTime minus the current UTC time and then
 * runs on its own timer ticks.
 */
using Injection;
using Managers;
using Tasks;
using Traveling.Enumerators;
using DorbeRo.Managers;
using DorbeRo.Traveling.UI.HUD;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace Traveling.HillClimb
{
    public sealed class HillClimbPanelMediator : BaseIconPanelMediator
    {
        [Inject] private ITimer _timer;
        [Inject] private IInjector _injector;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private Base.Managers.IGameStateManager _gameStateManager;
        [Inject] private IManageableTaskScheduler _manageableTaskScheduler;

        /// <summary>
        /// Seconds left, as a fraction; it is recalculated from the clock on each Show and then
        /// lowered by one per tick.
        /// </summary>
        private float _eventTimeLeft;
        
        protected override string ResourceId => "ICONINNER - HILLCLIMB ";

        public override void Show()
        {
            base.Show();

            // The tick handler is attached on Show and removed on Hide, so the countdown runs only
            // while the icon is visible.
            _timer.ONE_SECOND_TICK += UpdateTime;

            Target.TimerPanelEnabled = true;
            _eventTimeLeft = (float) _hillClimbManager.EventEndTime
                .ToDateTime()
                .Subtract(TimeHelper.UtcNow())
                .TotalSeconds;
            
            Target.TimerText = TimeHelper.FormatTimer(_eventTimeLeft);
        }

        public override void Hide()
        {
            base.Hide();
            _timer.ONE_SECOND_TICK -= UpdateTime;
        }

        protected override void OnClickReact()
        {
            _analyticManager.IconTap(DorbeRo.Managers.Locations.HillClimb.ToString()
                , (int)_hillClimbManager.GetRemainingHours());
			
            // The state change waits until the loading screen task reports Complete.
            var showLoadingTask = new ShowLoadingAsyncTask(_injector);
            showLoadingTask.Complete += OnShowLoadingDoneCallback;
            
            _manageableTaskScheduler.ExecuteImmediately(showLoadingTask);
        }
        
        private void OnShowLoadingDoneCallback(ITask task)
        {
            // The handler detaches itself, so each task triggers at most one state change.
            task.Complete -= OnShowLoadingDoneCallback;
            
            _gameStateManager.Current = GameState.HillClimb;
        }

        private void UpdateTime()
        {
            // For example, 90.4 seconds left shows 0.4 after 90 ticks; on the 91st tick the value
            // drops below zero, the timer handler is removed and the value is clamped to 0, with
            // no new text written.
            _eventTimeLeft--;

            if (_eventTimeLeft < 0)
            {
                _timer.ONE_SECOND_TICK -= UpdateTime;
                _eventTimeLeft = 0;
                return;
            }
            
            Target.TimerText = TimeHelper.FormatTimer(_eventTimeLeft);
        }
    }
}
