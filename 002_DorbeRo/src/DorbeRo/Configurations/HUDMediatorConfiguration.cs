/*
 * Registers the three HUD screens through the base Map helper, each as a mediator and view pair
 * with a prefab path. Each HUD lists one GameState to show in, and the other three of Main, Game,
 * HillClimb and Temporary as its unload states.
 */
#region usings

using DorbeRo.Managers;
using MVC;
using MVC.Unity;
using DorbeRo.UI.HUD;
using Traveling.HillClimb;
using Injection;

#endregion

namespace DorbeRo.Configurations
{
    public class HUDMediatorConfiguration : HUDMediatorConfigurationBase
    {
        public HUDMediatorConfiguration()
        {
        }

        public override void Config(Context.IContext context)
        {
            // A new GameState that gets its own HUD needs adding to the other mappings' unload
            // lists to keep this pattern.
            Map<MainHUDMediator, MainHUDView>("BASEHUD - MAP", StateAction.DeactiveInAnotherState,
                                new[] { GameState.Main },
                                new[] { GameState.Game, GameState.HillClimb, GameState.Temporary });

            Map<HillClimbHUDMediator, HillClimbHUDView>("BASEHUD - HILLCLIMB", StateAction.DeactiveInAnotherState,
                                new[] { GameState.HillClimb },
                                new[] { GameState.Game, GameState.Main, GameState.Temporary });

            Map<GameHUDMediator, GameHUDView>("BASEHUD - FIELD", StateAction.DeactiveInAnotherState,
                                new[] { GameState.Game },
                                new[] { GameState.Main, GameState.HillClimb, GameState.Temporary });
        }
    }
}
