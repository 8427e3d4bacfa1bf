/*
 * Dims the screen with a full-screen fade image while lifting chosen UI elements above it, and
 * later restores them. Fade looks up each key's component, adds a Canvas with override sorting and
 * a GraphicRaycaster to it, records both, and tweens the fade image's alpha up. UnFade destroys
 * everything recorded, clears the lists, and resets the alpha either instantly or by tween. Both
 * methods share _fadeTween and kill any running tween before starting another; Fade switches the
 * tutorial camera on and UnFade switches it off.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using DG.Tweening;
using Injection;
using MVC.UI.Components;
using Traveling;
using Traveling.UI.Components;
using UIComponents;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.VO;
using Object = UnityEngine.Object;

namespace Dorbero.Managers.Fade
{
    public class FadeManager : IFadeManager
    {
        [Inject] private UILinkStorageManager _uiLinkStorageManager;
        [Inject] private FadeComponent _fadeComponent;
        [Inject] private TutorialCameraComponent _tutorialCameraComponent;
        private Tween _fadeTween;
        private float _fadePower = 0.67f;
        private float _fadeInTime = 0.5f;

        private readonly List<Canvas> _fadeCanvases = new List<Canvas>(); 
        private readonly List<GraphicRaycaster> _graphicRaycasters = new List<GraphicRaycaster>(); 
        
        /// <summary>
        /// Reads and writes only the alpha of the fade image and keeps its RGB; DOTween animates
        /// through this property.
        /// </summary>
        protected virtual float Value
        {
            get
            {
                return _fadeComponent.Fade.color.a;
            }
            set
            {
                var color = _fadeComponent.Fade.color;
                color = new Color(color.r, color.g, color.b, value);
                _fadeComponent.Fade.color = color;
            }
        }

        public void Fade(List<UILinkKey> keys, bool blockClick = true, Action callback = null, float customValue = -1f)
        {
            _tutorialCameraComponent.IsActive = true;
   
            foreach (var key in keys)
            {
                var component = _uiLinkStorageManager.GetComponent(key);
                if (component == null) continue;

                var canvas = component.gameObject.AddComponent<Canvas>();
                // A null Canvas skips the key, so no raycaster is added for it either.
                if (canvas == null) continue;
                
                canvas.overrideSorting = true;
                canvas.sortingOrder = 10;
                canvas.sortingLayerName = "UI_NOTIFICATIONS";
                // The added Canvas makes the element its own raycast root, so it gets its own
                // GraphicRaycaster to keep receiving clicks above the fade.
                _graphicRaycasters.Add(component.gameObject.AddComponent<GraphicRaycaster>());
                _fadeCanvases.Add(canvas);
            }

            if (_fadeTween != null)
            {
                _fadeTween.Kill();
                _fadeTween = null;
            }

            _fadeComponent.Fade.raycastTarget = blockClick;
            
            // Out-of-range values fall back to _fadePower: a customValue of -1 (the default) or
            // 1.5 gives alpha 0.67, while 0.3 gives 0.3.
            var finalValue = (customValue >= 0 && customValue <= 1) ? customValue : _fadePower;

            // Animates from the current alpha, so a second Fade call continues from wherever the
            // killed tween stopped.
            _fadeTween = DOTween.To(() => Value, x => Value = x, finalValue, _fadeInTime).OnComplete(
                () =>
                {
                    if (callback != null)
                        callback();
                });
        }

        public void UnFade(bool force = true, float customValue = -1f)
        {
            foreach (var raycaster in _graphicRaycasters)
            {
                if (raycaster) Object.Destroy(raycaster);
            }

            foreach (var canvas in _fadeCanvases)
            {
                if(canvas) Object.Destroy(canvas);
            }
            
            _graphicRaycasters.Clear();
            _fadeCanvases.Clear();
            
            if (_fadeTween != null)
            {
                _fadeTween.Kill();
                _fadeTween = null;
            }

            _tutorialCameraComponent.IsActive = false;
            _fadeComponent.Fade.raycastTarget = false;

            if (force)
            {
                Value = 0f;
                _tutorialCameraComponent.IsActive = false;
            }
            else
            {
                // Here customValue is the fade-out duration in seconds, not an alpha. Outside 0..1
                // it falls back to half of _fadeInTime, which is 0.25 s.
                var finalValue = (customValue >= 0 && customValue <= 1) ? customValue : _fadeInTime / 2;
                _fadeTween = DOTween.To(() => Value, x => Value = x, 0f, finalValue).OnComplete(() =>
                {
                    _tutorialCameraComponent.IsActive = false;
                });
            }
        }
    }
}
