/*
 * Loads the initialization flow when the action runs, then unloads it once the game has moved on
 * from the SimpleInitialization state.
 */
using MVC.Managers;
using Injection;
using DorbeRo.Managers;
using Base.Managers;

namespace DorbeRo.Actions.States
{
  public class SimpleGameInitializationState : ActionBase
  {
    [Inject]
    private IInitializationStateFlowManager _flowManager;
        [Inject]
    	private IGameStateManager _gameStateManager;

    	public override bool Do()
    	{
            _flowManager.Load();
            _gameStateManager.CHANGE_STATE += OnStateChangedCallback;
      return true;
    }

        private void OnStateChangedCallback(Base.Managers.GameState state)
        {
            // The passed state is ignored and only the manager's previous state is checked. The
            // first change that leaves SimpleInitialization triggers the unload, and unsubscribing
            // first makes it run only once.
            if (_gameStateManager.IsPreviousState(DorbeRo.Managers.GameState.SimpleInitialization))
            {
                _gameStateManager.CHANGE_STATE -= OnStateChangedCallback;
                _flowManager.UnLoad();
            }
        }
    }
}
