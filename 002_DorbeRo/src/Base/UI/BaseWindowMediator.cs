/*
 * Base mediator for windows. Initialization stores the id, data and canvas layer, and Mediate
 * binds a BaseWindowView and subscribes to its button and animation events. Showing and hiding
 * each run in two phases: Start runs the view animation and End updates IsDisplayed. Background
 * clicks and the back key are handled only between ShowEnd and HideStart. Close and Back pass the
 * window Id to the windows manager, honoring the data's CloseAsBack and DisableBack flags, and the
 * generic subclass exposes the view and data as typed Target and Data.
 */
using Base.Managers;
using Base.UI.Components;
using Debug = UnityEngine.Debug;
using MVC.Mediator;
using MVC.UI;
using MVC.Unity;
using System.Collections.Generic;

namespace Base.UI
{
    public abstract class BaseWindowMediator : IBaseWindowMediator
    {
        [Injection.Inject] protected IWindowsManager        agg;
        // The window files name the windows manager agg, WindowManager, WindowsManager, window and windows.
        protected IWindowsManager WindowManager => agg;
        protected IWindowsManager WindowsManager => agg;
        protected IWindowsManager window => agg;
        protected IWindowsManager windows => agg;
        [Injection.Inject] private UILinkStorageManager     _uiLinkStorageManager;
        [Injection.Inject] private IUILayers                _canvas;

        [Injection.Inject] protected BlurComponent          _blurComponent;

        [Injection.Inject] protected ExitManager            _exitManager;

        /// <summary>
        /// Each listener re-raises a view or lifecycle notification with this window's Id, so
        /// subscribers can tell windows apart.
        /// </summary>
        private OneListener<WindowId> _onReadyToMediated    = new OneListener<WindowId>();
        private OneListener<WindowId> _hideAnimationEnd     = new OneListener<WindowId>();
        private OneListener<WindowId> _showAnimationEnd     = new OneListener<WindowId>();

        private UICanvasLayer   _layer;
        /// <summary>
        /// Keys linked through LinkUIKey, kept so that UnlinkUIs can release every one of them.
        /// </summary>
        private Queue<UILinkKey>_linkedKeys         = new Queue<UILinkKey>();

        protected WindowData    _data;

        public bool             BackButtonVisible        { get; set; }
        public bool             IsDisplayed              { get; private set; }
        public bool             ViewWasAdd               { get; private set; }
        public bool             IsMediated               { get; private set; }
        public BaseWindowView   View                     { get; protected set; }
        public WindowId         Id                       { get; private set; }
        public WindowId         IdForEnotherWindow       { get; set; }
        public WindowAction     Action                   { get; set; }

        public event System.Action<WindowId>       READY_TO_MEDIATED
        {
            add { _onReadyToMediated.Add(value); }
            remove { _onReadyToMediated.Remove(value); }
        }

        public event System.Action<WindowId>       HIDE_ANIMATION_END
        {
            add { _hideAnimationEnd.Add(value); }
            remove { _hideAnimationEnd.Remove(value); }
        }

        public event System.Action<WindowId>       SHOW_ANIMATION_END
        {
            add { _showAnimationEnd.Add(value); }
            remove { _showAnimationEnd.Remove(value); }
        }
        
        /// <summary>
        /// Stores the Id, layer and data that SetView, Close, Back and the typed Data read later.
        /// </summary>
        public void Initialization(WindowId id, WindowData data, UICanvasLayer layer, bool backButtonVisible)
        {
            Id = id;
            _layer = layer;
            _data = data;
            BackButtonVisible = backButtonVisible;
        }

        public virtual void Dispose()
        {
            View = null;
            _data = null;
        }

        public virtual void Mediate(object value)
        {
            IsMediated = true;

            // A value that is not a BaseWindowView leaves View null, and then no view events are
            // subscribed.
            View = value as BaseWindowView;
            
            if (View != null) {
                View.Initialize();
                View.CLOSE_BUTTON_CLICK += CloseByIconClick;
                View.BACK_BUTTON_CLICK += BackByIconClick;
                View.SHOW_ANIMATION_END += OnShowAnimationComplete;
                View.HIDE_ANIMATION_END += OnHideAnimationComplete;
            }
        }

