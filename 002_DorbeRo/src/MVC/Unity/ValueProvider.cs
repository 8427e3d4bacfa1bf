/*
 * Chooses a ValueParser for each value that a StateMachine saves or restores. Parse first looks up
 * the exact declared type in _parsersByType. Only when that type is absent does it try _parsers in
 * order, taking the first non-null result. GetValue does the same on the way back, but it also
 * falls back when the direct parser declines.
 */
namespace MVC.Unity
{
	using System;
	using System.Collections.Generic;

	public class ValueProvider
	{
		readonly Dictionary<Type, ValueParser> _parsersByType = new Dictionary<Type, ValueParser>()
		{
			{ typeof(float), new PrimitiveParser() },
			{ typeof(int), new PrimitiveParser() },
			{ typeof(bool), new PrimitiveParser() },
			{ typeof(string), new PrimitiveParser() },
			{ typeof(uint), new PrimitiveParser() },
			{ typeof(double), new PrimitiveParser() },
			{ typeof(char), new PrimitiveParser() },
			{ typeof(byte), new PrimitiveParser() },
			{ typeof(sbyte), new PrimitiveParser() },
			{ typeof(short), new PrimitiveParser() },
			{ typeof(ushort), new PrimitiveParser() },
			{ typeof(long), new PrimitiveParser() },
			{ typeof(ulong), new PrimitiveParser() },
			{ typeof(decimal), new PrimitiveParser() },
			{ typeof(UnityEngine.Vector2), new VectorParser() },
			{ typeof(UnityEngine.Vector3), new VectorParser() },
			{ typeof(UnityEngine.Vector4), new VectorParser() },
			{ typeof(UnityEngine.Color), new ColorParser() },
			{ typeof(UnityEngine.Color32), new ColorParser() },
			{ typeof(UnityEngine.Quaternion), new QuaternionParser() },
			{ typeof(UnityEngine.Transform), new UnityObjectParser() },
			{ typeof(UnityEngine.GameObject), new UnityObjectParser() },
			{ typeof(UnityEngine.Object), new UnityObjectParser() },
			{ typeof(UnityEngine.Texture2D), new UnityObjectParser() },
			{ typeof(UnityEngine.MonoBehaviour), new UnityObjectParser() },
			{ typeof(UnityEngine.Component), new UnityObjectParser() },
		};

		readonly List<ValueParser> _parsers = new List<ValueParser>()
		{
			new PrimitiveParser(),
			new VectorParser(),
			new UnityObjectParser(),
			new QuaternionParser(),
			new ColorParser(),
			new StructParser()
		};

		public StateValue Parse(object value, Type type, StateMachine provider)
		{
			StateValue parsedValue = null;

			// A direct hit is final even if it returns null: a Transform field holding null gets
			// no StateValue.
			if (_parsersByType.TryGetValue(type, out ValueParser parser))
			{
				parsedValue = parser.Parse(value, type, provider);
			}
			else
			{
				// Example: a Rect field is not in the table, so the Primitive, Vector,
				// UnityObject, Quaternion and Color parsers all decline, and StructParser stores
				// it as JSON. A field typed as an unlisted Component subclass is taken by
				// UnityObjectParser when its value is not null.
				foreach (var parserItem in _parsers)
				{
					parsedValue = parserItem.Parse(value, type, provider);

					if (parsedValue != null)
					{
						break;
					}
				}
			}

			return parsedValue;
		}

		public object GetValue(StateMember member)
		{
			object result = null;

			// The result stays null when every parser declines.
			if (!_parsersByType.TryGetValue(member.Type, out ValueParser parser) || !parser.TryGetValue(member, out result))
			{
				foreach (var parserItem in _parsers)
				{
					if (parserItem.TryGetValue(member, out result))
					{
						break;
					}
				}
			}
			return result;
		}
	}
}
