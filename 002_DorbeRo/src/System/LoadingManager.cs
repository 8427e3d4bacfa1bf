/*
 * Shows and hides the loading window through one reusable mediator over the LoadingView that the
 * injected LoadingComponent supplies. Show injects and initializes the mediator on the loading UI
 * layer, mediates the view, activates it, and runs the show sequence, finishing at once when
 * animation is off. Hide runs the hide sequence, and when it ends, clears the custom tip,
 * deactivates the view and unmediates. Each Show therefore has to mediate again.
 */
using Base.Managers;
using Injection;
using MVC;
using MVC.Mediator;
using MVC.Unity;
using System;
using Traveling.UI.Components;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.UI.Tutorial;
using DorbeRo.UI.Windows;
using Object = UnityEngine.Object;

namespace System
{
    public class LoadingManager
    {
        [Inject] private LoadingComponent _loadingComponent;
        [Inject] private IUILayers _uiLayers;
        [Inject] private ITick _tick;
        [Inject] private IInjector _injector;
        [Inject] private ILoadPrefabHelpManager _helpManager;

        
        
        private LoadingView _view = new LoadingView();
        /// <summary>
        /// The mediator is created up front and recreated in Show if it is null, so one instance
        /// serves every show/hide cycle.
        /// </summary>
        private LoadingMediator _mediator = new LoadingMediator();

        private TutorialPopupEntity _popupEntity;

        private Canvas _canvas;

        private LoadingWindowData _loadingWindowData;

        public LoadingManager()
        {
            
        }
        
        public void Show(LoadingWindowData data = null, bool isAnimated = true)
        {
            _loadingWindowData = data;
            
            if (_mediator == null)
            {
                _mediator = new LoadingMediator();
            }
            
            // Injection and initialization run on every Show, because the same mediator is set up
            // afresh each time.
            _injector.Inject(_mediator);
            _mediator.Initialization(WindowId.LOADING, _loadingWindowData, 
                _uiLayers.GetLayer(UILayer.LOADING),false);
            _mediator.Mediate(_loadingComponent.LoadingView);
            _mediator.View.HasShowAnimation = isAnimated;

            InitView();

            StartShow();
        }

        private void OnPopupLoad(PrefabResult result)
        {
            
        }

        /// <summary>
        /// Each step runs only when the mediator reports it has not happened yet, so calling this
        /// after Mediate does not mediate or add the view twice.
        /// </summary>
        private void InitView()
        {
            if (_mediator.View != null)
            {
                if (!_mediator.IsMediated)
                {
                    _mediator.Mediate(_mediator.View);
                }

                if (!_mediator.ViewWasAdd)
                {
                    _mediator.SetView();
                }
            }
        }

        private void StartShow()
        {
            // The view is activated before ShowStart, so any show animation runs on an active
            // object.
            _mediator.View.gameObject.SetActive(true);
            
            if (_mediator.View.HasShowAnimation)
            {
                // The handler is subscribed before ShowStart so that the end event is caught.
                // EndShowWindow unsubscribes it, so handlers do not pile up across shows.
                _mediator.SHOW_ANIMATION_END += EndShowWindow;
                _mediator.ShowStart();
            }
            else
            {
                _mediator.ShowStart();
                // Without animation, the end step runs directly, keeping ShowStart and ShowEnd
                // paired.
                EndShowWindow(WindowId.LOADING);
            }
        }
        
        private void EndShowWindow(WindowId id)
        {
            _mediator.SHOW_ANIMATION_END -= EndShowWindow;
            _mediator.ShowEnd();
        }

        private void LateCanvasUpdate()
        {
            _canvas.overrideSorting = true;
            _canvas.sortingOrder = 11;
            _canvas.sortingLayerName = "UI_LOADING";
            
            _tick.POST_TICK -= LateCanvasUpdate;
        }

        /// <summary>
        /// Hide relies on the mediator's view, so it must follow a Show.
        /// </summary>
        public void Hide(bool isAnimated = true)
        {
            _mediator.View.HasHideAnimation = isAnimated;
            
            _mediator.HIDE_ANIMATION_END += OnHideEnd;
            _mediator.HideStart();
        }

        /// <summary>
        /// The tip is cleared and the view deactivated before HideEnd and UnMediate detach the
        /// mediator from the view.
        /// </summary>
        private void OnHideEnd(WindowId windowId)
        {
            SetCustomTip(string.Empty);
            _mediator.View.gameObject.SetActive(false);
            _mediator.HideEnd();
            _mediator.UnMediate();
        }

        public void SetCustomTip(string tip)
        {
            // The tip is stored on the mediator. OnHideEnd passes an empty string here to clear
            // it.
            _mediator.CustomTip = tip;
        }
    }
}
