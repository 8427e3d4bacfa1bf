/*
 * Changes one level point's progress state at the end of a timer. On start it only resolves the
 * point node and its model. On finish it plays the reveal sound, writes the new state into the
 * point's progress, re-renders the node and reports the progress to the map progress manager. The
 * duration therefore works as a wait before the change, not as an animation.
 */
using MVC.Managers;
using Traveling.Enumerators;
using Traveling.Actions.Map;
using Injection;
using Traveling.Managers.Map;
using DorbeRo;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace Traveling.Tasks
{
    public class MapAnimatePointStateChangeTask : TimerAsyncTaskBase
    {
        private MapNode _pointNode;
        private MapPoint _pointModel;

        private readonly IMapProgressManager _progressManager;
        private readonly ISoundManager _soundManager;

        private readonly IMapNodeManager _mapNodeManager;
        private readonly IMapNodeRenderManager _mapNodeRenderManager;

        private readonly int _levelIndex;
        private readonly MapPointStates _newState;

        public MapAnimatePointStateChangeTask(IInjector injector, int levelIndex, MapPointStates newState, float duration) : base(duration)
        {
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _mapNodeRenderManager = injector.Get<IMapNodeRenderManager>();

            _progressManager = injector.Get<IMapProgressManager>();
            _soundManager = injector.Get<ISoundManager>();

            _levelIndex = levelIndex;
            _newState = newState;
        }

        protected override void OnTimerStartedCallback()
        {
            _pointNode = _mapNodeManager.FindPoint(_levelIndex);
            // The cast expects the node for this level to hold a MapPoint model.
            _pointModel = (MapPoint) _pointNode.Model;
        }

        protected override void OnTimerFinishedCallback()
        {
            // The reveal sound plays for any target state, including Passed.
            _soundManager.Play(AudioNames.PointRevealSound, 1f, false);

            // The state is written on the model's Progress object, and that same object is then
            // passed to ReportPoint.
            _pointModel.Progress.State = _newState;

            _mapNodeRenderManager.UpdateNode(_pointNode);
            _progressManager.ReportPoint(_pointModel.Progress);
        }
    }
}
