/*
 * Puts the player marker on a level's point at once, without animation. It is the immediate
 * counterpart of the timed player-move task. The node managers are supplied through fields marked
 * for injection rather than through the constructor.
 */
using UnityEngine;
using Injection;
using MVC.Managers;
using Traveling.Actions.Map;
using Traveling.Managers.Map;

namespace Traveling.Tasks.Map.Animations
{
    public class MapAnimatePlayerPositionChangeAction : ActionBase
    {
        [Inject]
        private IMapNodeManager _mapNodeManager;

        [Inject]
        private IMapNodeRenderManager _mapNodeRenderManager;

        private readonly int _oldLevelIndex;
        private readonly int _newLevelIndex;

        private MapNode _playerNode;
        private MapNode _newPointNode;

        private AnimationCurve _moveCurve;

        private MapPlayer _playerModel;

        /// <summary>
        /// The old index is only used to decide whether the player passes through the Activated
        /// state.
        /// </summary>
        public MapAnimatePlayerPositionChangeAction(int oldLevelIndex, int newLevelIndex)
        {
            _oldLevelIndex = oldLevelIndex;
            _newLevelIndex = newLevelIndex;
        }

        public override bool Do()
        {
            _playerNode = _mapNodeManager.GetPlayerNode();
            _playerModel = (MapPlayer) _playerNode.Model;
            // Fly is set before the lookup, so when the target point is missing the method returns
            // with the player still in Fly.
            _playerModel.State = MapPlayer.ViewStates.Fly;

            _newPointNode = _mapNodeManager.FindPoint(_newLevelIndex);

            if (_newPointNode == null)
            {
                // Returns true on this path too, the same value as the success path.
                return true;
            }

            // The level index is stored before the position and state change, unlike the timed
            // task, which stores it only when its timer finishes.
            _playerModel.LevelIndex = _newLevelIndex;

            _playerNode.SetPosition(_newPointNode.GetPosition());

            // Same ending as the timed task: on a level change the view is rendered Activated and
            // the model is then left Idle; with the same level the view is rendered straight in
            // Idle.
            if (_oldLevelIndex != _newLevelIndex)
            {
                _playerModel.State = MapPlayer.ViewStates.Activated;
                _mapNodeRenderManager.UpdateNode(_playerNode);

                _playerModel.State = MapPlayer.ViewStates.Idle;
            }
            else
            {
                _playerModel.State = MapPlayer.ViewStates.Idle;
                _mapNodeRenderManager.UpdateNode(_playerNode);
            }

            return true;
        }
    }
}
