/*
 * Offers the TouchScreenKeyboard API but on Android routes each member to the native keyboard in
 * DeviceUtilities instead of Unity's. On other platforms every instance wraps its own
 * TouchScreenKeyboard. On Android, visible, active, done, text and wasCanceled read the single
 * static cache in DeviceUtilities, so all instances report the same keyboard. The opening settings
 * are kept in fields so that setting active to true on Android can reopen the keyboard with them.
 */
using UnityEngine;

namespace JalvoNor
{
	public class JalvonorTouchScreenKeyboard
	{
		/// <summary>
		/// Null on Android, where the native keyboard is used instead.
		/// </summary>
		private TouchScreenKeyboard _touchScreenKeyboard;

        private string _text;

        private TouchScreenKeyboardType _keyboardType;

        private bool _autocorrection = true;

        private bool _multiline = false;

        private bool _secure = false;

        private bool _alert = false;

        private string _textPlaceholder = string.Empty;

        private int _positionFromTop = 0;

        public static Rect area
        {
            get
            {
                return TouchScreenKeyboard.area;
            }
        }
        
        

        /// <summary>
        /// On Android, reads always give false and writes are ignored.
        /// </summary>
        public static bool hideInput
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return false;
                }
                else 
                {
                    return TouchScreenKeyboard.hideInput;
                }
            }
            set 
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                
                }
                else 
                {
                    TouchScreenKeyboard.hideInput = value;
                }
            }
        }

        public static bool isSupported
        {
            get { return TouchScreenKeyboard.isSupported; }
        }

        public static bool visible
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return  DeviceUtilities.IsShowingKeyboard;
                }
                else 
                {
                    return TouchScreenKeyboard.visible;
                }
            }
        }
        
        public static JalvonorTouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "", int positionFromTop = 0)
        {
            return new JalvonorTouchScreenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder, positionFromTop);
        }

        public JalvonorTouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "", int positionFromTop = 0)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _text = text;
                _keyboardType = keyboardType;
                _autocorrection = autocorrection;
                _multiline = multiline;
                _secure = secure;
                _alert = alert;
                _textPlaceholder = textPlaceholder;
                // Negative offsets are clamped, so -5 becomes 0, and the clamped value is both
                // stored and sent.
                _positionFromTop = positionFromTop > 0 ? positionFromTop : 0;
                DeviceUtilities.OpenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder, _positionFromTop);
            }
            else 
            {
                // Unity's constructor has no position parameter, so positionFromTop takes effect
                // only on Android.
                _touchScreenKeyboard = new TouchScreenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);
            }
        }

        public bool active
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return  DeviceUtilities.IsShowingKeyboard;
                }
                else 
                {
                    return _touchScreenKeyboard.active;
                }
            }
            set
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // True reopens the keyboard with the stored settings; false closes it without
                    // marking it cancelled.
                    if (value)
                    DeviceUtilities.OpenKeyboard(_text, _keyboardType, _autocorrection, _multiline, _secure, _alert, _textPlaceholder, _positionFromTop);
                    else
                    DeviceUtilities.HideKeyboard(false);
                }
                else 
                {
                    _touchScreenKeyboard.active = value;
                }
            }
        }

        public bool done
        {
            get 
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android, done is the inverse of the shown flag. OpenKeyboard sets that
                    // flag before returning, so a freshly opened keyboard is not done. A cancelled
                    // keyboard also counts as done, so check wasCanceled too.
                    return  DeviceUtilities.IsShowingKeyboard == false;
                }
                else 
                {
                    return _touchScreenKeyboard.done;
                }
            }
        }

        public int targetDisplay
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // The Android keyboard has no display choice: reads give 0 and writes are
                    // ignored.
                    return 0;
                }
                else 
                {
                    return _touchScreenKeyboard.targetDisplay;
                }
            }
            set
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return;
                }
                else 
                {
                    _touchScreenKeyboard.targetDisplay = value;
                }
            }
        }

        public string text
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return  DeviceUtilities.KeyboardCurrentText;
                }
                else 
                {
                    return _touchScreenKeyboard.text;
                }
            }
            set
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android only the stored text changes, and it is used the next time active
                    // is set to true; the open keyboard and the text getter are unaffected.
                    _text = value;
                }
                else 
                {
                    _touchScreenKeyboard.text = value;
                }
            }
        }

        public bool wasCanceled
        {
            get 
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // Reflects the cancel flag set by HideKeyboard or by the latest native
                    // keyboard event.
                    return DeviceUtilities.WasCanceledKeyboard;
                }
                else 
                {
                    return _touchScreenKeyboard.wasCanceled;
                }
            }
        }
	}
}
