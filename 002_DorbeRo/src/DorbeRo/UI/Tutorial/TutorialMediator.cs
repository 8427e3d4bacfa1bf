/*
 * Base for tutorial mediators. Mediate takes the view, puts it on the TUTORIAL UI layer at unit
 * scale and sets its active state from the remembered shown flag. Show and Hide update that flag
 * and the view. UnMediate unlinks every UI link key registered through LinkUIKey.
 */
using System.Collections.Generic;
using Base.Managers;
using MVC.Mediator;
using MVC.Unity;
using UnityEngine;
using DorbeRo.Managers;

namespace DorbeRo.UI.Tutorial
{
    public abstract class TutorialMediator<T> : IMediator<T>, ITutorialMediator 
                                                where T : TutorialView
    {
        [Injection.Inject] private IUILayers _layers;
        [Injection.Inject] private UILinkStorageManager _uiLinkStorageManager;
        [Injection.Inject] protected IMapTutorialManager mapTutorialManager;
        [Injection.Inject] protected ITBLocalizationManager _localizationManager;

        private readonly Queue<UILinkKey> _linkedKeys;

        /// <summary>
        /// Kept even while Target is null, so a Show or Hide before Mediate decides whether the
        /// view starts active.
        /// </summary>
        protected bool _isShowed;

        protected TutorialMediator(bool isShowedOnStart)
        {
            _isShowed = isShowedOnStart;
            _linkedKeys = new Queue<UILinkKey>();
        }

        public T Target { get; set; }

        public virtual void Dispose()
        {
        }

        public virtual void Mediate(object value)
        {
            // Throws InvalidCastException when value is not a T.
            Target = (T)value;
            var layer = _layers.GetLayer(UILayer.TUTORIAL);
            layer.Add(Target);
            Target.transform.localScale = Vector3.one;
            Target.gameObject.SetActive(_isShowed);
        }

        public virtual void UnMediate()
        {
            // Only keys linked through LinkUIKey are recorded here. The queue is cleared so that a
            // second UnMediate unlinks nothing.
            foreach (var key in _linkedKeys)
            {
                _uiLinkStorageManager.Unlink(key);
            }
            _linkedKeys.Clear();
        }

        public virtual void Show()
        {
            _isShowed = true;

            if (null == Target)
            {
                return;
            }
            Target.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            _isShowed = false;

            if (null == Target)
            {
                return;
            }
            Target.gameObject.SetActive(false);
        }

        protected void LinkUIKey(UILinkKey key, Component component)
        {
            // Recorded before linking so that UnMediate can undo it.
            _linkedKeys.Enqueue(key);
            _uiLinkStorageManager.Link(key, component);
        }
    }
}
