/*
 * Re-renders the player marker in Idle by rendering it first in None and then in Idle. This passes
 * the view through two states in a row instead of assigning Idle once. It always returns true.
 */
using Injection;
using MVC.Managers;
using Traveling.Actions;
using Traveling.Managers.Map;
using Traveling.UI.Map;

namespace Traveling.Tasks.Map.Animations
{
    public class MapUpdatePlayerAction : ActionBase
    {
        [Inject]
        private IMapNodeManager _mapNodeManager;

        [Inject]
        private IMapNodeRenderManager _mapNodeRenderManager;

        public override bool Do()
        {
            var playerNodw = _mapNodeManager.GetPlayerNode();
            var playerModel = (MapPlayer)playerNodw.Model;

            playerModel.State = MapPlayer.ViewStates.None;
            _mapNodeRenderManager.UpdateNode(playerNodw);

            playerModel.State = MapPlayer.ViewStates.Idle;
            _mapNodeRenderManager.UpdateNode(playerNodw);

            return true;
        }
    }
}
