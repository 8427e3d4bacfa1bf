/*
 * Debug sub-panel that, while shown, copies the clan system's ToString text into its view on every
 * timer tick. It also forwards the view's clear request to the clan manager's ClearLog.
 */
namespace Traveling.UI
{
    using ClanSystem;
    using Injection;
    using DorbeRo.Managers;

    public class ClanSystemDebugMediator : DebugSubPanelMediator<ClanSystemDebugView>
    {
        [Inject] private IClanManager _clanManager;
        [Inject] private global::Managers.ITimer _timer;

        public override void Show()
        {
            base.Show();
            _timer.TICK += OnTick;
            Target.OnClear += OnClickClearLog;
        }

        public override void Hide()
        {
            base.Hide();
            _timer.TICK -= OnTick;
            Target.OnClear -= OnClickClearLog;
        }
        private void OnTick()
        {
            // With no clan system instance, the tick is skipped and the last text stays.
            if (CSClanManager.Instance == null)
            {
                return;
            }
            Target.Text = CSClanManager.Instance.ToString();
        }
        
        public void OnClickClearLog()
        {
            _clanManager.ClearLog();
        }
    }
}
