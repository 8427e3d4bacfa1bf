/*
 * Moves the player marker on the map from its current level point to a target level point along an
 * arc, spread over the timer's duration. On start it resolves the player node and both point nodes
 * and places the player at the start point. It also builds a height curve that rises from 0 to 1
 * at the midpoint and falls back to 0. Each timer update lerps the position and re-renders the
 * node. On finish it stores the new level index on the player model and leaves the model Idle.
 */
using Traveling.Enumerators;
using UnityEngine;
using Traveling.Actions.Map;
using Injection;
using Traveling.Managers;
using Traveling.Managers.Map;

namespace Traveling.Enumerators.Map.Animations
{
    public class MapAnimatePlayerPositionChangeTask : TimerAsyncTaskBase
    {
        /// <summary>
        /// Player node and its start and end point nodes, resolved when the timer starts so the
        /// lookups see the map as it is at that moment rather than at construction.
        /// </summary>
        private MapNode _playerNode;
        private MapNode _oldPointNode;
        private MapNode _newPointNode;

        private AnimationCurve _moveCurve;

        private readonly IMapNodeManager _mapNodeManager;
        private readonly IMapNodeRenderManager _mapNodeRenderManager;

        /// <summary>
        /// The old index is only compared with the new one on finish; the start point comes from
        /// the player model's current LevelIndex.
        /// </summary>
        private readonly int _oldLevelIndex;
        private readonly int _newLevelIndex;

        private MapPlayer _playerModel;

        public MapAnimatePlayerPositionChangeTask(IInjector injector, int oldLevelIndex, int newLevelIndex, float duration) : base(duration)
        {
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _mapNodeRenderManager = injector.Get<IMapNodeRenderManager>();

            _oldLevelIndex = oldLevelIndex;
            _newLevelIndex = newLevelIndex;
        }

        protected override void OnTimerStartedCallback()
        {
            _playerNode = _mapNodeManager.GetPlayerNode();
            _playerModel = (MapPlayer) _playerNode.Model;
            // Fly is set before the lookups, so the player is in Fly even when both points are
            // missing and the task does nothing else.
            _playerModel.State = MapPlayer.ViewStates.Fly;

            _oldPointNode = _mapNodeManager.FindPoint(_playerModel.LevelIndex);
            _newPointNode = _mapNodeManager.FindPoint(_newLevelIndex);

            // A missing point falls back to the other one, so an unknown index gives a flight in
            // place instead of a null dereference later.
            if (_oldPointNode == null)
            {
                _oldPointNode = _newPointNode;
            }

            if (_newPointNode == null)
            {
                _newPointNode = _oldPointNode;
            }

            // Only reached when neither level has a point; update and finish check the same
            // condition and do nothing.
            if (_oldPointNode == null && _newPointNode == null)
            {
                return;
            }

            _playerNode.SetPosition(_oldPointNode.GetPosition());
            _mapNodeRenderManager.UpdateNode(_playerNode);

            var peakHeight = 1f;
            // The curve starts with keys at t=0 and t=1 with value 0, and gets an extra key of 1
            // at t=0.5. Evaluating it gives, for example, about 0 at the start, 1 at the middle
            // and 0 again at the end.
            _moveCurve = AnimationCurve.EaseInOut(0, 0, 1f, 0);
            _moveCurve.AddKey(0.5f, peakHeight);
        }

        protected override void OnTimerUpdatedCallback()
        {
            if (_oldPointNode == null && _newPointNode == null)
            {
                return;
            }

            var lerpFactor = CalculateTimeLerpFactor();
            var height = _moveCurve.Evaluate(lerpFactor);

            // The arc height is added to the start point only, and LerpPosition blends from that
            // lifted start to the unlifted target by the same time factor.
            _playerNode.LerpPosition(_oldPointNode.GetPosition() + new Vector3(0f, height, 0f), _newPointNode.GetPosition(),
                lerpFactor);
            _mapNodeRenderManager.UpdateNode(_playerNode);
        }

        protected override void OnTimerFinishedCallback()
        {
            if (_oldPointNode == null && _newPointNode == null)
            {
                return;
            }

            _playerModel.LevelIndex = _newLevelIndex;

            // When the level changes, the view is rendered in the Activated state, and the model
            // is then set to Idle without another render. When the level is unchanged, the view is
            // rendered straight in Idle.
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
        }
    }
}
