using System;
using System.Collections.Generic;
using UnityEngine;

namespace MVC
{
	/// <summary>
	/// The framework's log: each line goes to Unity's console with the header and its channel in
	/// front. Info and warnings of a channel are written only while Channels holds it; errors
	/// always are.
	/// </summary>
	public static class Log
	{
		public static string Header = "";
		public static readonly List<Enum> Channels = new List<Enum>();

		public static void Info(object message)
		{
			Debug.Log(Prefix(null) + message);
		}

		public static void Info(Enum channel, object message)
		{
			if (Channels.Contains(channel))
				Debug.Log(Prefix(channel) + message);
		}

		public static void Warning(object message)
		{
			Debug.LogWarning(Prefix(null) + message);
		}

		public static void Warning(Enum channel, object message)
		{
			if (Channels.Contains(channel))
				Debug.LogWarning(Prefix(channel) + message);
		}

		public static void Warning(Enum channel, UnityEngine.Object context, object message)
		{
			if (Channels.Contains(channel))
				Debug.LogWarning(Prefix(channel) + message, context);
		}

		private static string Prefix(Enum channel)
		{
			var prefix = string.IsNullOrEmpty(Header) ? "" : "[" + Header + "] ";
			return channel == null ? prefix : prefix + "[" + channel + "] ";
		}

		public static void Error(object message)
		{
			Debug.LogError(Prefix(null) + message);
		}

		public static void Error(Enum channel, object message)
		{
			Debug.LogError(Prefix(channel) + message);
		}

		public static void Exception(Exception exception)
		{
			Debug.LogException(exception);
		}

		public static void Exception(Enum channel, Exception exception)
		{
			Debug.LogError(Prefix(channel) + exception);
		}

		public static void NotImplementedException()
		{
			Debug.LogException(new NotImplementedException());
		}
	}
}
