/*
 * Stores the built-in numeric types, bool, char, string and decimal as text. Parse formats the
 * value with Convert.ToString, and TryGetValue converts it back to the member's declared type with
 * Convert.ChangeType. Both calls use the current culture, so a float such as 1.5 may be written as
 * 1,5 and must be read back under the same culture.
 */
namespace MVC.Unity
{
	using System;

	public class PrimitiveParser : ValueParser
	{
		readonly Type[] _types =
		{
			typeof(float),
			typeof(int),
			typeof(bool),
			typeof(string),
			typeof(uint),
			typeof(double),
			typeof(char),
			typeof(byte),
			typeof(sbyte),
			typeof(short),
			typeof(ushort),
			typeof(long),
			typeof(ulong),
			typeof(decimal)
		};

		public override StateValue Parse(object value, Type type, StateMachine provider)
		{
			if (Array.IndexOf(_types, type) != -1)
			{
				var parsedValue = new StateValue
				{
					SerializedValue = Convert.ToString(value)
				};

				return parsedValue;
			}
			return null;
		}

		public override bool TryGetValue(StateMember value, out object result)
		{
			if (Array.IndexOf(_types, value.Type) != -1)
			{
				result = Convert.ChangeType(value.Value.SerializedValue, value.Type);
				return true;
			}

			result = null;
			return false;
		}
	}
}
