/*
 * Converts Quaternion values to JsonUtility JSON and back, and matches only the exact Quaternion
 * type. The static Type field holds that type for both comparisons.
 */
namespace MVC.Unity
{
	using System;
	using UnityEngine;

	public class QuaternionParser : ValueParser
	{
		readonly static Type Type = typeof(Quaternion);

		public override StateValue Parse(object value, Type type, StateMachine provider)
		{
			if (Type == type)
			{
				var parsedValue = new StateValue
				{
					SerializedValue = JsonUtility.ToJson(value)
				};

				return parsedValue;
			}
			return null;
		}

		public override bool TryGetValue(StateMember value, out object result)
		{
			if (Type == value.Type)
			{
				result = JsonUtility.FromJson(value.Value.SerializedValue, value.Type);
				return true;
			}

			result = null;
			return false;
		}
	}
}
