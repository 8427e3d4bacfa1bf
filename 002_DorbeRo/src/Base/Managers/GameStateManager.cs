/*
 * Tracks the current game state. On each change it completes the previous state's action, notifies
 * CHANGE_STATE listeners, and starts a new instance of the action type registered with Map<T>
 * through the injected ActionManager. A state must be mapped before it is assigned to Current. Map
 * replaces any earlier mapping for the same state.
 */
using System;
using System.Collections.Generic;
using Base.Constants;
using Base.Managers.States;
using Managers;
using Injection;
using MVC;
using MVC.Managers;

namespace Base.Managers
{
	public class GameStateManager : Manager, IGameStateManager
	{
		[Inject]
		private ActionManager _actionManager;

		private ActionBase _actionState;
		private readonly OneListener<GameState> _onChangeState = new OneListener<GameState>();

		private readonly Dictionary<GameState, Type> _statesMap;

		private GameState _prevGameState;
		private GameState _state;

		public GameStateManager()
		{
			_statesMap = new Dictionary<GameState, Type>();
		}

		public event Action<GameState> CHANGE_STATE
		{
			add { _onChangeState.Add(value); }
			remove { _onChangeState.Remove(value); }
		}

		public GameState Current
		{
			get { return _state; }
			set
			{
				// Assigning the current state again does nothing. Only a real change records the
				// previous state and runs ChangeState.
				if (_state != value)
				{
					_prevGameState = _state;
					_state = value;
					ChangeState(value);
				}
			}
		}

		public void Map<T>(GameState state)
		{
			if (_statesMap.ContainsKey(state))
			{
				_statesMap.Remove(state);
			}
			_statesMap.Add(state, typeof(T));
		}

		public bool IsExist(GameState state)
		{
			return _statesMap.ContainsKey(state);
		}

		public bool IsPreviousState(GameState state)
		{
			return _prevGameState == state;
		}

		private void ChangeState(GameState state)
		{
			if (_actionState != null)
			{
				_actionState.Complete(false);
			}
			if (Defines.SANDBOX)
			{
				Log.Info(Channel.State, "Change state " + state);
			}
			_onChangeState.Invoke(state);
			// By this point _state holds the new value and listeners have been invoked, so an
			// unmapped state throws KeyNotFoundException only after both.
			_actionState = Activator.CreateInstance(_statesMap[state]) as ActionBase;
			_actionManager.AddAction(_actionState);
		}
	}
}
