/*
 * Bridges the game to a Java class on Android through static AndroidJavaClass calls for the
 * advertising ID, the referrer, exit waiting and a native on-screen keyboard. Native events arrive
 * as string messages at ReceiveMessage through a DeviceUtilitiesEvent on a GameObject built by
 * InitializeGameObject. The keyboard state those messages refresh is cached in static fields,
 * which the public keyboard properties return without calling Java. The Java calls are wrapped so
 * that an exception is logged with its stack trace and a fallback value is returned.
 */
using System;
using UnityEngine;
using JalvoNor;

public class DeviceUtilities
{
	/// <summary>
	/// Invoked from ReceiveMessage with the ad-tracking flag and the advertising ID.
	/// </summary>
	private static readonly OneListener<bool, string> _receiveGAID = new OneListener<bool, string>();
	private static readonly OneListener<string> _referrerListener = new OneListener<string>();

    private static readonly string AndroidPacketName = "com.jalvonor.deviceutilities.DeviceUtilities";

    /// <summary>
    /// True while the message-receiving GameObject exists; reset by its DESTROY event so the object
    /// can be built again.
    /// </summary>
    private static bool _initializedGameObject;

    private static bool _isShowingKeyboard;

    private static bool _wasCanceledKeyboard;

    private static string _keyboardCurrentText;

    /// <summary>
    /// Time.unscaledTime at which the keyboard was last seen closing, so a timeScale of 0 does not
    /// affect it.
    /// </summary>
    private static float _timeCloseKeyboard;

    public static event Action<bool, string> RECEIVE_GAID
    {
        add
        {
            _receiveGAID.Add(value);
        }
        remove
        {
            _receiveGAID.Remove(value);
        }
    }

    public static event Action<string> REFERRER
    {
        add
        {
            _referrerListener.Add(value);
        }
        remove
        {
            _referrerListener.Remove(value);
        }
    }

