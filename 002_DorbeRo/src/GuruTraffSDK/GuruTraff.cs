// Stand-in for the GuruTraff SDK (rewarded video ads and purchase tracking): logs what it is given (Debug.Log) and sends nothing; no video is ever ready.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GuruTraffSDK
{
	public static class GuruTraff
	{
		public static event Action<string> VideoWindowDidDisplay;
		public static event Action<string> VideoWindowDidClose;
		public static event Action<string> VideoReceiveReward;
		public static event Action<string> VideoPostViewDidClick;
		public static event Action<string, AdError> VideoDidFailToLoad;
		public static event Action<string> VideoDidCache;

		public static string AppUserId { get; set; }

		public static void Initialize(string appId)
		{
			Debug.Log("GuruTraff.Initialize " + appId);
		}

		public static bool IsReadyVideo(string type)
		{
			return false;
		}

		public static void CacheVideo(string type)
		{
			Debug.Log("GuruTraff.CacheVideo " + type);
		}

		public static void ShowVideo(string type)
		{
			Debug.Log("GuruTraff.ShowVideo " + type);
		}

		public static void PurchaseEvent(PurchaseEventArgs eventArgs)
		{
			Debug.Log("GuruTraff.PurchaseEvent " + eventArgs?.purchasedProduct?.definition?.id);
		}
	}
}
