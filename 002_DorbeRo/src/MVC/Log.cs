using System;
using UnityEngine;

namespace MVC
{
	/// <summary>
	/// The framework's log: each line goes to Unity's console with its channel in front.
	/// </summary>
	public static class Log
	{
		public static void Info(object message)
		{
			Debug.Log(message);
		}

		public static void Info(Enum channel, object message)
		{
			Debug.Log("[" + channel + "] " + message);
		}

		public static void Warning(object message)
		{
			Debug.LogWarning(message);
		}

		public static void Warning(Enum channel, object message)
		{
			Debug.LogWarning("[" + channel + "] " + message);
		}

		public static void Warning(Enum channel, UnityEngine.Object context, object message)
		{
			Debug.LogWarning("[" + channel + "] " + message, context);
		}

		public static void Error(object message)
		{
			Debug.LogError(message);
		}

		public static void Error(Enum channel, object message)
		{
			Debug.LogError("[" + channel + "] " + message);
		}

		public static void Exception(Exception exception)
		{
			Debug.LogException(exception);
		}

		public static void Exception(Enum channel, Exception exception)
		{
			Debug.LogError("[" + channel + "] " + exception);
		}

		public static void NotImplementedException()
		{
			Debug.LogException(new NotImplementedException());
		}
	}
}