    public static bool IsEnabledIDFA()
    {
        try
        {
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            // The Java side reports whether ad tracking is limited, so the result is its negation;
            // a failed call counts as disabled.
            return !deviceUtilities.CallStatic<bool>(DeviceUtilitiesMethodNames.isLimitAdTracking);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][IsEnabledIDFA] Error = " + e.StackTrace);
            return false;
        }
    }

    //googleAdvertiseId
    public static string GetIDFA()
    {
        try
        {
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            return deviceUtilities.CallStatic<string>(DeviceUtilitiesMethodNames.GetGoogleAdvertiseId);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetIDFA] Error = " + e.StackTrace);
            return null;
        }
    }

    public static string GetDeviceId()
    {
	    return SystemInfo.deviceUniqueIdentifier;
    }

    public static void OpenKeyboard(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true,
        bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "",
        int positionFromTop = 0)
    {
        try
        {
            // Builds the receiving GameObject first so the keyboard's change events have a
            // component to arrive at.
            InitializeGameObject();
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);

            if (text == null)
                text = string.Empty;
            // The cache is set before the native call, so IsShowingKeyboard is already true and
            // KeyboardCurrentText holds the starting text even if the call then throws.
            _keyboardCurrentText = text;
            _isShowingKeyboard = true;
            if (textPlaceholder == null)
                textPlaceholder = string.Empty;

            // The keyboard type is passed as its int value, and the argument order must match the
            // Java method's parameters.
            deviceUtilities.CallStatic(DeviceUtilitiesMethodNames.OpenKeyboardKey,
                text, (int)keyboardType, autocorrection, multiline, secure, alert, textPlaceholder, positionFromTop);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetDeviceID] Error = "+ e.StackTrace);
        }
    }

    /// <summary>
    /// Cached value; it changes only through OpenKeyboard and ReceiveMessage, not by polling.
    /// </summary>
    public static string KeyboardCurrentText {
        get { return _keyboardCurrentText; }
    }

    /// <summary>
    /// Queries Java directly; ReceiveMessage uses it to refresh the cache, and it gives null on
    /// failure.
    /// </summary>
    private static string KeyboardCurrentTextNative {
        get { 
            try
            {
                AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
                return deviceUtilities.CallStatic<string>(DeviceUtilitiesMethodNames.KeyboardTextKey);
            }
            catch (Exception e)
            {
                Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
            }
            return null;
        }
    }

    public static bool IsShowingKeyboard
    {
        get { return _isShowingKeyboard; }
    }

    private static bool IsShowingKeyboardNative {
        get { 
            try
            {
                AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
                return deviceUtilities.CallStatic<bool>(DeviceUtilitiesMethodNames.IsShowingKeyboardKey);
            }
            catch (Exception e)
            {
                Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
            }
            return false;
        }
    }

    public static bool WasCanceledKeyboard
    {
        get { return _wasCanceledKeyboard; }
    }

    private static bool WasCanceledKeyboardNative {
        get { 
            try
            {
                AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
                return deviceUtilities.CallStatic<bool>(DeviceUtilitiesMethodNames.WasCanceledKeyboardKey);
            }
            catch (Exception e)
            {
                Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
            }
            return false;
        }
    }

    /// <summary>
    /// Unlike the other keyboard properties, this calls Java on every read and returns 0 on
    /// failure.
    /// </summary>
    public static int KeyboardHeightAndroid
    {
        get { 
            try
            {
                AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
                return deviceUtilities.CallStatic<int>(DeviceUtilitiesMethodNames.KeyboardHeight);
            }
            catch (Exception e)
            {
                Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
            }
            return 0;
        }
    }

    //error
    public static string GetError()
    {
        try
        {
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            return deviceUtilities.CallStatic<string>(DeviceUtilitiesMethodNames.GetErrorName);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetError] Error = " + e.StackTrace);
        }
        return null;
    }

    //granted
    public static bool RequestGoogleAdvertiseId()
    {
        try
        {
            InitializeGameObject();
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            return deviceUtilities.CallStatic<bool>(DeviceUtilitiesMethodNames.RequestAdvertiseId);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
        }
        return true;
    }

    public static void StartWaitingForExit()
    {
        try
        {
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            // The bool returned by Java is discarded.
            deviceUtilities.CallStatic<bool>(DeviceUtilitiesMethodNames.StartWaitingForExit);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
        }
    }

    public static void CancelWaitingForExit()
    {
        try
        {
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            deviceUtilities.CallStatic<bool>(DeviceUtilitiesMethodNames.CancelWaitingForExit);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
        }
    }
	
	public static string GetBundleVersion()
	{
		return Application.version;
	}

    public static float TimeCloseKeyboard
    {
        get { return _timeCloseKeyboard; }
    }

    //HideKeyboard
    public static void HideKeyboard(bool wasCanceled)
    {
        try
        {
            // The cache is updated before the native call, so callers see the keyboard as closed
            // even if the call fails.
            _isShowingKeyboard = false;
            _wasCanceledKeyboard = wasCanceled;
            _timeCloseKeyboard = Time.unscaledTime;
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            deviceUtilities.CallStatic(DeviceUtilitiesMethodNames.HideKeyboardKey, wasCanceled);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetDeviceID] Error = " + e.StackTrace);
        }
    }

	/// <summary>
	/// Each recognised message runs its own branch and an unknown message does nothing; the strings
	/// must match exactly, case included.
	/// </summary>
	public static void ReceiveMessage(string message)
    {
        if (message == "event_advertise_id")
        {
            // Both values are read from Java when the event arrives, so subscribers get current
            // values.
            _receiveGAID.Invoke(IsEnabledIDFA(), GetIDFA());
        }
        if (message == "event_change_show_keyboard")
        {
            var showKeyboard = IsShowingKeyboardNative;
            // The close time is recorded only on a change from shown to hidden, not when a hidden
            // keyboard is reported hidden again.
            if (_isShowingKeyboard == true && showKeyboard == false)
            {
                _timeCloseKeyboard = Time.unscaledTime;
            }
            _isShowingKeyboard = showKeyboard;
            _wasCanceledKeyboard = WasCanceledKeyboardNative;
        }
        if (message == "event_change_text")
        {
            _keyboardCurrentText = KeyboardCurrentTextNative;
        }
		if (message == "referrer")
		{
			_referrerListener.Invoke(GetReferrer());
		}
	}

	public static void ClearIOSNotificationBageCount()
    {
    }
    
    public static string GetReferrer()
    {
        // Off mobile platforms the Java class is not queried at all.
        if(!Application.isMobilePlatform)
            return null;
        
        try
        {
            AndroidJavaClass deviceUtilities = new AndroidJavaClass(AndroidPacketName);
            return deviceUtilities.CallStatic<string>(DeviceUtilitiesMethodNames.Referrer);
        }
        catch (Exception e)
        {
            Debug.LogError("[DeviceUtilities][GetReferrer] Error = " + e.StackTrace);
        }

        return null;
    }

    public static void InitializeGameObject()
    {
        if (_initializedGameObject)
        {
            return;
        }

        _initializedGameObject = true;
        // The added component's ReceiveMessage forwards to DeviceUtilities.ReceiveMessage, which
        // is how native events reach the static handlers.
        GameObject gameObject = new GameObject("DeviceUtilities");
        var deviceUtilitiesEvent = gameObject.AddComponent<DeviceUtilitiesEvent>();
        // When the GameObject is destroyed the flag drops, so the next call builds a new one.
        deviceUtilitiesEvent.DESTROY += () => _initializedGameObject = false;
    }
}

/// <summary>
/// Names of the static Java methods that DeviceUtilities calls; each must match the Java method's
/// name exactly.
/// </summary>
public class DeviceUtilitiesMethodNames {
    public static readonly string DeviceId = "DeviceId";
    public static readonly string RequestAdvertiseId = "RequestAdvertiseId";
	public static readonly string isLimitAdTracking = "isLimitAdTracking";
	public static readonly string GetGoogleAdvertiseId = "getGoggleAdvertiseId";
	public static readonly string GetErrorName = "getError";
	public static readonly string OpenKeyboardKey = "OpenKeyboard";
    public static readonly string KeyboardTextKey = "KeyboardCurrentText";
    public static readonly string IsShowingKeyboardKey = "IsShowingKeyboard";
    public static readonly string WasCanceledKeyboardKey = "WasCanceled";
    public static readonly string HideKeyboardKey = "HideKeyboard";
    public static readonly string KeyboardHeight = "GetHeightKeyboard";
    public static readonly string Referrer = "getReferrer";
    public static readonly string StartWaitingForExit = "StartWaitingForExit";
    public static readonly string CancelWaitingForExit = "CancelWaitingForExit";
}
