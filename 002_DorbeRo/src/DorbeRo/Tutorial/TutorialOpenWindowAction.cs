/*
 * Opens a window unless it is already the current popup. When sync is set, the action completes at
 * once. Otherwise it waits for the windows manager's HIDE event for that window. Both the handler
 * and Dispose unsubscribe, so the listener is removed either way.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialOpenWindowAction : TutorialAction
    {
        private WindowId _windowId;
        private WindowData _data;
        private bool _sync;
        
        public TutorialOpenWindowAction(WindowId windowId, WindowData data = null, bool sync = false)
        {
            _windowId = windowId;
            _data = data;
            _sync = sync;
        }

        public override bool Do()
        {
            if (_windowsManager.CurrentPopupId != _windowId)
            {
                _windowsManager.Open(_windowId, _data);
            }

            base.Do();
            
            if (_sync)
                return true;
            
            _windowsManager.HIDE += WindowsManagerOnHide;
            return false;
        }

        private void WindowsManagerOnHide(WindowId windowId)
        {
            // HIDE events for other windows are ignored; only the matching id unsubscribes and
            // completes.
            if (windowId == _windowId)
            {
                _windowsManager.HIDE -= WindowsManagerOnHide;
                Complete();
            }
        }
        
        public override void Dispose()
        {
            base.Dispose();
            _windowsManager.HIDE -= WindowsManagerOnHide;
        }
    }
}
