/*
 * Fallback for any value type: stores it as JsonUtility JSON and reads it back for the member's
 * declared type. It comes last among ValueProvider's fallback parsers.
 */
namespace MVC.Unity
{
	using System;
	using UnityEngine;

	public class StructParser : ValueParser
	{
		public override StateValue Parse(object value, Type type, StateMachine provider)
		{
			if (type.IsValueType)
			{
				return new StateValue
				{
					SerializedValue = JsonUtility.ToJson(value)
				};
			}

			return null;
		}

		public override bool TryGetValue(StateMember value, out object result)
		{
			if (value.Type.IsValueType)
			{
				result = JsonUtility.FromJson(value.Value.SerializedValue, value.Type);
				return true;
			}

			result = null;
			return false;
		}
	}
}
