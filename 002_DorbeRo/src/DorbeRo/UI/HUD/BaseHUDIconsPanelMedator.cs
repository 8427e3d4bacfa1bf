/*
 * Base mediator for HUD panels whose icons come and go with a manager's availability flag. A
 * subclass calls Bind once per icon kind, keyed by the manager interface type. Bind subscribes to
 * that manager's availability event and creates the icon at once if it is already available. Each
 * icon gets a prefab instance, a fresh injected mediator, a slot added by the subclass and a UI
 * link key. Losing availability reverses those steps. UnMediate unsubscribes and destroys every
 * bound icon, then empties the table.
 */
using Base.Managers;
using Base.UI;
using Injection;
using MVC.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.Managers;

namespace DorbeRo.UI.HUD
{
    public abstract class BaseHUDIconsPanelMedator<TView> : BaseHudMediator<TView>
        where TView : HUDPanelBaseView
    {


        /// <summary>
        /// Per-binding record of what to build and of the live instance. IsDisposed stays true
        /// until an instance is created, so it doubles as a "no icon exists" flag.
        /// </summary>
        private sealed class PresentationData : IDisposable
        {
            public PresentationData(Type viewType, Type mediatorType, string resourceId, UILinkKey uiLinkKey)
            {
                ViewType = viewType;
                MediatorType = mediatorType;
                ResourceId = resourceId;
                UiLinkKey = uiLinkKey;

                // A new binding starts with no instance. CreateIcon checks this flag and relies on
                // it being true here before it builds anything.
                IsDisposed = true;
                IsPanelIsShowed = false;
            }

            public Type ViewType { get; private set; }
            public Type MediatorType { get; private set; }
            public string ResourceId { get; private set; }
            public UILinkKey UiLinkKey { get; private set; }
            public bool IsPanelIsShowed { get; private set; }

            public GameObject ViewInstance { get; private set; }
            public BaseHudMediator Mediator { get; private set; }

            public bool IsDisposed { get; private set; }

            /// <summary>
            /// Mediator must be assigned before Show runs, because Show calls it. IsDisposed
            /// becomes false only after the panel is shown.
            /// </summary>
            public void Create(GameObject viewInstance, BaseHudMediator mediatorInstance)
            {
                ViewInstance = viewInstance;
                Mediator = mediatorInstance;
                Show();
                IsDisposed = false;
            }

            /// <summary>
            /// Hides before dropping the references, because Hide needs Mediator. The record stays
            /// in the table and can be created again later.
            /// </summary>
            public void Dispose()
            {
                Hide();
                ViewInstance = null;
                Mediator = null;
                IsDisposed = true;
            }

            public void Show()
            {
                // Show and Hide are guarded by the flag, so repeated calls do not call the
                // sub-mediator twice.
                if (IsPanelIsShowed) return;

                Mediator.Show();
                IsPanelIsShowed = true;
            }

            public void Hide()
            {
                if (!IsPanelIsShowed) return;

                Mediator.Hide();
                IsPanelIsShowed = false;
            }
        }

        [Inject]
        private IInjector _injector;
        [Inject]
        private UILinkStorageManager _uiLinkStorageManager;
        [Inject]
        private IPrefabManager _prefabManager;

        /// <summary>
        /// Keyed by manager type, one binding per manager; Bind logs and ignores a second binding
        /// for the same type. Entries stay until UnMediate clears the table.
        /// </summary>
        private readonly Dictionary<Type, PresentationData> _managersBindingsDict = new Dictionary<Type, PresentationData>();

        #region View Methods

        /// <summary>
        /// Subclasses place a created icon into, or take it out of, their view. viewType lets them
        /// choose placement per icon kind.
        /// </summary>
        protected abstract void AddSubPanel(GameObject panel, Type viewType);
        protected abstract void RemoveSubPanel(GameObject panel, Type viewType);

        #endregion

        public override void Mediate(object value)
        {
            base.Mediate(value);

        }

        public override void UnMediate()
        {
            base.UnMediate();

            // For every manager bound in Bind: first stop its callbacks, then destroy its icon.
            // DestroyIcon returns early for entries that were never created.
            foreach (KeyValuePair<Type, PresentationData> pair in _managersBindingsDict)
            {
                IHUDIconPresentedManager mgr = (IHUDIconPresentedManager)_injector.Get(pair.Key);
                mgr.OnIconAvailabilityChangedEvent -= UpdateIconAvailabilityCallback;

                DestroyIcon(pair.Key);
            }

            _managersBindingsDict.Clear();
        }
     
        #region Public Methods

        /// <summary>
        /// Shows the panel itself, then each icon that has a created mediator and is not yet shown.
        /// Entries without an instance are skipped because their Mediator is null.
        /// </summary>
        public override void Show()
        {
            base.Show();
            Target.Show();
            foreach (PresentationData presentationData in _managersBindingsDict.Values)
            {
                if (presentationData.Mediator != null && !presentationData.IsPanelIsShowed)
                {
                    presentationData.Show();
                }
            }
        }

        /// <summary>
        /// Mirrors Show: hides the panel, then each created icon that is currently shown.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            Target.Hide();
            foreach (PresentationData presentationData in _managersBindingsDict.Values)
            {
                if (presentationData.Mediator != null && presentationData.IsPanelIsShowed)
                {
                    presentationData.Hide();
                }
            }
        }

