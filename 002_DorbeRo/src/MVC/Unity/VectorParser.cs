/*
 * Converts Vector2, Vector3 and Vector4 values to JsonUtility JSON in StateValue.SerializedValue
 * and back. It matches the exact type and declines any other, so ValueProvider can try further
 * parsers.
 */
namespace MVC.Unity
{
	using System;
	using UnityEngine;

	public class VectorParser : ValueParser
	{
		readonly Type[] _types = { typeof(Vector2), typeof(Vector3), typeof(Vector4) };

		public override StateValue Parse(object value, Type type, StateMachine provider)
		{
			if (Array.IndexOf(_types, type) != -1)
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
			if (Array.IndexOf(_types, value.Type) != -1)
			{
				// The member's declared type decides which vector struct FromJson builds.
				result = JsonUtility.FromJson(value.Value.SerializedValue, value.Type);
				return true;
			}

			result = null;
			return false;
		}
	}


}
