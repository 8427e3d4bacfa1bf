/*
 * Loads the hill-climb flow and then listens for state changes. The handler ignores its argument
 * and checks whether the previous state was HillClimb. If it was, the handler detaches itself and
 * unloads the flow.
 */
using Base.Managers;
using Injection;
using MVC.Managers;
using UnityEngine;

namespace DorbeRo.Actions.States
{
	public class HillClimbState : ActionBase
	{
		[Inject] private global::Traveling.HillClimb.IHillClimbStateFlowManager _hillClimbStateFlowManager;
		[Inject] private IGameStateManager _gameStateManager;

		public override bool Do()
		{
			_hillClimbStateFlowManager.Load();
			_gameStateManager.CHANGE_STATE += OnStateChangedCallback;
			return true;
		}

		private void OnStateChangedCallback(GameState state)
		{
			if (_gameStateManager.IsPreviousState(Managers.GameState.HillClimb))
			{
				_gameStateManager.CHANGE_STATE -= OnStateChangedCallback;
				_hillClimbStateFlowManager.Unload();
			}
		}
	}
}
