/*
 * Relays application lifecycle signals to subscribers. Each of the five events (pause, resume,
 * start, quit and focus) forwards add and remove to its own OneListener. The matching On method
 * fires that listener. Nothing reaches the handlers unless some caller invokes OnPause, OnResume,
 * OnStart, OnQuit or OnFocus.
 */
namespace Match2.Services
{
    using global::System;
    public class ApplicationBehaviourService : BaseService
    {
        private readonly OneListener _pauseListener = new OneListener();
        private readonly OneListener _resumeListener = new OneListener();
        private readonly OneListener _startListener = new OneListener();
        private readonly OneListener _quitListener = new OneListener();
        private readonly OneListener<bool> _focusListener = new OneListener<bool>();

        public ApplicationBehaviourService()
        {
        }

        /// <summary>
        /// The event has no delegate field of its own: the listener stores the handlers, and
        /// OnPause invokes them.
        /// </summary>
        public event Action PAUSE
        {
            add { _pauseListener.Add(value); }
            remove { _pauseListener.Remove(value); }
        }

        public event Action RESUME
        {
            add { _resumeListener.Add(value); }
            remove { _resumeListener.Remove(value); }
        }

        public event Action START
        {
            add { _startListener.Add(value); }
            remove { _startListener.Remove(value); }
        }

        public event Action QUIT
        {
            add { _quitListener.Add(value); }
            remove { _quitListener.Remove(value); }
        }

        public event Action<bool> FOCUS
        {
            add { _focusListener.Add(value); }
            remove { _focusListener.Remove(value); }
        }

        public void OnPause()
        {
            _pauseListener.Invoke();
        }

        public void OnResume()
        {
            _resumeListener.Invoke();
        }

        public void OnStart()
        {
            _startListener.Invoke();
        }

        public void OnQuit()
        {
            _quitListener.Invoke();
        }

        /// <summary>
        /// The flag is passed to the focus handlers exactly as given.
        /// </summary>
        public void OnFocus(bool value)
        {
            _focusListener.Invoke(value);
        }

        /// <summary>
        /// Dispose releases nothing, so handlers stay registered in the listeners.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
