/*
 * Base class for a mediator that drives one tab's loaded view inside an async tab window. The
 * window creates it by reflection, injects it, sets WindowData, and calls Mediate, Show and
 * ShowEnd. It reports back through SELECT_TAB to switch tabs and through ACTIVE_SPINNER to request
 * the window spinner.
 */
using Base.Managers;
using Base.UI;
using Injection;
using System;

using TabListener = OneListener<int>;
using BoolListener = OneListener<bool>;

namespace Base.UI.Windows
{
    public class AsyncTabItemMediator
    {
        [Inject] 
        protected ILocalizationManager _localizationManager;

        protected AsyncTabItemView _target;

        private TabListener _selectTab = new TabListener();
        private BoolListener _activeSpinner = new BoolListener();

        public TabWindowData WindowData;

        public event Action<int> SELECT_TAB
        {
            add => _selectTab.Add(value);
            remove => _selectTab.Remove(value);
        }

        public event Action<bool> ACTIVE_SPINNER
        {
            add => _activeSpinner.Add(value);
            remove => _activeSpinner.Remove(value);
        }

        public AsyncTabItemView Target => _target;

        public virtual void Mediate(AsyncTabItemView view)
        {
            _target = view;
        }

        public virtual void UnMediate()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void ShowEnd()
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void Dispose()
        {
        }

        protected string Localize(string key)
        {
            return _localizationManager.Get(key);
        }

        /// <summary>
        /// The owning tab window handles this event by activating the given tab index.
        /// </summary>
        protected void SetTab(int index)
        {
            _selectTab.Invoke(index);
        }

        protected bool ActiveSpinner
        {
            // True asks the window for its delayed spinner, and it may also hide this tab's view;
            // false hides the spinner.
            set => _activeSpinner.Invoke(value);
        }
    }

    public class AsyncTabItemMediator<V> : AsyncTabItemMediator where V : AsyncTabItemView
    {
        /// <summary>
        /// The explicit cast throws InvalidCastException when the stored view is of another type.
        /// </summary>
        public V Target => (V)_target;
    }
}
