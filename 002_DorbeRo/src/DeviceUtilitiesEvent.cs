/*
 * Forwards native messages to DeviceUtilities, hides the keyboard as cancelled when the app pauses
 * on Android, and raises DESTROY when destroyed.
 */
using JalvoNor;
using System;
using UnityEngine;

public class DeviceUtilitiesEvent : MonoBehaviour
{
	public event Action DESTROY;

    public void ReceiveMessage(string message)
    {
		DeviceUtilities.ReceiveMessage(message);
	}
	
	private void OnApplicationPause(bool pause)
	{
		if(pause && Application.platform == RuntimePlatform.Android)
		{
			DeviceUtilities.HideKeyboard(true);
		}
	}

	private void OnDestroy()
    {
		ActionExtentions.SafeInvoke(DESTROY);
	}
}
