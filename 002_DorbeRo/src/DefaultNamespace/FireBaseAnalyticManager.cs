/*
 * Subscribes to Firebase Dynamic Links once the asynchronous dependency check in Init reports them
 * available. From each received link it copies the utm_campaign query value into UtmCampaign and
 * notifies compaignNameRecieved subscribers. Until that check succeeds, no link is handled and
 * firebaseInitialized stays false.
 */
using System;
using Firebase;
using UnityEngine;
using Firebase.DynamicLinks;
using Traveling.Managers.Analytics.FireBase;
using DorbeRo.Managers;

namespace DefaultNamespace
{
	public class FireBaseAnalyticManager : IFireBaseAnalyticManager
	{
		private readonly OneListener _compaignNameRecieved = new OneListener();

		public event System.Action compaignNameRecieved
		{
			add { _compaignNameRecieved.Add(value); }
			remove { _compaignNameRecieved.Remove(value); }
		}

		public string UtmCampaign { get; private set; }

		public bool firebaseInitialized = false;
        
		private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

		public void Init()
		{
			Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
			{
				dependencyStatus = task.Result;
				// Any status other than Available leaves the link handler unsubscribed.
				if (dependencyStatus == Firebase.DependencyStatus.Available)
				{
					InitializeFirebase();
				}
			});
		}

		void InitializeFirebase()
		{
			DynamicLinks.DynamicLinkReceived += OnDynamicLink;
			firebaseInitialized = true;
		}

		private void OnDestroy()
		{
			DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
		}

		private void OnDynamicLink(object sender, EventArgs args)
		{
			ReceivedDynamicLinkEventArgs eventArgs = args as ReceivedDynamicLinkEventArgs;

			string loadedLink = eventArgs.ReceivedDynamicLink.Url.OriginalString;
			// Only the text between the first '?' and any next one is parsed: for
			// "a=1&utm_campaign=spring" UtmCampaign becomes "spring". Values are not URL-decoded,
			// and a repeated key fires the event again, keeping the last value.
			string[] strTmp = loadedLink.Split('?');
			if (strTmp.Length >= 2)
			{
				string[] argsTmp = strTmp[1].Split('&');

				for (int i = 0; i < argsTmp.Length; i++)
				{
					string[] pair = argsTmp[i].Split('=');
					if (pair.Length < 2)
						continue;
					string key = pair[0];
					string val = pair[1];

					if (key == "utm_campaign")
					{
						UtmCampaign = val;

						_compaignNameRecieved.Invoke();
					}
				}
			}
		}
	}
}
