/*
 * Base class for a child mediator. An AsyncLoadMediator creates it, injects it and binds it to the
 * child view that it loads. The parent subscribes to ACTIVE_SPINNER after Mediate and unsubscribes
 * before UnMediate, and subclasses set ShowSpinner to ask the parent for its spinner.
 */
using Base.Managers;
using System;

namespace Base.UI
{
    public abstract class AsyncLoadChildMediator
    {
        private OneListener<bool> _activeSpinner = new OneListener<bool>();

        protected AsyncLoadChildMediator() {}

        public event Action<bool> ACTIVE_SPINNER
        {
            add => _activeSpinner.Add(value);
            remove => _activeSpinner.Remove(value);
        }
        
        public AsyncLoadView ParentView { get; set; }
        
        protected AcyncLoadChildView View { get; set; }

        public WindowData WindowData { get; set; } 

        public bool Mediated { get; private set; }

        public virtual void Mediate(AcyncLoadChildView view)
        {
            View = view;
            this.Mediated = true;
        }

        public virtual void UnMediate()
        {
            this.Mediated = false;
        } 

        public virtual void Show()
        {
        } 

        public virtual void Hide()
        {
        }

        protected bool ShowSpinner
        {
            set
            {
                // View must already be set by Mediate; a true value asks the parent for the
                // spinner and hides this child's own view until a false value comes.
                _activeSpinner.Invoke(value);
                View.gameObject.SetActive(!value);
            }
        }
    }
}
