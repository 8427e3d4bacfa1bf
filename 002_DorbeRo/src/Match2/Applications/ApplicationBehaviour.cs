/*
 * Exposes five application lifecycle notifications (pause, resume, start, quit and focus) as
 * events, each backed by its own private listener object. Calling a public trigger method such as
 * Pause runs the matching protected On...Event hook, and that hook invokes the listener so
 * subscribers run. A subclass can override either the public method or the hook. If an override
 * does not call the base hook, that event's subscribers are not invoked.
 */
using Match2.Services;
using System;
using MVC.Applications;

namespace Match2.Applications
{
    public class ApplicationBehaviour : BaseService, IApplication
    {
        /// <summary>
        /// Each event keeps a separate listener, so subscribing to one event never delivers another
        /// event's calls.
        /// </summary>
        private readonly OneListener _pauseListener = new OneListener();
        private readonly OneListener _resumeListener = new OneListener();
        private readonly OneListener _startListener = new OneListener();
        private readonly OneListener _quitListener = new OneListener();
        private readonly OneListener<bool> _focusListener = new OneListener<bool>();

        /// <summary>
        /// The custom add and remove accessors forward handlers to the listener object instead of a
        /// compiler-generated delegate field, so the hooks below invoke them through that object.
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

        /// <summary>
        /// Control goes Pause, then OnPauseEvent, then _pauseListener.Invoke. Each of the other
        /// four triggers follows the same pattern.
        /// </summary>
        public virtual void Pause()
        {
            OnPauseEvent();
        }

        public virtual void Resume()
        {
            OnResumeEvent();
        }

        public virtual void Start()
        {
            OnStartEvent();
        }

        public virtual void Quit()
        {
            OnQuitEvent();
        }

        public virtual void Focus(bool focus)
        {
            OnFocusEvent(focus);
        }

        public override void Dispose()
        {
            
        }

        protected virtual void OnPauseEvent()
        {
            _pauseListener.Invoke();
        }

        protected virtual void OnResumeEvent()
        {
            _resumeListener.Invoke();
        }

        protected virtual void OnStartEvent()
        {
            _startListener.Invoke();
        }

        protected virtual void OnQuitEvent()
        {
            _quitListener.Invoke();
        }

        /// <summary>
        /// The focus flag passes unchanged from Focus through this hook to every focus subscriber.
        /// </summary>
        protected virtual void OnFocusEvent(bool focus)
        {
            _focusListener.Invoke(focus);
        }
    }
}
