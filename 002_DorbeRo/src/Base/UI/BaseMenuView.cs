using System;
using UnityEngine;

namespace Base.UI
{
    /// <summary>
    /// Base class for menu views. Showing and hiding go through "Show" and "Hide" animator triggers
    /// when an Animator is present.
    /// </summary>
    public abstract class BaseMenuView : MonoBehaviour
    {
        private const string ShowTrigger = "Show";
        private const string HideTrigger = "Hide";

        private readonly OneListener _onCloseButtonClick = new OneListener();

        /// <summary>
        /// Animator component.
        /// </summary>
        public Animator Animator
        {
            // GetComponent runs on every access, and Hide and Show each read this property twice.
            get { return GetComponent<Animator>(); }
        }

        public event Action CLOSE_BUTTON_CLICK
        {
            add { _onCloseButtonClick.Add(value); }
            remove { _onCloseButtonClick.Remove(value); }
        }

        protected virtual void OnEnable()
        { }

        protected virtual void OnDisable()
        { }

        protected virtual void OnDestroy()
        { }

        /// <summary>
        /// Hide frame by setting trigger on animator. if animator null, then GameObject will set inactive.
        /// </summary>
        public void Hide()
        {
            // When an Animator exists, the GameObject is never deactivated here, so any
            // deactivation has to come from the Hide animation itself.
            if (Animator != null)
            {
                Animator.SetTrigger(HideTrigger);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Show frame by setting trigger on animator. if animator null, then GameObject will set active.
        /// </summary>
        public void Show()
        {
            if (Animator != null)
            {
                Animator.SetTrigger(ShowTrigger);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }
}
