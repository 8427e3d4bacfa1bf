/*
 * Binds each game state value to the state class that handles it, then starts the game in the
 * Privacy state once base initialization has run.
 */
using Base.Managers;
using DorbeRo.Actions.States;
using DorbeRo.Actions.States.Main;
using StatePrivacy = global::Traveling.Actions.States.PrivacyPolicyState;
using StateSimpleInitialization = DorbeRo.Actions.States.SimpleGameInitializationState;
using StateWelcome = DorbeRo.Actions.States.WelcomeState;
using StateGameMain = DorbeRo.Actions.States.Main.MainState;
using StateGameMainIos = DorbeRo.Actions.States.GameMainState;
using StateHillClimb = DorbeRo.Actions.States.HillClimbState;

namespace DorbeRo.Managers
{
	public class GameStateManager : Base.Managers.GameStateManager
	{
		public GameStateManager()
		{
			Map<StatePrivacy>(GameState.Privacy);
			Map<StateSimpleInitialization>(GameState.SimpleInitialization);
			Map<StateWelcome>(GameState.Welcome);
			Map<StateGameMain>(GameState.Main);
			Map<StateGameMainIos>(GameState.Game);
			Map<StateHillClimb>(GameState.HillClimb);
			Map<global::Traveling.Actions.States.TemporaryState>(GameState.Temporary);
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Assigned after base.Initialize, so Privacy is the starting state whatever the base
			// leaves in Current.
			Current = GameState.Privacy;
		}
	}
}
