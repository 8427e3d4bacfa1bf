/*
 * Shows a newly earned postcard: it fades the screen, flies the card to the middle with splash and
 * highlight effects, opens the new-postcard window, then flies the card to the HUD postcard icon
 * and records progress. Execute first creates the card view, hidden and off-screen, and starts
 * loading its sprite asynchronously. It then builds one strict sequence of small tasks that all
 * work on that shared view. When the sequence completes, the view is released and the task marks
 * itself completed.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Injection;
using MVC.Unity;
using Traveling.Enumerators;
using Traveling.Enumerators.Window;
using Traveling.Managers.Map;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.UI.HUD;
using WindowId = Base.Managers.WindowId;

namespace Traveling.Tasks.Map.Animations
{
    public sealed class AnimateAchievePostcardTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        
        private readonly PostcardMeta _postcardMeta;

        private readonly IWindowsManager _windowManager;

        private readonly Dorbero.Managers.Fade.IFadeManager _fadeManager;

        private readonly IPrefabManager _prefabManager;

        private readonly ISpriteManager _spriteManager;
        
        private readonly UILinkStorageManager _uiLinkStorageManager;

        private readonly IPostcardManager _postcardManager;
        
        private readonly PostcardAchievePreferences _preferences;
        
        private readonly MapInfoPointMeta _infoPointMeta;

        /// <summary>
        /// Shared by every step's lambda. It is set in ConfigurePostcardView and cleared in
        /// OnAllDoneCallback, so steps must not run after completion.
        /// </summary>
        private SpriteView _postcardSpriteView;

        public AnimateAchievePostcardTask(IInjector injector, MapInfoPointMeta infoPointMeta, PostcardMeta postcardMeta)
        {
            _injector = injector;
            _infoPointMeta = infoPointMeta;
            _postcardMeta = postcardMeta;
            _windowManager = injector.Get<IWindowsManager>();
            _fadeManager = injector.Get<Dorbero.Managers.Fade.IFadeManager>();
            _prefabManager = injector.Get<IPrefabManager>();
            _spriteManager = injector.Get<ISpriteManager>();
            _uiLinkStorageManager = injector.Get<UILinkStorageManager>();
            _postcardManager = injector.Get<IPostcardManager>();

            _preferences = injector.Get<IAnimationSettingsManager>().GetSettings<PostcardAchievePreferences>();
        }

        protected override void Execute()
        {
            base.Execute();
            
            // Must come first, because MovePostcardToMiddle and MovePostcardToIcon pass the view
            // into their task constructors while the sequence is being built.
            ConfigurePostcardView();
            PrepareAnimationData(); 
        }

        private void ConfigurePostcardView()
        {
            var gameObject = _prefabManager.Get("POSTCARD", true, PrefabPriority.Normal).Instantiate();
            _postcardSpriteView = gameObject.GetComponent<SpriteView>();

            // The sprite key is the resource file name without its extension, in upper case. For
            // example, "cards/paris.png" becomes "PARIS". A null resource id gives an empty key.
            var spriteId = _postcardMeta.FullCardResourceId != null ? System.IO.Path.GetFileNameWithoutExtension(_postcardMeta.FullCardResourceId).ToUpper() : String.Empty;
            var asyncSprite = _spriteManager.GetSprite(spriteId, null);
            // The sprite may arrive after the animation has started. Until then the view shows
            // whatever sprite it already had.
            asyncSprite.Loaded += OnPostcardSpriteLoadedCallback;
            
            // Parked far off-screen and inactive until ActivatePostcard runs, so nothing flashes
            // before the fade.
            _postcardSpriteView.transform.position = new Vector3(-10000,0,0);
            _postcardSpriteView.HighlightEnabled = false;
            _postcardSpriteView.gameObject.SetActive(false);
        }

        private void OnPostcardSpriteLoadedCallback(AsyncSprite asyncSprite)
        {
            // Unsubscribes so a later reload cannot write into a released view.
            asyncSprite.Loaded -= OnPostcardSpriteLoadedCallback;
            _postcardSpriteView.Sprite = asyncSprite.Sprite;
        }

        private void PrepareAnimationData()
        {
            var taskBuilder = new TaskSequenceBuilder();
            
            // An empty exclude list fades every UI link.
            taskBuilder.Add(ShowFade(new List<UILinkKey>()));
            taskBuilder.Add(ActivatePostcard());
            taskBuilder.Add(EnablePostcardSplash());
            taskBuilder.Add(MovePostcardToMiddle());
            taskBuilder.Add(EnablePostcardHighlight());
            taskBuilder.Add(DisablePostcardSplash());
            // Re-applies the fade with the custom value 0.01 and without blocking raycasts, just
            // before the window opens.
            taskBuilder.Add(UpdateFade(new List<UILinkKey>(), false, 0.01f));
            taskBuilder.Add(OpenNewPostcardWindow());
            // After the window step, the fade is re-applied with the HUD postcard panel excluded
            // and raycasts blocked, so the icon the card flies to stays visible.
            taskBuilder.Add(UpdateFade(new List<UILinkKey>(){UILinkKey.BaseHudLeftPanel_PostCards}, true, -1));
            taskBuilder.Add(WaitBeforeMovePostcardToIcon());
            taskBuilder.Add(DisablePostcardHighlight());
            taskBuilder.Add(MovePostcardToIcon());
            taskBuilder.Add(DeactivatePostcard());
            // Progress is reported only after the card has reached the icon and been hidden.
            taskBuilder.Add(ReportPostcardProgress());
            taskBuilder.Add(HighlightPostcardIcon());
            taskBuilder.Add(HideFade());

            var task = taskBuilder.Build();
            // Completion of the whole sequence is the only path to releasing the view and setting
            // IsCompleted.
            task.Complete += OnAllDoneCallback;
            
            _scheduler.RunTask(task);
        }

        private global::Tasks.Task WaitBeforeMovePostcardToIcon()
        {
            return new TimerAsyncTaskBase(_preferences.MoveToTargetDelay);
        }

        private global::Tasks.Task ShowFade(List<UILinkKey> excludes)
        {
            var fadeSequenceBuilder = new TaskSequenceBuilder();
            fadeSequenceBuilder.Add(new global::Tasks.ActionTask(() => _fadeManager.Fade(excludes), global::Tasks.TaskThreadExecute.Main));
            // Waits for the fade duration so the next step starts once the screen is dimmed.
            fadeSequenceBuilder.Add(new TimerAsyncTaskBase(_preferences.FadeDuration));
            return fadeSequenceBuilder.Build();
        }
        
        private global::Tasks.Task UpdateFade(List<UILinkKey> excludes, bool isBlockRaycasts, float customFadeValue)
        {
            var fadeSequenceBuilder = new TaskSequenceBuilder();
            // Unfades before fading again so the new excludes, raycast blocking and custom value
            // replace the previous fade.
            fadeSequenceBuilder.Add(new global::Tasks.ActionTask(() => _fadeManager.UnFade(), global::Tasks.TaskThreadExecute.Main));
            fadeSequenceBuilder.Add(new global::Tasks.ActionTask(() => _fadeManager.Fade(excludes, isBlockRaycasts, customValue: customFadeValue), global::Tasks.TaskThreadExecute.Main));
            return fadeSequenceBuilder.Build();
        }
        
        private global::Tasks.Task HideFade()
        {
            var fadeSequenceBuilder = new TaskSequenceBuilder();
            // The timer after UnFade holds completion of this task until the unfade has had its
            // full duration.
            fadeSequenceBuilder.Add(new global::Tasks.ActionTask(() => _fadeManager.UnFade(true), global::Tasks.TaskThreadExecute.Main));
            fadeSequenceBuilder.Add(new TimerAsyncTaskBase(_preferences.FadeDuration));
            return fadeSequenceBuilder.Build();
        }

        private global::Tasks.Task ActivatePostcard()
        {
            return new global::Tasks.ActionTask(() => _postcardSpriteView.gameObject.SetActive(true), global::Tasks.TaskThreadExecute.Main);
        }
        
        private global::Tasks.Task DeactivatePostcard()
        {
            return new global::Tasks.ActionTask(() => _postcardSpriteView.gameObject.SetActive(false), global::Tasks.TaskThreadExecute.Main);
        }

        private global::Tasks.Task MovePostcardToMiddle()
        {
            return new AnimateMovePostcardToMiddleTask(_injector, _postcardSpriteView, _infoPointMeta);
        }

        private global::Tasks.Task OpenNewPostcardWindow()
        {
            return new ShowWindowTask(_windowManager, WindowId.NEW_POSTCARD, new NewPostcardWindowData{Meta = _postcardMeta});
        }

        private global::Tasks.Task MovePostcardToIcon()
        {
            return new AnimateMovePostcardToIconTask(_injector, _postcardSpriteView);
        }

        private global::Tasks.Task EnablePostcardHighlight()
        {
            return new global::Tasks.ActionTask(() => _postcardSpriteView.HighlightEnabled= true, global::Tasks.TaskThreadExecute.Main);
        }

        private global::Tasks.Task DisablePostcardHighlight()
        {
            return new global::Tasks.ActionTask(() => _postcardSpriteView.HighlightEnabled = false, global::Tasks.TaskThreadExecute.Main);
        }

        private global::Tasks.Task EnablePostcardSplash()
        {
            return new global::Tasks.ActionTask(() => _postcardSpriteView.SplashEffectObject = true, global::Tasks.TaskThreadExecute.Main);
        }

        private global::Tasks.Task DisablePostcardSplash()
        {
            return new global::Tasks.ActionTask(() => _postcardSpriteView.SplashEffectObject = false, global::Tasks.TaskThreadExecute.Main);
        }

        private global::Tasks.Task ReportPostcardProgress()
        {
            return new global::Tasks.ActionTask(() =>
            {
                // Marks this info point as Passed, increments the discovered count, and calls
                // RaiseOnChanged only after both updates.
                _postcardManager.ReportPostcardProgressState(_infoPointMeta.Id, DorbeRo.Managers.PostcardStates.Passed);
                _postcardManager.DiscoveredPostcardsCount += 1;
                _postcardManager.RaiseOnChanged();
            }, global::Tasks.TaskThreadExecute.Main);
        }

        private global::Tasks.Task HighlightPostcardIcon()
        {
            var taskBuilder = new TaskSequenceBuilder();
            
            // The panel is looked up on each call rather than cached. The effect stays on for 0.5
            // seconds and is then switched off.
            taskBuilder.Add(new global::Tasks.ActionTask(() => _uiLinkStorageManager.GetComponent<PostcardPanelView>(UILinkKey.BaseHudLeftPanel_PostCards).AchieveEffectEnabled = true, global::Tasks.TaskThreadExecute.Main));
            taskBuilder.Add(new TimerAsyncTaskBase(0.5f));
            taskBuilder.Add(new global::Tasks.ActionTask(() => _uiLinkStorageManager.GetComponent<PostcardPanelView>(UILinkKey.BaseHudLeftPanel_PostCards).AchieveEffectEnabled = false, global::Tasks.TaskThreadExecute.Main));

            return taskBuilder.Build();
        }

        private void OnAllDoneCallback(global::Tasks.ITask task)
        {
            task.Complete -= OnAllDoneCallback;
            
            // Returns the postcard object to the prefab manager and drops the reference.
            _prefabManager.Release(_postcardSpriteView.gameObject);
            _postcardSpriteView = null;

            // Signals to the scheduler that this async task has finished.
            IsCompleted = true;
        }
    }
}
