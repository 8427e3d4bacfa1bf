/*
 * Base HUD icon mediator that fills a BaseUIIconView with inner content loaded from a prefab and
 * routes icon clicks to derived classes. Mediate instantiates the prefab named by ResourceId,
 * looks up the InnerViewType component and hands both to the view. Show and Hide attach and detach
 * the click handler. UnMediate strips the content, clears the view's listeners and returns the
 * content object to the UI pool. Derived classes override OnClickReact for their own action.
 */
using System;
using Base.Managers;
using MVC.Unity;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace DorbeRo.Traveling.UI.HUD
{
    public abstract class BaseIconPanelMediator : Base.UI.BaseHudMediator<BaseUIIconView>
    {
        [Injection.Inject]
        private IPrefabManager _prefabManager;
        
        [Injection.Inject]
        private ISoundManager _soundManager;

        [Injection.Inject] 
        private IGameManager _gameManager;

        [Injection.Inject] 
        private global::Traveling.UI.Components.UIPoolComponent _uiPool;

        /// <summary>
        /// Component type fetched from the instantiated content. If the prefab lacks it,
        /// GetComponent yields null and that null is stored as the content view.
        /// </summary>
        protected virtual Type InnerViewType => typeof(BaseUIIconView);
        protected abstract string ResourceId { get; }

        public override void Mediate(object value)
        {
            base.Mediate(value);
            // Loaded with high priority and instantiated on every Mediate, while UnMediate hands
            // the object to the pool rather than destroying it.
            var contentGO = _prefabManager.Get(ResourceId, true, PrefabPriority.High).Instantiate();
            var contentComponent = (MonoBehaviour) contentGO.GetComponent(InnerViewType);
            Target.SetContent(contentGO, contentComponent);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            // Content is detached before Clear removes every click listener, and the object then
            // goes back to the pool.
            var go = Target.RemoveContent();
            Target.Clear();
            _uiPool.Retrieve(go);
        }

        public override void Show()
        {
            Target.OnClick += OnClick;
        }

        public override void Hide()
        {
            Target.OnClick -= OnClick;
        }

        protected virtual void OnClick()
        {
            // The tap sound plays even when the game state is busy. Only the reaction is skipped.
            _soundManager.Play(AudioNames.TapButtonSound);
            
            if (_gameManager.StateIsBusy)
            {
                return;
            }

            OnClickReact();
        }

        protected virtual void OnClickReact()
        {
            
        }
    }
}
