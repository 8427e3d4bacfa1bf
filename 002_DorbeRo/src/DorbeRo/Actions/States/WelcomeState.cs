/*
 * Action for the Welcome state that only listens for state changes, dropping its listener on the
 * first change whose previous state is Welcome.
 */
using Base.Managers;
using MVC.Managers;
using Injection;
using DorbeRo.Managers;

namespace DorbeRo.Actions.States
{
  public class WelcomeState : ActionBase
  {
    [Inject]
    private IGameStateManager _gameStateManager;
        [Inject]
        private IWindowsManager _windowsManager;

        public override bool Do()
        {
            _gameStateManager.CHANGE_STATE += OnStateChanged;
            return true;
        }

        /// <summary>
        /// The state argument is unused; the manager's previous state alone decides when to
        /// unsubscribe.
        /// </summary>
        private void OnStateChanged(Base.Managers.GameState state)
        {
            if (_gameStateManager.IsPreviousState(DorbeRo.Managers.GameState.Welcome))
            {
                _gameStateManager.CHANGE_STATE -= OnStateChanged;
            }
        }
    }
}
