/*
 * Registers the general HUD mediator with its view prefab path under the DeactiveInAnotherState
 * action, passing the Loading and Disposed location states as its two state lists.
 */
using Context;
using Location.Managers;
using Location.UI;
using MVC;
using MVC.Unity;
using DefaultView = Location.UI.HudGeneralMediator;
using DefaultViewResource = Location.UI.HudGeneralView;

namespace DorbeRo.Managers
{
    public sealed class HUDMediatorConfiguration : HUDLocationMediatorConfigurationBase
    {
        public override void Config(IContext context)
        {
            Map<DefaultView, DefaultViewResource>("Gui/Prefabs/BaseHud/BaseHud - General",
                StateAction.DeactiveInAnotherState, new State[] { LocationState.Loading }, new State[] { LocationState.Disposed });
        }
    }
}
