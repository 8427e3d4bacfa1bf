using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Base.UI {
	/// <summary>
	/// Every method is a no-op when the control is missing, so callers can pass optional controls.
	/// </summary>
	public static class UIUtils {

		/// <summary>
		/// A new delegate is made on each call. Removal still finds it because UnityEvent matches
		/// listeners by target and method, so pass the same OneListener instance.
		/// </summary>
		public static void AddClickListener(Button button, OneListener listener) {
			if(button != null) button.onClick.AddListener(listener.Invoke);
		}

		public static void RemoveClickListener(Button button, OneListener listener) {
			if(button != null) button.onClick.RemoveListener(listener.Invoke);
		}

		public static void AddClickListener(Button button, UnityAction listener) {
			if(button != null) button.onClick.AddListener(listener);
		}

		public static void RemoveClickListener(Button button, UnityAction listener) {
			if(button != null) button.onClick.RemoveListener(listener);
		}

		public static void RemoveAllClickListeners(Button button) {
			if (button != null) button.onClick.RemoveAllListeners();
		}

		public static void AddToggleListener(Toggle toggle, UnityAction<bool> listener) {
			// The bool test here and the null test elsewhere are equivalent for Unity objects:
			// both treat a destroyed control as missing.
			if(toggle) toggle.onValueChanged.AddListener(listener);
		}

		public static void AddToggleListener(Toggle toggle, OneListener<bool> listener) {
			if(toggle) toggle.onValueChanged.AddListener(listener.Invoke);
		}

		public static void RemoveToggleListener(Toggle toggle, UnityAction<bool> listener) {
			if(toggle) toggle.onValueChanged.RemoveListener(listener);
		}

		public static void RemoveToggleListener(Toggle toggle, OneListener<bool> listener) {
			if(toggle) toggle.onValueChanged.RemoveListener(listener.Invoke);
		}

		public static void RemoveAllToggleListeners(Toggle toggle) {
			if (toggle != null) toggle.onValueChanged.RemoveAllListeners();
		}
		
		public static void AddValueChangeListener(InputField input, UnityAction<string> listener) {
			if(input) input.onValueChanged.AddListener(listener);
		}

		public static void RemoveValueChangeListener(InputField input, UnityAction<string> listener) {
			if(input) input.onValueChanged.RemoveListener(listener);
		}

		public static void RemoveAllValueChangeListeners(InputField input) {
			if(input) input.onValueChanged.RemoveAllListeners();
		}
		
		public static void AddEndEditListener(InputField input, UnityAction<string> listener) {
			if(input) input.onEndEdit.AddListener(listener);
		}

		public static void RemoveEndEditListener(InputField input, UnityAction<string> listener) {
			if(input) input.onEndEdit.RemoveListener(listener);
		}

		public static void RemoveAllEndEditListeners(InputField input) {
			if(input) input.onEndEdit.RemoveAllListeners();
		}
	}
}
