/*
 * Loads a tutorial popup prefab chosen by the entity's Type, instantiates it, binds it to a
 * TutorialPopupMediator with the entity's data and animates it in. Do only starts the load and
 * returns false; the action completes through Complete(true) once the fade-in tween ends. The
 * popup, the mediator and both tweens are handed to the cleanup manager, and the added Canvas gets
 * its sorting settings one post-tick later.
 */
using System;
using Base.Managers;
using DG.Tweening;
using Injection;
using MVC;
using MVC.Unity;
using Traveling.Managers.Tutorials;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.UI.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialShowPopupAction : TutorialAction
    {
        [Inject]
        private IUILayers _uiLayers;
        
        [Inject]
        private ITick _tick;
        
        [Inject]
        private IInjector _injector;
        
        [Inject]
        private ITutorialCleanupManager _cleanup;
        
        [Inject]
        private ILoadPrefabHelpManager _helpManager;
        
        private TutorialPopupEntity _popupEntity;
        
        [Inject]
        private UILinkStorageManager _linkStorageManager;
        
        private Canvas _canvas;

        public TutorialShowPopupAction(TutorialPopupEntity popupEntity)
        {
            _popupEntity = popupEntity;
        }

        public override bool Do()
        {
            // Any Type other than Small, Big or Clan uses the generic popup prefab.
            switch (_popupEntity.Type)
            {
                case PopupType.Small:
                    _helpManager.LoadPrefab("TUTORIAL - POPUP - SMALL", OnPopupLoad,
                        PrefabPriority.Normal);
                    break;
                
                case PopupType.Big:
                    _helpManager.LoadPrefab("TUTORIAL - POPUP - BIG", OnPopupLoad,
                        PrefabPriority.Normal);
                    break;
                
                case PopupType.Clan:
                    _helpManager.LoadPrefab("TUTORIAL - POPUP - TEAMS", OnPopupLoad,
                        PrefabPriority.Normal);
                    break;

                default:
                    _helpManager.LoadPrefab("TUTORIAL - POPUP", OnPopupLoad,
                        PrefabPriority.Normal);
                    break;
            }


            return false;
        }

        private void OnPopupLoad(PrefabResult result)
        {
            // The added Canvas lets the popup carry its own sorting, and the GraphicRaycaster lets
            // its buttons receive UI clicks.
            GameObject popup = result.Instantiate();
            var popupView = popup.GetComponent<TutorialPopupView>();

            _canvas = popup.AddComponent<Canvas>();
            popup.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            // This handler runs once, because LateCanvasUpdate unsubscribes itself after it
            // applies the sorting.
            _tick.POST_TICK += LateCanvasUpdate;

            var popupMediator = new TutorialPopupMediator();
            // Injection must come before Mediate, Show and SetData so the mediator's injected
            // members are filled before it uses them.
            _injector.Inject(popupMediator);
            popupMediator.Mediate(popupView);
            popupMediator.Show();
            popupMediator.SetData(_popupEntity);
            
            _cleanup.AddForCleanup(popup);
            _cleanup.AddForCleanup(popupMediator);
            
            CanvasGroup canvasGroup = popup.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            
            var fadeTween = DOVirtual.Float(0, 1, Constants.CommonConstants.TutorialElementsFadeInTime, value =>
            {
                canvasGroup.alpha = value;
            }).OnComplete(() => Complete(true)); ;

            popup.transform.localScale = Vector3.zero;
            AnimationCurve curve = AnimationCurve.EaseInOut(0,0,1,1);
            // The extra key makes the scale overshoot. Starting from 0, the popup reaches 130
            // percent at 60 percent of the 0.4 s tween (0.24 s) and eases back to full size by the
            // end.
            curve.AddKey(0.6f, 1.3f);
            var scaleTween = popup.transform.DOScale(Vector3.one, 0.4f).SetEase(curve);
            
            _cleanup.AddForCleanup(fadeTween);
            _cleanup.AddForCleanup(scaleTween);
        }

        private void LateCanvasUpdate()
        {
            _canvas.overrideSorting = true;
            _canvas.sortingOrder = 11;
            _canvas.sortingLayerName = "UI_NOTIFICATIONS";
            
            _tick.POST_TICK -= LateCanvasUpdate;
        }
    }
}
