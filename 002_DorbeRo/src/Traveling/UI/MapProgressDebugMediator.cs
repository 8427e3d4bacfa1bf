using Managers;
using Traveling.Managers.Map;
using Traveling.UI;

namespace Traveling.UI
{
    /// <summary>
    /// Debug sub-panel that shows the map progress manager's ToString. While the panel is shown,
    /// the text refreshes once per second.
    /// </summary>
    public class MapProgressDebugMediator : DebugSubPanelMediator<MapProgressDebugView>
    {
        [Injection.Inject]
        private IMapProgressManager _mapProgressManager;

        [Injection.Inject]
        private ITimer _timer;

        public override void Show()
        {
            base.Show();
            _timer.ONE_SECOND_TICK += OnSecondTickCallback;
        }

        public override void Hide()
        {
            base.Hide();
            _timer.ONE_SECOND_TICK -= OnSecondTickCallback;
        }

        /// <summary>
        /// Runs only between Show and Hide, because only those methods attach and detach it.
        /// </summary>
        private void OnSecondTickCallback()
        {
            Target.Text = _mapProgressManager.ToString();
        }
    }
}