        #endregion

        #region Private Methods




        /// <summary>
        /// The entry is added before the event subscription and the first CreateIcon call.
        /// CreateIcon and the callback look the type up with the indexer, which throws for a type
        /// that is not in the table.
        /// </summary>
        protected void Bind<TSubView, TMediator, TMgr>(string resourceId, UILinkKey uiLinkKey)
            where TSubView : MonoBehaviour
            where TMediator : BaseHudMediator
            where TMgr : class, IHUDIconPresentedManager
        {
            Type managerType = typeof(TMgr);

            if (_managersBindingsDict.ContainsKey(managerType))
            {
                Debug.Log("HUD icon already in bindings list !!!");
                return;
            }

            _managersBindingsDict.Add(managerType, new PresentationData(typeof(TSubView), typeof(TMediator), resourceId, uiLinkKey));

            IHUDIconPresentedManager manager = (IHUDIconPresentedManager)_injector.Get(managerType);
            manager.OnIconAvailabilityChangedEvent += UpdateIconAvailabilityCallback;
            if (manager.IsIconAvailable)
            {
                CreateIcon(managerType);
            }
        }

        /// <summary>
        /// Raised with a manager type. It asks that manager again for its current flag instead of
        /// trusting the event, then creates or destroys the icon. Both paths ignore a repeat of the
        /// current state.
        /// </summary>
        private void UpdateIconAvailabilityCallback(Type mgrType)
        {
            IHUDIconPresentedManager manager = (IHUDIconPresentedManager)_injector.Get(mgrType);

            if (manager.IsIconAvailable)
            {
                CreateIcon(mgrType);
            }
            else
            {
                DestroyIcon(mgrType);
            }
        }

        /// <summary>
        /// Order matters here. The mediator is injected before Mediate so its dependencies are set.
        /// The view is parented through AddSubPanel before Create shows it. The link is registered
        /// last, once the icon is live.
        /// </summary>
        private void CreateIcon(Type mgrType)
        {
            PresentationData presentationData = _managersBindingsDict[mgrType];

            if (!presentationData.IsDisposed) return;

            // The prefab is requested with the flag set to true and High priority, and Instantiate
            // is called on the result straight away in this method.
            GameObject viewInstance = _prefabManager.Get(presentationData.ResourceId, true, PrefabPriority.High).Instantiate();

            MonoBehaviour viewComponent = (MonoBehaviour)viewInstance.GetComponent(presentationData.ViewType);

            BaseHudMediator mediatorInstance = (BaseHudMediator)Activator.CreateInstance(presentationData.MediatorType);
            _injector.Inject(mediatorInstance);
            mediatorInstance.Mediate(viewComponent);

            AddSubPanel(viewInstance, presentationData.ViewType);

            presentationData.Create(viewInstance, mediatorInstance);


            _uiLinkStorageManager.Link(presentationData.UiLinkKey, viewComponent);
        }

        /// <summary>
        /// Tears down in reverse: the subclass removes the view, the mediator is unmediated, the
        /// injector is unmapped for the mediator type, and the link key is removed. Dispose then
        /// hides the panel and clears the record.
        /// </summary>
        private void DestroyIcon(Type mgrType)
        {
            PresentationData presentationData = _managersBindingsDict[mgrType];

            if (presentationData.IsDisposed) return;

            RemoveSubPanel(presentationData.ViewInstance, presentationData.ViewType);

            presentationData.Mediator.UnMediate();
            _injector.Unmap(presentationData.MediatorType);

            _uiLinkStorageManager.Unlink(presentationData.UiLinkKey);

            presentationData.Dispose();
        }

        #endregion
    }
}
