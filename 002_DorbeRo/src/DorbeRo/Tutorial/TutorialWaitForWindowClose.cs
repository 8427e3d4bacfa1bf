/*
 * Completes when the windows manager raises CLOSE for the given window. Do subscribes
 * unconditionally, so a window that closed before Do never triggers it. Dispose also unsubscribes,
 * in case that window never closes.
 */
using Base.Managers;
using Injection;
using Traveling.Managers.Tutorials;
using DorbeRo.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialWaitForWindowClose : TutorialAction
    {
        [Inject]
        private IWindowsManager _windowsManager;

        private WindowId _windowId;

        public TutorialWaitForWindowClose(WindowId windowId)
        {
            _windowId = windowId;
        }

        public override bool Do()
        {
            _windowsManager.CLOSE += OnClose;
            return false;
        }

        private void OnClose(WindowId windowID)
        {
            // Closes of other windows are ignored and the subscription is kept.
            if(windowID == _windowId)
            {
                _windowsManager.CLOSE -= OnClose;
                Complete(true);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            _windowsManager.CLOSE -= OnClose;
        }
    }
}
