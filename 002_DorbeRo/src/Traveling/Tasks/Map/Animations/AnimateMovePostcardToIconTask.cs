/*
 * Second leg of the postcard reward: moves the postcard sprite from the screen-middle pose to the
 * HUD postcard button and completes only when that nested animation does. Execute derives the
 * middle point from the screen center through the UI camera plus the configured offset. It reads
 * the button's world position and runs an AnimateObjectTask on the scheduler, using one ease curve
 * for both position and scale.
 */
using Injection;
using Traveling.Common;
using Traveling.Enumerators;
using Base.Managers;
using DorbeRo.Managers;
using UnityEngine;
using DorbeRo.UI.HUD;

namespace Traveling.Tasks.Map.Animations
{
    public class AnimateMovePostcardToIconTask : AsyncTaskBase
    {
        private readonly SpriteView _postcardSpriteView;
        
        // Services.
        private readonly ICamerasManager _camerasManager;
        private readonly PostcardAchievePreferences _preferences;
        private readonly UILinkStorageManager _uiLinkStorageManager;
        private readonly global::Managers.ITimer _timer;

        public AnimateMovePostcardToIconTask(IInjector injector, SpriteView postcardSpriteView)
        {
            _postcardSpriteView = postcardSpriteView;
            _camerasManager = injector.Get<ICamerasManager>();
            _preferences = injector.Get<IAnimationSettingsManager>().GetSettings<PostcardAchievePreferences>();
            _uiLinkStorageManager = injector.Get<UILinkStorageManager>();
            _timer = injector.Get<global::Managers.ITimer>();
        }

        protected override void Execute()
        {
	        base.Execute();
	        // Same formula as the end pose of AnimateMovePostcardToMiddleTask, so the legs join;
	        // change both together.
	        var middleScreenPosition = _camerasManager.UICamera.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height / 2f)) + (Vector3)_preferences.MiddleScreenPositionOffset;
	        // The postcard panel must already be registered under this key, as its transform is
	        // read at once.
	        var postCardButtonPosition = _uiLinkStorageManager.GetComponent<PostcardPanelView>(UILinkKey.BaseHudLeftPanel_PostCards).transform.position;
	        var initState = new AnimatedObjectState
	        {
		        Position = middleScreenPosition,
		        Scale = _preferences.MiddleScreenScale,
	        };
            var finishState = new AnimatedObjectState
            {
				Position = postCardButtonPosition,
                Scale = _preferences.TargetScreenScale,
            };
	        var animationTask = new AnimateObjectTask(_timer, _postcardSpriteView.gameObject,initState, finishState, _preferences.MoveToTargetDiration, _preferences.MoveToTargetEase, _preferences.MoveToTargetEase);
	        // Subscribed before the scheduler gets the task so its Complete event is observed.
	        animationTask.Complete += OnTaskCompletedCallback;
	        _scheduler.RunTask(animationTask);
        }

        private void OnTaskCompletedCallback(global::Tasks.ITask task)
        {
            task.Complete -= OnTaskCompletedCallback;
            IsCompleted = true;
        }
    }
}
