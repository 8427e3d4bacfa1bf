using System;

namespace MVC
{
	/// <summary>
	/// Tells of state changes: CHANGE gets the previous and the current state.
	/// </summary>
	public interface IStateListener
	{
		event Action<State, State> CHANGE;
	}

	public interface IStateDispatcher
	{
		State Current { get; }
		void ChangeState(State state);
	}

	public class StateDispatcher : IStateDispatcher, IStateListener
	{
		private readonly OneListener<State, State> _changeListener = new OneListener<State, State>();

		public event Action<State, State> CHANGE
		{
			add { _changeListener.Add(value); }
			remove { _changeListener.Remove(value); }
		}

		public State Current { get; private set; }

		public void ChangeState(State state)
		{
			// Read before it is overwritten, so listeners get the old and the new state. The same
			// state set again still notifies.
			var previous = Current;
			Current = state;
			_changeListener.Invoke(previous, state);
		}
	}
}
