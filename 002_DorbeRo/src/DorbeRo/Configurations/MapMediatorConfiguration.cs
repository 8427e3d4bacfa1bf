/*
 * Registers the map mediator and view with the "MAP" prefab, shown in the Main state. Unlike the
 * HUD mappings, only Game is listed as an unload state.
 */
using Injection;
using MVC;
using MVC.Configurations;
using MVC.Unity;
using Traveling.UI.Map;
using DorbeRo.Managers;

namespace DorbeRo.Configurations
{
    public class MapMediatorConfiguration : IConfigurable
    {
        [Inject]
        private MapMediatorManager _mediatorManager;

        public void Config(Context.IContext context)
        {

            _mediatorManager.Map<MapMediator, MapView>("MAP", 
                    StateAction.DeactiveInAnotherState, 
                    new[] { GameState.Main }, 
                    new[] { GameState.Game });
        }
    }
}
