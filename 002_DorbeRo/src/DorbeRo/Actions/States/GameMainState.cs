/*
 * Loads the game-state flow when the action runs and unloads it on the first state change that
 * leaves the Game state. The handler unsubscribes itself at that point, so it unloads only once.
 */
using Injection;
using MVC.Managers;

namespace DorbeRo.Actions.States
{
	public class GameMainState : ActionBase
	{
		[Inject] private Base.Managers.IGameStateManager _gameStateManager;
		[Inject] private DorbeRo.Managers.IGameStateFlowManager _flowManager;
		
		public override bool Do()
		{
			_gameStateManager.CHANGE_STATE += OnStateChangedCallback;
			_flowManager.Load();
			return true;
		}

		private void OnStateChangedCallback(Base.Managers.GameState state)
		{
			if (_gameStateManager.IsPreviousState(Managers.GameState.Game))
			{
				_gameStateManager.CHANGE_STATE -= OnStateChangedCallback;
				_flowManager.UnLoad();
			}
		}
	}
}
