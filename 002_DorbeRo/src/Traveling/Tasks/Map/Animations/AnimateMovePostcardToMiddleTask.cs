/*
 * First leg of the postcard reward: moves the postcard sprite from its info point on the map to
 * the screen middle, growing from a fraction of the node's size to the middle scale. It completes
 * when that nested animation does. The node is looked up by the meta's id and its center is
 * converted from map to UI space. The end pose matches the start pose of
 * AnimateMovePostcardToIconTask.
 */
using Injection;
using DorbeRo.Managers;
using Traveling.Actions.Map;
using Traveling.Common;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using UnityEngine;
using DorbeRo.UI.HUD;

namespace Traveling.Tasks.Map.Animations
{
    public class AnimateMovePostcardToMiddleTask : AsyncTaskBase
    {
        private readonly SpriteView _postcardSpriteView;
        private readonly MapInfoPointMeta _infoPointMeta;
        private readonly IInjector _injector;
        private readonly PostcardMeta _postcardMeta;

        // Services.
        private readonly ICamerasManager _camerasManager;
        private readonly PostcardAchievePreferences _preferences;
        private readonly IMapNodeManager _mapNodeManager;
        private readonly global::Managers.ITimer _timer;

        public AnimateMovePostcardToMiddleTask(IInjector injector, SpriteView postcardSpriteView, MapInfoPointMeta infoPointMeta)
        {
            _postcardSpriteView = postcardSpriteView;
            _infoPointMeta = infoPointMeta;
            _camerasManager = injector.Get<ICamerasManager>();
            _preferences = injector.Get<IAnimationSettingsManager>().GetSettings<PostcardAchievePreferences>();
            _mapNodeManager = injector.Get<IMapNodeManager>();
            _timer = injector.Get<global::Managers.ITimer>();
        }

        protected override void Execute()
        {
            base.Execute();
            // A node for this id must exist, since its bounds are read at once.
            var node = _mapNodeManager.FindInfoPoint(_infoPointMeta.Id);
            var nodeBounds = node.Bounds;
            var middleScreenPosition = _camerasManager.UICamera.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height / 2f)) + (Vector3)_preferences.MiddleScreenPositionOffset;
            var initState = new AnimatedObjectState
            {
                Position = _camerasManager.MapToUIPoint(new Vector3(nodeBounds.center.x, nodeBounds.center.y)),
                Scale = new Vector3(nodeBounds.size.x, nodeBounds.size.y, nodeBounds.size.z) * _preferences.InitialScreenScaleFactor
            };
            var finishState = new AnimatedObjectState
            {
                Position = middleScreenPosition,
                Scale = _preferences.MiddleScreenScale,
            };
            var animationTask = new AnimateObjectTask(_timer,_postcardSpriteView.gameObject, initState, finishState, _preferences.MoveToMiddleDiration, _preferences.MoveToMiddleEase, _preferences.MoveToMiddleEase);
            animationTask.Complete += OnTaskCompleteCallback;
            _scheduler.RunTask(animationTask);
        }

        private void OnTaskCompleteCallback(global::Tasks.ITask task)
        {
            // Unhooks from the finished task before completing this one.
            task.Complete -= OnTaskCompleteCallback;
            IsCompleted = true;
        }
    }
}
