/*
 * Handles push-notification callbacks. Both push handlers take the first key of the push's
 * additional data as a name, falling back to EMPTY_NAME. Both token callbacks pass their text to
 * DebugLogger.W.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomDebugLogger;
using BaseProject.Assets.Scripts.Base.Managers;
using DevToDev;
using System.Linq;

namespace BaseProject.Assets.Scripts.Base.UI.Components
{
	public class D2DServerNotifications : MonoBehaviour
	{
        private const string EMPTY_NAME = "empty_name";

        public void PushReceived(IDictionary<string, string> pushAdditionalData)
        {
            string name = EMPTY_NAME;

            // A null or empty dictionary leaves the name at EMPTY_NAME. Otherwise First() takes
            // whichever key the dictionary enumerates first, and a Dictionary does not guarantee
            // that order.
            if (pushAdditionalData != null && pushAdditionalData.Count > 0)
            {
                name = pushAdditionalData.First().Key;
            }
        }
                
        public void PushOpened(PushMessage pushMessage, ActionButton actionButton)
		{
            string name = EMPTY_NAME;

            // pushMessage itself is read without a check, so it must not be null; only its
            // AdditionalData may be null.
            if (pushMessage.AdditionalData != null && pushMessage.AdditionalData.Count > 0)
            {
                name = pushMessage.AdditionalData.First().Key;
            }
		}

        public void PushTokenFailed(string error)
		{
            DebugLogger.W("D2D PushTokenFailed / error " + error, LogColor.emerald);
		}

		public void PushTokenReceived(string pushToken)
		{
            DebugLogger.W("D2D PushTokenReceived / token " + pushToken, LogColor.emerald);
		}

	}
}
