/*
 * Holds the reflection-based member data a StateMachine keeps for each component, and an extension
 * that applies one state name across many machines. StateMember.GetMembersInfo scans a component's
 * instance fields and readable, writable properties. It builds a StateField or StateProperty for
 * each and keeps those that ValueProvider could turn into a StateValue. ApplyValue later writes a
 * decoded value back through the cached FieldInfo or PropertyInfo, looking the member up by Name
 * when the cache is empty. StateValue holds either serialized text or a UnityEngine.Object
 * reference.
 */
namespace MVC.Unity
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using UnityEngine;

	public static class StateMachineUtils
	{
		/// <summary>
		/// Skips a null array and null entries; a machine without a state of that name stays
		/// unchanged, because ApplyState(string) applies only on a name match.
		/// </summary>
		public static void Apply(this StateMachine[] states, string stateName)
		{
			if (states != null)
			{
				foreach (var state in states)
				{
					if (state != null)
					{
						state.ApplyState(stateName);
					}
				}
			}
		}

		public static void Apply(this IEnumerable<StateMachine> states, string stateName)
		{
			if (states != null)
			{
				foreach (var state in states)
				{
					if (state != null)
					{
						state.ApplyState(stateName);
					}
				}
			}
		}
	}

	[Serializable]
	public class StateMember
	{
		/// <summary>
		/// Reflection handles cached for ApplyValue. Copy does not carry them over, so a copy looks
		/// its member up again on first apply.
		/// </summary>
		protected FieldInfo Field;
		protected PropertyInfo Property;

		/// <summary>
		/// Declared type of the member; the Type getter fills it when null.
		/// </summary>
		public Type ValueType;
		public string Name;
		public StateValue Value;

		public Component Target;
		public MemberTypes MemberType;

		public Type Type
		{
			get
			{
				// Resolves the type by Name on Target's runtime type. A MemberType other than
				// Field or Property leaves it null.
				if (ValueType == null)
				{
					if (MemberType == MemberTypes.Field)
					{
						ValueType = Target.GetType().GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FieldType;
					}
					else if (MemberType == MemberTypes.Property)
					{
						ValueType = Target.GetType().GetProperty(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).PropertyType;
					}
				}
				return ValueType;
			}
		}

		/// <summary>
		/// Unlike Copy, this keeps the cached FieldInfo and PropertyInfo, and it clones the
		/// StateValue so the two members do not share one.
		/// </summary>
		public void CopyFrom(StateMember member)
		{
			Field = member.Field;
			Property = member.Property;

			ValueType = member.ValueType;
			Name = member.Name;
			Value = member.Value != null ? member.Value.Clone() : null;
			Target = member.Target;
			MemberType = member.MemberType;
		}

		/// <summary>
		/// Writes the value back by reflection. Public and non-public instance members are found on
		/// re-lookup.
		/// </summary>
		public void ApplyValue(object value)
		{
			switch (MemberType)
			{
				case MemberTypes.Field:
					{
						if (Field == null)
						{
							Field = Target.GetType().GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
						}

						Field.SetValue(Target, value);
					}
					break;
				case MemberTypes.Property:
					{
						if (Property == null)
						{
							Property = Target.GetType().GetProperty(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
						}

						Property.SetValue(Target, value, null);
					}
					break;
			}
		}

		/// <summary>
		/// Returns a member with a cloned value and empty reflection caches.
		/// </summary>
		public StateMember Copy()
		{
			var copy = new StateMember
			{
				ValueType = ValueType,
				Name = Name,
				Value = Value == null ? null : Value.Clone(),
				Target = Target,
				MemberType = MemberType
			};

			return copy;
		}

		/// <summary>
		/// Keeps only members whose Value is non-null, so values no parser accepts, or that threw
		/// while being read, are left out. Exceptions are swallowed per member, so one failing
		/// member does not stop the scan.
		/// </summary>
		public static List<StateMember> GetMembersInfo(Type type, Component target, StateMachine machine)
		{
			var list = new List<StateMember>();
	
			var fields = type.GetFields(BindingFlags.Public
				| BindingFlags.NonPublic
				| BindingFlags.Instance
				| BindingFlags.GetField
				| BindingFlags.SetField);

			foreach (var field in fields)
			{
				try
				{
					var m = new StateField(field, target, machine);

					if (m.Value != null)
					{
						list.Add(m);
					}
				}
				catch
				{
				}
			}

			var properties = type.GetProperties(BindingFlags.Public 
				| BindingFlags.NonPublic
				| BindingFlags.Instance
				| BindingFlags.GetProperty
				| BindingFlags.SetProperty);

			foreach (var property in properties)
			{
				try
				{
					// Read-only and write-only properties are skipped, because a member must be
					// read now and written later by ApplyValue.
					if (property.CanWrite && property.CanRead)
					{
						var m = new StateProperty(property, target, machine);

						if (m.Value != null)
						{
							list.Add(m);
						}
					}
				}
				catch
				{
				}
			}
			return list;
		}
	}

	[Serializable]
	public class StateField : StateMember
	{
		/// <summary>
		/// If reading the field or parsing its value throws, Value stays null and GetMembersInfo
		/// drops the member.
		/// </summary>
		public StateField(FieldInfo fieldInfo, Component target, StateMachine provider)
		{
			Target = target;
			Field = fieldInfo;
			Name = fieldInfo.Name;
			ValueType = fieldInfo.FieldType;
			MemberType = MemberTypes.Field;

			try
			{
				var value = fieldInfo.GetValue(target);
				Value = provider.Parse(value, ValueType);
			}
			catch
			{ }
		}
	}
	[Serializable]
	public class StateProperty : StateMember
	{
		/// <summary>
		/// If the getter or parsing throws, Value stays null and GetMembersInfo drops the member.
		/// </summary>
		public StateProperty(PropertyInfo propertyInfo, Component target, StateMachine provider)
		{
			Target = target;
			Property = propertyInfo;
			Name = propertyInfo.Name;
			ValueType = propertyInfo.PropertyType;
			MemberType = MemberTypes.Property;

			try
			{
				var value = propertyInfo.GetValue(target, null);
				Value = provider.Parse(value, ValueType);
			}
			catch
			{ }
		}
	}
	[Serializable]
	public class StateValue : IEquatable<StateValue>
	{
		public string SerializedValue;
		public UnityEngine.Object UnityValue;

		/// <summary>
		/// Two values are equal when their texts match or are both null or empty, and their
		/// UnityValue references compare equal under Unity's == operator. For example, null text
		/// and empty text with the same object reference are equal.
		/// </summary>
		public bool Equals(StateValue other)
		{
			if (other == null)
			{
				return false;
			}

			bool serializedValueEmptya = string.IsNullOrEmpty(SerializedValue);
			bool serializedValueEmptyb = string.IsNullOrEmpty(other.SerializedValue);

			return (SerializedValue == other.SerializedValue
				||
				serializedValueEmptya
				&&
				serializedValueEmptyb
				)
				&& UnityValue == other.UnityValue;
		}

		/// <summary>
		/// Copies the text and the same object reference; the Unity object it refers to is not
		/// duplicated.
		/// </summary>
		public StateValue Clone() => new StateValue
		{
			SerializedValue = SerializedValue,
			UnityValue = UnityValue
		};
	}
}
