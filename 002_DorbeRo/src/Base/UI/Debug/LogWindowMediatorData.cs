/*
 * Window data with one flag, fixed at construction, that tells whether the log window opens
 * together with the debug console.
 */
using Base.Managers;

namespace Base.UI.Debug
{
    public class LogWindowMediatorData : WindowData, ILogWindowMediatorData
    {
        public LogWindowMediatorData(bool isOpenWithDebugConsole = false)
        {
            IsOpenWithDebugConsole = isOpenWithDebugConsole;
        }

        public bool IsOpenWithDebugConsole { get; private set; }
    }
}
