/*
 * Defines a non-generic HUD mediator base and a generic one that binds a MonoBehaviour target and
 * follows the blur manager's HUD_VISIBLE event. Mediate stores the target and subscribes to the
 * event, and UnMediate unsubscribes, so the two calls must be paired. On each visibility change,
 * the target's GameObject is toggled, and Show or Hide runs only when the private IsVisible flag
 * actually flips.
 */
using MVC.HUD;
using MVC.Mediator;
using MVC.Unity;
using UnityEngine;

namespace Base.UI
{
    public abstract class BaseHudMediator
    {
        public abstract void Mediate(object value);

        public abstract void UnMediate();

        public abstract void Dispose();

        public abstract void Show();

        public abstract void Hide();
    }

    public class BaseHudMediator<T> : BaseHudMediator, IHUDMediator<T> where T : MonoBehaviour
    {
        [Injection.Inject]
        private Managers.BasePopUpBlurManager _blurManager;
        public T Target { get; set; }

        public IStatePrefabTargetProvider StatePrefabTargetProvider { private get; set; }

        public override void Mediate(object value)
        {
            // A value that is not a T leaves Target null.
            Target = value as T;

            _blurManager.HUD_VISIBLE += OnWindowsManagerChange;
        }

        public override void UnMediate()
        {
            _blurManager.HUD_VISIBLE -= OnWindowsManagerChange;
        }

        public override void Dispose()
        {
            Target = null;
        }

        public override void Show()
        {
        }

        public override void Hide()
        {
        }

        /// <summary>
        /// Starts false, so the first visible event runs Show and a first hidden event runs
        /// nothing.
        /// </summary>
        private bool IsVisible { get; set; }

        private void OnWindowsManagerChange(bool value)
        {
            // Without a state provider, or with one that reports no state, visibility events are
            // ignored completely: the target is neither toggled nor shown or hidden.
            if(StatePrefabTargetProvider == null || !StatePrefabTargetProvider.IsContainsState)
                return;

            Target.gameObject.SetActive(value);

            if (value)
            {
                if (!IsVisible)
                {
                    Show();
                    IsVisible = true;
                }
            }
            else
            {
                if (IsVisible)
                {
                    Hide();
                    IsVisible = false;
                }
            }
        }
    }
}
