/*
 * Contract for encoding a value into a StateValue and back; a null or false result declines the
 * value.
 */
namespace MVC.Unity
{
	using System;

	public abstract class ValueParser
	{
		public abstract StateValue Parse(object value, Type type, StateMachine provider);
		public abstract bool TryGetValue(StateMember value, out object result);
	}
}
