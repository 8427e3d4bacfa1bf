/*
 * Turns application lifecycle calls into events. Pause, Resume, Start, Quit and Focus each raise a
 * matching event through a protected virtual hook, so a subclass can change behaviour by
 * overriding either the hook or the public method. Each event keeps its handlers in its own
 * listener object rather than a delegate field, and adding and removing go through the event
 * accessors. No state is kept between calls, so the methods may be called in any order and any
 * number of times; each call invokes its listener once.
 */
using System;
using MVC.Initializations;

namespace MVC.Applications
{
    public class ApplicationBehaviour : IInitialize, IApplication
    {
        //================================================================================
        #region Events
        //--------------------------------------------------------------------------------

        private readonly OneListener _pauseListener = new OneListener ();
        /// <summary>
        /// Custom accessors forward subscriptions to the listener; the event has no backing
        /// delegate field of its own.
        /// </summary>
        public event Action PAUSE
        {
            add { _pauseListener.Add (value); }
            remove { _pauseListener.Remove (value); }
        }

        //--------------------------------------------------------------------------------

        private readonly OneListener _resumeListener = new OneListener ();
        /// <summary>
        /// RESUME is independent of PAUSE: nothing checks that Pause came first, so Resume raises
        /// its event even when nothing was paused.
        /// </summary>
        public event Action RESUME
        {
            add { _resumeListener.Add (value); }
            remove { _resumeListener.Remove (value); }
        }

        //--------------------------------------------------------------------------------

        private readonly OneListener _startListener = new OneListener ();
        /// <summary>
        /// START is raised only by explicit Start calls; this class tracks no state about whether
        /// it has already started.
        /// </summary>
        public event Action START
        {
            add { _startListener.Add (value); }
            remove { _startListener.Remove (value); }
        }

        //--------------------------------------------------------------------------------

        private readonly OneListener _quitListener = new OneListener ();
        public event Action QUIT
        {
            add { _quitListener.Add (value); }
            remove { _quitListener.Remove (value); }
        }

        //--------------------------------------------------------------------------------

        private readonly OneListener<bool> _focusListener = new OneListener<bool> ();
        /// <summary>
        /// FOCUS carries the flag passed to Focus; for example, Focus(false) invokes the handlers
        /// with false.
        /// </summary>
        public event Action<bool> FOCUS
        {
            add { _focusListener.Add (value); }
            remove { _focusListener.Remove (value); }
        }
        //--------------------------------------------------------------------------------

        #endregion
        //================================================================================
        //--------------------------------------------------------------------------------
        //================================================================================
        #region Public methods
        //--------------------------------------------------------------------------------

        public virtual void Pause ()
        {
            // The public method only forwards to the hook, so an override of Pause that skips
            // base.Pause raises no PAUSE event.
            OnPauseEvent ();
        }

        //--------------------------------------------------------------------------------

        public virtual void Resume ()
        {
            OnResumeEvent ();
        }

        //--------------------------------------------------------------------------------

        public virtual void Start ()
        {
            OnStartEvent ();
        }

        //--------------------------------------------------------------------------------

        public virtual void Quit ()
        {
            OnQuitEvent ();
        }

        //--------------------------------------------------------------------------------

        public virtual void Focus (bool focus)
        {
            // The flag is passed unchanged to the hook and from there to the listeners.
            OnFocusEvent (focus);
        }

        //--------------------------------------------------------------------------------

        #endregion Public methods
        //================================================================================
        //--------------------------------------------------------------------------------
        //================================================================================
        #region Destructors

        //--------------------------------------------------------------------------------

        public override void Dispose ()
        {
        }

        //--------------------------------------------------------------------------------

        #endregion Destructors
        //================================================================================
        //--------------------------------------------------------------------------------
        //================================================================================
        #region Private methods
        //--------------------------------------------------------------------------------

        protected virtual void OnPauseEvent ()
        {
            // Overrides of this hook must call the base version, otherwise PAUSE subscribers are
            // not notified; the same holds for every other hook below.
            _pauseListener.Invoke ();
        }

        //--------------------------------------------------------------------------------

        protected virtual void OnResumeEvent ()
        {
            _resumeListener.Invoke ();
        }

        //--------------------------------------------------------------------------------

        protected virtual void OnStartEvent ()
        {
            _startListener.Invoke ();
        }

        //--------------------------------------------------------------------------------

        protected virtual void OnQuitEvent ()
        {
            _quitListener.Invoke ();
        }

        //--------------------------------------------------------------------------------

        protected virtual void OnFocusEvent (bool focus)
        {
            _focusListener.Invoke (focus);
        }

        //--------------------------------------------------------------------------------

        #endregion Private methods
        //================================================================================

        //--------------------------------------------------------------------------------
        //================================================================================
    }
}
