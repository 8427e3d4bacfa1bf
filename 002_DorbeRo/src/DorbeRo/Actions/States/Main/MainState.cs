/*
 * Loads the main-state flow and then listens for state changes. When the previous state was Main,
 * the handler detaches itself and unloads the flow, ignoring the state it was passed.
 */
using Base.Managers;
using Injection;
using MVC.Managers;
using UnityEngine;

namespace DorbeRo.Actions.States.Main
{
	public class MainState : ActionBase
	{
		[Inject] private DorbeRo.Managers.IMainStateFlowManager _mainStateFlowManager;
		[Inject] private IGameStateManager _gameStateManager;

		public override bool Do()
		{
			_mainStateFlowManager.Load();
			_gameStateManager.CHANGE_STATE += OnStateChangedCallback;
			return true;
		}

		private void OnStateChangedCallback(GameState state)
		{
			if (_gameStateManager.IsPreviousState(Managers.GameState.Main))
			{
				_gameStateManager.CHANGE_STATE -= OnStateChangedCallback;
				_mainStateFlowManager.UnLoad();
			}
		}
	}
}
