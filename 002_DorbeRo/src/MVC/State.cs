namespace MVC
{
	/// <summary>
	/// A named state; states are told apart by Value. A child state also counts as its Parent.
	/// </summary>
	public class State
	{
		public State(string name, int value, State parent = null)
		{
			Name = name;
			Value = value;
			Parent = parent;
		}

		public string Name { get; private set; }
		public int Value { get; private set; }
		public State Parent { get; private set; }

		/// <summary>
		/// True when this state or one of its parents is among the states.
		/// </summary>
		public bool Any(State[] states)
		{
			for (var state = this; state != null; state = state.Parent)
				foreach (var other in states)
					if (other != null && other.Value == state.Value)
						return true;
			return false;
		}

		/// <summary>
		/// True when this state or one of its parents is the state.
		/// </summary>
		public bool Any(State other)
		{
			return other != null && Any(new[] {other});
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// What happens to a state's mediator when another state comes.
	/// </summary>
	public enum StateAction
	{
		None,
		DeactiveInAnotherState,
		UnMediateInAnotherState,
		UnloadInAnotherState
	}
}
