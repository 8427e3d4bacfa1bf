/*
 * Stores Unity object references as they are, not as text. Parse tests the runtime value, so a
 * null reference yields no StateValue, while TryGetValue tests the member's declared type.
 */
namespace MVC.Unity
{
	using System;
	using UnityEngine;

	public class UnityObjectParser : ValueParser
	{
		public override StateValue Parse(object value, Type type, StateMachine provider)
		{
			if (value is UnityEngine.Object)
			{
				var parsedValue = new StateValue
				{
					UnityValue = (UnityEngine.Object)value
				};

				return parsedValue;
			}
			return null;
		}

		public override bool TryGetValue(StateMember value, out object result)
		{
			if (typeof(UnityEngine.Object).IsAssignableFrom(value.Type))
			{
				result = value.Value.UnityValue;
				return true;
			}

			result = null;
			return false;
		}
	}
}
