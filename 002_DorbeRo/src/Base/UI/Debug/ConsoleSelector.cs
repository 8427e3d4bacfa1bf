/*
 * Exposes debug console actions through IConsoleSelector and publishes the most recently
 * constructed instance in a static slot. A handler added to OnReady runs at once if an instance
 * already exists; otherwise it is queued in _onReady and runs when the constructor has filled that
 * slot. Open, Close and ShowLogNet forward to the static console and log window activators. The
 * other methods only log a warning or a not-implemented message when Defines.SANDBOX is set, and
 * otherwise do nothing.
 */
using System;
using Base.Constants;
using MVC;

namespace Base.UI.Debug
{
    public class ConsoleSelector : IConsoleSelector
    {
        public ConsoleSelector()
        {
            // The slot is set before the queued handlers fire, so a handler that subscribes from
            // inside a callback is invoked immediately instead of being queued. Queued handlers
            // are not removed afterwards, so each later construction calls them again.
            _This = this;
            if (_onReady != null)
            {
                _onReady(this);
            }
        }

        protected static ConsoleSelector _This { get; private set; }

        private static Action<IConsoleSelector> _onReady;
        public static event Action<IConsoleSelector> OnReady
        {
            add
            {
                if (_This != null)
                {
                    value(_This);
                } else
                {
                    _onReady += value;
                }
            }
            remove { _onReady -= value; }
        }

        public void SetIgnoreBlocking(bool value)
        {
            if (Defines.SANDBOX)
            {
                Log.Warning(Channel.Log, new NotSupportedException());
            }
        }

        public void Send(string message)
        {
            if (Defines.SANDBOX)
            {
                Log.NotImplementedException();
            }
        }

        public void SetQuality(int value)
        {
            if (Defines.SANDBOX)
            {
                Log.Warning(Channel.Log, new NotSupportedException());
            }
        }

        public void ShowLogNet()
        {
            LogWindowActivator.ShowLogWindow();
        }

        public void SendAllLogs(string v)
        {
            if (Defines.SANDBOX)
            {
                Log.NotImplementedException();
            }
        }

        public void Open()
        {
            ConsoleActivator.OpenConsole();
        }

        public void Close()
        {
            ConsoleActivator.CloseConsole();
        }
    }
}
