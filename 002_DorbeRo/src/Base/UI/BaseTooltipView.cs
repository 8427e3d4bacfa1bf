/*
 * Base tooltip view that shows and hides itself through Animator triggers, or by toggling its
 * GameObject, and exposes a close-button event for mediators.
 */
using System;
using UnityEngine;

namespace Base.UI {
	public abstract class BaseTooltipView : MonoBehaviour {
		private readonly OneListener _onCloseButtonClick = new OneListener();
		
		private const string ShowTrigger = "Show";
		private const string HideTrigger = "Hide";
		
		/// <summary>
		/// Looked up with GetComponent on every access.
		/// </summary>
		public Animator Animator                            => GetComponent<Animator>();
		public event    Action CLOSE_BUTTON_CLICK           {
			add => _onCloseButtonClick.Add(value);
			remove => _onCloseButtonClick.Remove(value);
		}
		
		protected virtual void OnEnable() { }

		protected virtual void OnDisable() { }

		protected virtual void OnDestroy() { }

		public virtual void Hide() {
			// When an Animator is present, the object is not deactivated here; the Hide trigger
			// drives the transition.
			if (Animator != null) Animator.SetTrigger(HideTrigger);
			else gameObject.SetActive(false);
		}

		public virtual void Show() {
			if (Animator != null) Animator.SetTrigger(ShowTrigger);
			else gameObject.SetActive(true);
		}
	}
}
