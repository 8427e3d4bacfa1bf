/*
 * Extension methods that add and remove listeners on Unity UI Button, Toggle and InputField
 * events, skipping the call when the control is null or destroyed. Both the != null checks and the
 * bool conversions use Unity's object null test.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Base.UI {
	public static class UIUtils {

		/// <summary>
		/// Registers the listener's Invoke method, so each click calls OneListener.Invoke with no
		/// arguments.
		/// </summary>
		public static void AddClickListener(this Button button, OneListener listener) {
			if(button != null) button.onClick.AddListener(listener.Invoke);
		}

		public static void RemoveClickListener(this Button button, OneListener listener) {
			// UnityEvent matches listeners by target and method, so this fresh delegate removes
			// the one added above.
			if(button != null) button.onClick.RemoveListener(listener.Invoke);
		}

		public static void AddClickListener(this Button button, UnityAction listener) {
			if(button != null) button.onClick.AddListener(listener);
		}

		public static void RemoveClickListener(this Button button, UnityAction listener) {
			if(button != null) button.onClick.RemoveListener(listener);
		}

		public static void RemoveAllClickListeners(this Button button) {
			// Clears only listeners added from script; listeners assigned in the Inspector are
			// persistent and stay.
			if (button != null) button.onClick.RemoveAllListeners();
		}

		public static void AddToggleListener(this Toggle toggle, UnityAction<bool> listener) {
			if(toggle) toggle.onValueChanged.AddListener(listener);
		}

		public static void AddToggleListener(this Toggle toggle, OneListener<bool> listener) {
			// Each value change passes the new bool to the OneListener's Invoke.
			if(toggle) toggle.onValueChanged.AddListener(listener.Invoke);
		}

		public static void RemoveToggleListener(this Toggle toggle, UnityAction<bool> listener) {
			if(toggle) toggle.onValueChanged.RemoveListener(listener);
		}

		public static void RemoveToggleListener(this Toggle toggle, OneListener<bool> listener) {
			if(toggle) toggle.onValueChanged.RemoveListener(listener.Invoke);
		}

		public static void RemoveAllToggleListeners(this Toggle toggle) {
			if (toggle != null) toggle.onValueChanged.RemoveAllListeners();
		}
		
		public static void AddValueChangeListener(this InputField input, UnityAction<string> listener) {
			// Fires on every text change, with the current text.
			if(input) input.onValueChanged.AddListener(listener);
		}

		public static void RemoveValueChangeListener(this InputField input, UnityAction<string> listener) {
			if(input) input.onValueChanged.RemoveListener(listener);
		}

		public static void RemoveAllValueChangeListeners(this InputField input) {
			if(input) input.onValueChanged.RemoveAllListeners();
		}
		
		public static void AddEndEditListener(this InputField input, UnityAction<string> listener) {
			// onEndEdit fires when editing finishes, with the final text.
			if(input) input.onEndEdit.AddListener(listener);
		}

		public static void RemoveEndEditListener(this InputField input, UnityAction<string> listener) {
			if(input) input.onEndEdit.RemoveListener(listener);
		}

		public static void RemoveAllEndEditListeners(this InputField input) {
			if(input) input.onEndEdit.RemoveAllListeners();
		}
	}
}
