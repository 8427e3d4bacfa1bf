/*
 * Tab window mediator that keeps one TabEntity per tab id, loads each tab's prefab on demand, and
 * shows only the current tab's view. ShowStart selects the tab from the data, or tab 0, and fills
 * the toggle titles. When a tab that is not ready finishes loading, its mediator is created by
 * reflection, injected, mediated and shown. Later switches reuse loaded tabs by toggling their
 * views and calling Hide and Show on their mediators. Tab mediators and the view's toggles call
 * back to switch tabs, and spinner requests show the window spinner only after a half-second
 * delay.
 */
using Base.Managers;
using Base.UI;
using Injection;
using Managers;
using MVC.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Base.UI.Windows
{
    public class AsyncTabWindowMediator<V, D> : BaseWindowMediator<V, D> where V : AsyncTabWindowView where D : TabWindowData
    {
        private const float kSpinnerTimeOffset = 0.5f;

        [Inject] private IPrefabManager _prefabManager;
        [Inject] protected ILocalizationManager _localizationManager;
        [Inject] private Injector _injector;
        [Inject] private ITimer _timer;

        private readonly Dictionary<int, TabEntity> _tabs = new Dictionary<int, TabEntity>();

        /// <summary>
        /// -1 means no tab is current yet; ShowStart resets it so that the first SetTab always
        /// switches.
        /// </summary>
        private int _currentTabId = -1;
        /// <summary>
        /// The latest prefab request; switching away from a tab that is still loading unloads it.
        /// </summary>
        private PrefabResult _currentLoading;

        private float _showedSpinnerTime;
        private bool _isShowEnd;
        /// <summary>
        /// Set by a spinner request and cleared when the spinner is shown or hidden, so a tick
        /// arriving after a hide does nothing.
        /// </summary>
        private bool _needShowSpinner;
        /// <summary>
        /// Subclasses can clear this to keep tab content visible while the spinner runs.
        /// </summary>
        protected bool _showHideContentOnSpinerChange = true;

        public AsyncTabWindowMediator()
        {
        }

        /// <summary>
        /// tabId must match the toggle index in the view, since the view reports selected toggles
        /// by position; Dictionary.Add throws on a duplicate id.
        /// </summary>
        public void AddTab<MTab, VTab>(int tabId, string path, string titleKey)
            where MTab : AsyncTabItemMediator
            where VTab : AsyncTabItemView
        {
            var tab = new TabEntity(path, typeof(MTab), typeof(VTab)) {TitleKey = titleKey};
            _tabs.Add(tabId, tab);
        }

        public override void UnMediate()
        {
            base.UnMediate();

            foreach (var tab in _tabs.Values)
            {
                if (tab.HasMediator)
                {
                    tab.Mediator.SELECT_TAB -= SetActiveTab;
                    tab.Mediator.ACTIVE_SPINNER -= ShowSpinnerHandler;
                    tab.Mediator.UnMediate();
                }

                // Views are dropped but mediators are kept, so a later load reuses each tab's
                // mediator.
                tab.View = null;
            }

            _timer.TICK -= TimerOnTick;
        }

        public override void ShowStart()
        {
            base.ShowStart();

            _currentTabId = -1;
            _isShowEnd = false;

            // ReSharper disable once InvertIf
            if (Data != null)
            {
                // Turning on the matching toggle here does not reach SelectHandler yet, because
                // the view's SELECT_TAB is subscribed only in ShowEnd.
                this.SetActiveTab(Data.TabId);
            }
            else
            {
                this.SetActiveTab(0);
            }

            // Titles follow _tabs enumeration order and are matched to toggles by position.
            var titles = new List<string>( _tabs.Count );

            foreach ( var tab in _tabs.Values )
            {
                titles.Add( _localizationManager.Get( tab.TitleKey ) );
            }

            Target.SetTabsTitle( titles );
        }

        public override void ShowEnd()
        {
            base.ShowEnd();

            // Toggle selections are handled only from ShowEnd until HideEnd.
            Target.SELECT_TAB += SelectHandler;

            // From here on, any tab shown or loaded also gets ShowEnd at once.
            _isShowEnd = true;

            foreach (var tab in _tabs.Values)
            {
                if (tab.HasMediator)
                {
                    tab.Mediator.ShowEnd();
                }
            }
        }

        private void SelectHandler(int tabId)
        {
            SetTab(tabId);
        }

        public override void HideEnd()
        {
            base.HideEnd();

            // When the window hides before any tab was chosen, the cleanup below uses tab 0.
            if (_currentTabId == -1)
            {
                _currentTabId = 0;
            }

            if (_currentLoading != null && _currentLoading.IsLoading)
            {
                _currentLoading.Unload(false);
            }

            if (_tabs[_currentTabId].View)
            {
                _tabs[_currentTabId].View.gameObject.SetActive(false);
            }

            if (Target != null)
            {
                SetSpinnerValue(false);
            }

            if (_tabs[_currentTabId].Mediator != null)
            {
                _tabs[_currentTabId].Mediator.Hide();
            }

            if (Target != null)
            {
                Target.SELECT_TAB -= SelectHandler;
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            foreach (var tab in _tabs.Values)
            {
                if (tab.HasMediator)
                {
                    tab.Mediator.Dispose();
                }
            }
        }

        public void SetActiveTab(int tabId)
        {
            Target.SetActiveTab(tabId);

            // If the toggle could not turn on (out of range or null) or the tab is not loaded,
            // SetTab performs the switch, including the load; otherwise the loaded tab is shown
            // directly.
            if (!Target.IsActiveTab(tabId) || !_tabs[tabId].IsReady)
            {
                this.SetTab(tabId);
            }
            else if (_tabs[tabId].IsReady)
            {
                _currentTabId = tabId;

                _tabs[tabId].View.gameObject.SetActive(true);

                _tabs[tabId].Mediator.WindowData = Data;

                _tabs[tabId].Mediator.Show();

                if (_isShowEnd) _tabs[tabId].Mediator.ShowEnd();
            }
        }

        public void SetTab(int tabId, bool force = false)
        {
            // force re-runs the show for the tab that is already current.
            if (tabId == _currentTabId && !force)
            {
                return;
            }

            // Clears any pending or visible spinner left by the previous tab.
            HideSpinner();

            // The previous tab is hidden if it is loaded, or its unfinished load is unloaded; -1
            // means there is nothing to hide.
            if (tabId != _currentTabId && _currentTabId != -1)
            {
                if (_tabs[_currentTabId].IsReady)
                {
                    _tabs[_currentTabId].View.gameObject.SetActive(false);
                    _tabs[_currentTabId].Mediator.Hide();
                }
                else if (_currentLoading != null && _currentLoading.IsLoading)
                {
                    _currentLoading.Unload(true);
                }
            }

            _currentTabId = tabId;

            if (_tabs[tabId].IsReady)
            {
                _tabs[tabId].View.gameObject.SetActive(true);

                _tabs[tabId].Mediator.WindowData = Data;

                _tabs[tabId].Mediator.Show();

                if (_isShowEnd) _tabs[tabId].Mediator.ShowEnd();
            }
            else
            {
                // The tab becomes current before its load starts, and LoadCompleted attaches the
                // result to whichever tab is current when the load completes.
                StartLoadTab(_tabs[tabId]);
            }

            // ReSharper disable once ConvertIfStatementToConditionalTernaryExpression
            if (Data != null) Data.TabId = tabId;
        }

        public int CurrentTabId => _currentTabId;

        private void StartLoadTab(TabEntity tab)
        {
            // Only the latest request is kept in _currentLoading.
            _currentLoading = _prefabManager.Get(tab.PrefabPath, false, PrefabPriority.Normal);

            // An already completed result is handled synchronously, so the tab can appear within
            // this call.
            if (_currentLoading.IsCompleted)
            {
                LoadCompleted(_currentLoading);
            }
            else
                _currentLoading.COMPLETE += LoadCompleted;
        }

        private void LoadCompleted(PrefabResult result)
        {
            // Removing the handler first keeps one result from being handled twice.
            result.COMPLETE -= LoadCompleted;

            if (result.IsError)
            {
                return;
            }

            // A result that completes after the window view or its container is gone is dropped.
            if (Target == null || Target.Container == null)
            {
                return;
            }
            
            GameObject go = result.Instantiate();

            result.Unload(false);

            if (go == null) return;

            var view = go.GetComponent<AsyncTabItemView>();

            // The instance goes to the tab that is current now, which is why SetTab unloads an
            // unfinished load when switching tabs.
            if (view != null && _tabs.TryGetValue(_currentTabId, out var tab))
            {
                tab.View = view;

                var mediator = tab.Mediator;

                if (mediator == null)
                {
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // registered mediator type.
                    mediator = (AsyncTabItemMediator) Activator.CreateInstance(tab.MediatorType);
                    _injector.Inject(mediator);
                    tab.Mediator = mediator;
                }

                mediator.WindowData = Data;

                mediator.Mediate(view);

                if (view.transform != null)
                {
                    view.transform.SetParent(Target.Container.transform, false);
                }

                // These subscriptions are added on each load, and UnMediate removes them for every
                // tab that has a mediator.
                mediator.SELECT_TAB += SetActiveTab;
                mediator.ACTIVE_SPINNER += ShowSpinnerHandler;

                mediator.Show();

                if (_isShowEnd) mediator.ShowEnd();
            }
        }

        private void ShowSpinnerHandler(bool value)
        {
            // Requests are ignored when the current tab has no view; the count check treats tab
            // ids as 0 to count-1.
            if (_currentTabId >= _tabs.Count || _tabs[_currentTabId].View == null)
            {
                return;
            }

            if (_showHideContentOnSpinerChange)
            {
                _tabs[_currentTabId].View.gameObject.SetActive(!value);
            }

            SetSpinnerValue(value);
        }

        private void SetSpinnerValue(bool value)
        {
            if (value)
            {
                // Example: a request at Time.time 3.2 lets the spinner show on the first tick
                // after 3.7.
                _showedSpinnerTime = UnityEngine.Time.time + kSpinnerTimeOffset;
                _timer.TICK += TimerOnTick;

                _needShowSpinner = true;
            }
            else
            {
                HideSpinner();
            }
        }

        private void TimerOnTick()
        {
            // _needShowSpinner makes a tick that arrives after HideSpinner do nothing.
            if (UnityEngine.Time.time > _showedSpinnerTime && _needShowSpinner)
            {
                ShowSpinner();
            }
        }

        private void ShowSpinner()
        {
            // Removing the handler ends the delay wait, and the spinner then stays visible until
            // HideSpinner runs.
            _timer.TICK -= TimerOnTick;
            V dummy = Target;
            dummy.ShowSpinner = true;
            _needShowSpinner = false;
        }

        private void HideSpinner()
        {
            _timer.TICK -= TimerOnTick;
            V dummy = Target;
            dummy.ShowSpinner = false;
            _needShowSpinner = false;
        }
    }
}
