/*
 * Drives the top-scores HUD icon. While the icon is shown, each timer tick writes the time left to
 * the timer panel. After expiry it writes "Results" and requests new activity instead. A click
 * logs the remaining minutes to analytics and runs the popup-opening task immediately, passing the
 * injector into the task.
 */
using Injection;
using Managers;
using Traveling.Enumerators.TopScores;
using DorbeRo.Managers;
using DorbeRo.Traveling.UI.HUD;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.UI.HUD
{
    public sealed class TopScoresPanelMediator : BaseIconPanelMediator
    {
        [Inject] private ITopScoresManager _topScoresManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IManageableTaskScheduler _taskScheduler;
        [Inject] private ITimer _timer;

        [Inject] private IInjector _injector;

        protected override string ResourceId
        {
            get
            {
                return "ICONINNER - GOLDENTICKET";
            }
        }

        public override void Show()
        {
            base.Show();
            Target.TimerPanelEnabled = true;
            _timer.ONE_SECOND_TICK += OnTick;
        }

        public override void Hide()
        {
            base.Hide();
            _timer.ONE_SECOND_TICK -= OnTick;
        }

        protected override void OnClickReact()
        {
            // Minutes use the same rule as the other icons: the difference divided by 60 and cast
            // to int, so 125 logs 2.
            _analyticManager.IconTap(Locations.TopScores.ToString(),
                (int) ((_topScoresManager.ExpireTimeStamp - TimeHelper.UtcNow().ConvertToTimestamp())/60));

            //open first popup
            _taskScheduler.ExecuteImmediately(new IconClickTopScoresHierarchyPopUpsOpenTask(_injector));
        }

        private void OnTick()
        {
            var tm = _topScoresManager.ExpireTimeStamp - TimeHelper.UtcNow().ConvertToTimestamp();
            if (tm > 0)
            {
                Target.TimerText = TimeHelper.FormatTimer(tm);
            }
            else
            {
                // No latch guards this branch, so RequestActivity is called on every tick while
                // the time left is zero or below.
                Target.TimerText = "Results";
                _topScoresManager.RequestActivity();
            }
        }
    }
}
