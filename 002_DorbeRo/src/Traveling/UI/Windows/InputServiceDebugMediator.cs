using BaseProject.Assets.Scripts.Base.UI.Components.Services;
using Injection;
using Managers;
using Traveling.UI.Windows;

namespace Traveling.UI.Windows
{
    /// <summary>
    /// Debug sub-panel that writes the input service's ToString to its view while shown.
    /// </summary>
    public class InputServiceDebugMediator : DebugSubPanelMediator<InputServiceDebugView>
    {
        [Inject]
        private InputService _inputService;

        [Inject]
        private ITimer _timer;

        public override void Show()
        {
            base.Show();
            // Attached to TICK rather than ONE_SECOND_TICK, so the text is rewritten on every
            // TICK.
            _timer.TICK += OnSecondTickCallback;
        }

        public override void Hide()
        {
            base.Hide();
            _timer.TICK -= OnSecondTickCallback;
        }

        private void OnSecondTickCallback()
        {
            Target.Text = _inputService.ToString();
        }
    }
}