        public virtual void UnMediate()
        {
            IsMediated = false;

            if (View != null) {
                View.CLOSE_BUTTON_CLICK -= CloseByIconClick;
                View.BACK_BUTTON_CLICK -= BackByIconClick;
                View.SHOW_ANIMATION_END -= OnShowAnimationComplete;
                View.HIDE_ANIMATION_END -= OnHideAnimationComplete;
            }

            // Linked UI keys are released whether or not a view was bound.
            UnlinkUIs();
            ViewWasAdd = false;
        }

        public virtual void ShowStart()
        {
            // Requires a bound view; the back button state is applied before the view is shown and
            // its show animation starts.
            View.BackButtonEnabled = BackButtonVisible;
            ShowView();
            View.StartShow();
        }

        public virtual void ShowEnd()
        {
            this.IsDisplayed = true;
            // Input handlers are attached only once the show finishes, so background clicks and
            // the back key during the show animation do nothing.
            _blurComponent.BACKGROUND_CLICK += BackgroundClick;
            _exitManager.BACK_PRESSED += EscapeClick;
        }

        public virtual void HideStart()
        {
            // Detaching before the hide animation keeps background clicks and the back key from
            // sending another close request while hiding.
            _blurComponent.BACKGROUND_CLICK -= BackgroundClick;
            _exitManager.BACK_PRESSED -= EscapeClick;
            View.StartHide();
        }

        public virtual void HideEnd()
        {
            HideView();
            IsDisplayed = false;
        }

        public virtual void BackgroundClick()
        {
            // The background closes the window only when a close button exists and is active, so
            // windows without a visible close button ignore background clicks.
            if (View != null && View.CloseButton != null && View.CloseButton.gameObject.activeSelf)
            {
                Close(true);
            }
        }

        protected void EscapeClick()
        {
            // Only the window the manager reports as the current popup reacts to the back key.
            if (agg.CurrentPopupId == this.Id)
                this.Back(true);
        }
        
        private void OnShowAnimationComplete()
        {
            _showAnimationEnd.Invoke(Id);
        }

        private void OnHideAnimationComplete()
        {
            _hideAnimationEnd.Invoke(Id);
        }

        public virtual void CloseByIconClick()
        {
            Close(true);
        }

        protected void BackByIconClick()
        {
            Back();
        }

        protected virtual void Close(bool byIconClick = false)
        {
            // With CloseAsBack, closing goes through Back and so it also obeys DisableBack.
            if (_data != null && _data.CloseAsBack) {
                Back();
            } else {
                agg.Close(Id);
            }
        }

        public virtual void Back(bool byEscapeClick = false)
        {
            // DisableBack blocks the back button, the back key and any Close routed through Back.
            if (_data != null && _data.DisableBack) {
                return;
            }
            agg.Back(Id);
        }

        public virtual void HideView()
        {
            if (View != null)
            {
                View.Hide();
            }
        }

        public virtual void ShowView()
        {
            if (View != null)
            {
                View.Show();
            }
        }

        public virtual void SetView() {
            // Without a layer the view is not added and ViewWasAdd stays false.
            if (View != null && _layer != null) {
                _layer.Add(View);
                ViewWasAdd = true;
            }
        }

        protected void LinkUIKey(UILinkKey key, UnityEngine.Component component)
        {
            _linkedKeys.Enqueue(key);
            _uiLinkStorageManager.Link(key, component);
        }

        protected void UnlinkUIs()
        {
            // The queue is cleared after the loop, so a later mediation starts with no keys.
            foreach (UILinkKey key in _linkedKeys) {
                _uiLinkStorageManager.Unlink(key);
            }

            _linkedKeys.Clear();
        }

        public void InvokeMediated()
        {
            _onReadyToMediated.Invoke(Id);
        }
    }

    public abstract class BaseWindowMediator<T, Z> : BaseWindowMediator, IWindowMediator<T> where T : BaseWindowView where Z : WindowData
    {
        public T Target
        {
            // Returns null when View is not a T.
            get { return this.View as T;  }
            set { View = value; }
        }

        /// <summary>
        /// Null when the data is missing or is not a Z.
        /// </summary>
        public Z Data => _data as Z;
    }
}
