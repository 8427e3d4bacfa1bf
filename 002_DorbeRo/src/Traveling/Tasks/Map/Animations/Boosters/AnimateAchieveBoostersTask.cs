/*
 * Animates boosters the player has received. Each booster icon flies from the screen footer to a
 * row in the middle of the screen, shows a count indicator there, and then flies to the play
 * panel's reward slot. The constructor takes the boosters from the inventory manager. Execute
 * preloads the booster and indicator prefabs, and only after both load does PrepareAnimationData
 * create one view and one indicator per booster and build the animation. When the sequence
 * finishes, or when there is no play panel, visible boosters are force-synced with the inventory
 * and all created views are released.
 */
using System;

using System.Collections.Generic;

using Base.Managers;

using Injection;

using MVC.Unity;

using Tasks;

using Traveling.Common;
using Traveling.Enumerators;
using Traveling.Utils;

using UnityEngine;

using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.HUD;
using DorbeRo.Traveling.Utils;

namespace Traveling.Tasks.Map.Animations.Boosters
{
    public class AnimateAchieveBoostersTask : AnimateAchieveRewardTaskBase
    {
        private readonly ISpriteManager _spriteManager;
        private readonly ICamerasManager _camerasManager;
        private readonly BoostersAchievePreferences _preferences;
        private readonly PlayPanelView _playPanelView;
        /// <summary>
        /// Maps each booster id to its amount. Its enumeration order decides which view, indicator
        /// and initial state each booster gets.
        /// </summary>
        private readonly Dictionary<GeneralItemId, int> _boostersToAdd;
        private readonly IInventoryManager _inventoryManager;
        private List<SpriteView> _boostersViews;
        private List<IndicatorView> _indicators;

        public AnimateAchieveBoostersTask(PlayPanelView playPanelView, IInjector injector): base(injector)
        {
            _camerasManager = injector.Get<ICamerasManager>();
            _preferences = injector.Get<IAnimationSettingsManager>().GetSettings<BoostersAchievePreferences>();
            _spriteManager = injector.Get<ISpriteManager>();
            _inventoryManager = injector.Get<IInventoryManager>();
            
            _playPanelView = playPanelView;
            // Read at construction, so the set of animated boosters is fixed before Execute runs.
            _boostersToAdd = _inventoryManager.GenerateDeSyncBoosters();
        }

        protected override void Execute()
        {
            base.Execute();
            PreloadAnimationPrefabs();
        }

        private void PreloadAnimationPrefabs()
        {
            var queueBuilder = new TaskSequenceBuilder();

            queueBuilder.Add(new PreloadPrefabTask(_prefabManager, "BOOSTERINDICATOR", PrefabPriority.Normal));
            queueBuilder.Add(new PreloadPrefabTask(_prefabManager, "BOOSTER", PrefabPriority.Normal));

            // Both preloads must finish before any instance is created, because
            // PrepareAnimationData instantiates these prefab ids.
            var queue = queueBuilder.Build();
            queue.Complete += OnAssetsPreloadedCallback;
            _scheduler.RunTask(queue);
        }

        private void OnAssetsPreloadedCallback(ITask task)
        {
            task.Complete -= OnAssetsPreloadedCallback;
            PrepareAnimationData();
        }

        private void PrepareAnimationData()
        {
            // Creates one booster view and one indicator per dictionary entry. AnimateRewardItems
            // reads both lists by index.
            _boostersViews = GenerateItems<SpriteView>("BOOSTER", _boostersToAdd.Count);
            _indicators = GenerateItems<IndicatorView>("BOOSTERINDICATOR", _boostersToAdd.Count);

            if (_playPanelView != null)
            {
                Dictionary<AnimatedObjectState, AnimatedObjectState> boostersInitialState = GenerateBoostersInitialStates();
                Dictionary<AnimatedObjectState, AnimatedObjectState> boostersTargetState = GenerateTargetTransitionStates(boostersInitialState, _playPanelView.RewardPosition, _playPanelView.RewardScale * _preferences.BoostersTargetSize);
                // The callback runs once for each booster after it reaches the panel, so
                // AchieveReward is called _boostersToAdd.Count times.
                AnimateRewardItems(boostersInitialState, boostersTargetState, () => _playPanelView.AchieveReward());
                RunTask();
            }
            else
            {
                // Without a panel there is no target position, so the animation is skipped and
                // cleanup runs at once.
                AbortTask();
            }
        }

        /// <summary>
        /// Builds one parallel block that holds a queued chain for each booster, and adds the block
        /// to _tasks as a single task. Each chain waits, shows the booster in the middle while its
        /// indicator zooms in, holds, zooms the indicator out, waits again, flies the booster to
        /// the panel and calls finishCallback.
        /// </summary>
        private void AnimateRewardItems(Dictionary<AnimatedObjectState, AnimatedObjectState> initialStates,
            Dictionary<AnimatedObjectState, AnimatedObjectState> targetStates, Action finishCallback = null)
        {
            int itemIndex = 0;
            // The per-item delays grow by a fixed step, so chains start staggered. With
            // MoveToMiddleDelay 0.1, items 0, 1 and 2 wait 0, 0.1 and 0.2 before their middle
            // step.
            float middleDelay = 0;
            float targetDelay = 0;
            
            // Keys and Values enumerate in matching order, so index n gives the type and amount of
            // the same booster.
            List<GeneralItemId> boosterTypes = new List<GeneralItemId>(_boostersToAdd.Keys);
            List<int> boosterAmounts = new List<int>(_boostersToAdd.Values);
            
            TaskSequenceBuilder builder = new TaskSequenceBuilder();
            builder.BeginParallel();
            
            foreach (KeyValuePair<AnimatedObjectState, AnimatedObjectState> state in initialStates)
            {
                // The n-th initial state is matched with the n-th booster. Both dictionaries hold
                // _boostersToAdd.Count entries.
                GeneralItemId booster = boosterTypes[itemIndex];
                int boosterCount = boosterAmounts[itemIndex];
                IndicatorView indicator = _indicators[itemIndex];
                Dictionary<string, AnimatedObjectState> indicatorStates = GenerateIndicatorStates(state.Key, state.Value, indicator);
                SpriteView boosterView = _boostersViews[itemIndex];

                builder.BeginQueued();
                
                //Delay
                builder.Add(new TimerAsyncTaskBase(middleDelay, 0));
                
                //Middle state
                builder.BeginParallel();
                // Sets the sprite and the counter text when the chain reaches this step, not when
                // the sequence is built.
                builder.Add(new ActionTask(() =>
                {
                    boosterView.IsBackEnabled = false;
                    boosterView.Sprite = GetBoosterSprite(booster);
                    int value = Math.Abs(boosterCount);
                    // A positive amount shows as a count, so 3 gives "x3". A zero or negative
                    // amount uses its absolute value formatted by Helper.SecondToHours, so -3600
                    // passes 3600.
                    indicator.Text = string.Format(boosterCount > 0 ? "x{0}" : "{0}", boosterCount > 0 ? value.ToString() : Helper.SecondToHours(value));
                }, TaskThreadExecute.Main));
                builder.Add(new AnimateObjectTask(dox, boosterView.gameObject, state.Key, state.Value, _preferences.MoveToMiddleDuration, _preferences.MoveToMiddlePositionCurve,
                    _preferences.MoveToMiddleScaleCurve));
                builder.Add(new AnimateObjectTask(dox, indicator.gameObject, indicatorStates["initial"], indicatorStates["middle"], _preferences.IndicatorZoomInDuration,
                    _preferences.IndicatorZoomInPositionCurve, _preferences.IndicatorZoomInScaleCurve));
                builder.Add(new ActionTask(() =>
                {
                    boosterView.IsBackEnabled = true;
                }, TaskThreadExecute.Main));
                builder.EndParallel();
                //Increment
                builder.Add(new TimerAsyncTaskBase(_preferences.IndicatorIncrementDuration, 0));
                builder.Add(new AnimateObjectTask(dox, indicator.gameObject, indicatorStates["middle"], indicatorStates["target"],
                    _preferences.IndicatorZoomOutDuration, _preferences.IndicatorZoomOutPositionCurve, _preferences.IndicatorZoomOutScaleCurve));
                //Target state
                builder.Add(new TimerAsyncTaskBase(targetDelay, 0));
                builder.Add(new ActionTask(() =>
                {
                    boosterView.IsBackEnabled = false;
                }, TaskThreadExecute.Main));
                // targetStates is keyed by the middle state, matching how
                // GenerateTargetTransitionStates builds it.
                builder.Add(new AnimateObjectTask(dox, boosterView.gameObject, state.Value, targetStates[state.Value], _preferences.MoveToTargetDuration, _preferences.MoveToTargetPositionCurve,
                    _preferences.MoveToTargetScaleCurve));
                builder.Add(new ActionTask(finishCallback, TaskThreadExecute.Main));
                
                builder.EndQueued();

                middleDelay += _preferences.MoveToMiddleDelay;
                targetDelay += _preferences.MoveToTargetDelay;
                itemIndex++;
            }
            builder.EndParallel();
            _tasks.Add(builder.Build());
        }
        
        /// <summary>
        /// Infinity variants share the sprite of the matching regular booster. An id not listed
        /// here returns null, and that null then becomes the view's sprite.
        /// </summary>
        private Sprite GetBoosterSprite(GeneralItemId boosterType)
        {
            switch (boosterType)
            {
                case GeneralItemId.BombBooster:
                case GeneralItemId.InfinityBombBooster:
                    return _spriteManager.GetSprite("SHOP_BOMB").Sprite;
                case GeneralItemId.LineBooster:
                case GeneralItemId.InfinityLineBooster:
                    return _spriteManager.GetSprite("SHOP_ROCKET").Sprite;
                case GeneralItemId.ColorBombBooster:
                case GeneralItemId.InfinityColorBombBooster:
                    return _spriteManager.GetSprite("SHOP_COMPASS").Sprite;
                case GeneralItemId.Eraser:
                    return _spriteManager.GetSprite("SHOP_HAMMER").Sprite;
                case GeneralItemId.ColorMagnet:
                    return _spriteManager.GetSprite("SHOP_MAGNET").Sprite;
                case GeneralItemId.RollingPin:
                    return _spriteManager.GetSprite("SHOP_ROLLING").Sprite;
                case GeneralItemId.BoxOfSoda:
                    return _spriteManager.GetSprite("SHOP_BOX").Sprite;
                case GeneralItemId.InfinityLives:
                    return _spriteManager.GetSprite("SHOP_LIVE").Sprite;
            }
            return null;
        }

        /// <summary>
        /// The indicator states are offset from the booster by IndicatorPositionOffset. The
        /// indicator appears from zero scale at the start point and reaches full scale at the
        /// middle point. The target state is zero scale at that same middle point, so zooming out
        /// shrinks it in place.
        /// </summary>
        private Dictionary<string, AnimatedObjectState> GenerateIndicatorStates(AnimatedObjectState rootInitialState, AnimatedObjectState rootMiddleState, IndicatorView indicator)
        {
            Dictionary<string, AnimatedObjectState> result = new Dictionary<string, AnimatedObjectState>();
            Vector2 initialPosition = rootInitialState.Position + _preferences.IndicatorPositionOffset;
            Vector2 middlePosition = rootMiddleState.Position + _preferences.IndicatorPositionOffset;
            
            result.Add("initial", new AnimatedObjectState
            {
                Position = initialPosition,
                Scale = Vector3.zero
            });
            result.Add("middle", new AnimatedObjectState
            {
                Position = middlePosition,
                Scale = Vector3.one
            });
            result.Add("increment", new AnimatedObjectState
            {
                Position = middlePosition,
                Scale = Vector3.one * 1.2f
            });
            result.Add("target", new AnimatedObjectState
            {
                Position = middlePosition,
                Scale = Vector3.zero
            });
            return result;
        }
        
        /// <summary>
        /// Builds a start state near the screen footer and a middle state in a row for each
        /// booster. The start point is converted from screen to world space through the UI camera
        /// and scattered randomly within plus or minus BoostersOriginScatter on each axis.
        /// </summary>
        private Dictionary<AnimatedObjectState, AnimatedObjectState> GenerateBoostersInitialStates()
        {
            Dictionary<AnimatedObjectState, AnimatedObjectState> result = new Dictionary<AnimatedObjectState, AnimatedObjectState>();
            for (var i = 0; i < _boostersToAdd.Count; i++)
            {
                Vector3 point = _camerasManager.UICamera.ScreenToWorldPoint(
                    ScreenAnimationUtils.CalculateScreenFooterPoint() + _preferences.BoostersOriginOffset);
                point += new Vector3(UnityEngine.Random.Range(-_preferences.BoostersOriginScatter.x, _preferences.BoostersOriginScatter.x),
                    UnityEngine.Random.Range(-_preferences.BoostersOriginScatter.y, _preferences.BoostersOriginScatter.y));
                
                AnimatedObjectState initialState = new AnimatedObjectState
                {
                    Position = point,
                    Scale = Vector2.one * _preferences.BoostersInitialSize
                };

                Vector2 middlePoint = ScreenAnimationUtils.CalculateScreenContainerPosition(i, _boostersToAdd.Count, _preferences.BoostersContaienerSize)
                    + _preferences.BoostersMiddleOffset;
                // The curve is sampled at i divided by the count, from 0 up to just below 1. With
                // 4 boosters it is sampled at 0, 0.25, 0.5 and 0.75, which shapes the row
                // vertically.
                middlePoint += new Vector2(0, _preferences.BoostersVerticalPositionCurve.Evaluate(i / (float)_boostersToAdd.Count));
                
                AnimatedObjectState middleState = new AnimatedObjectState
                {
                    Position = middlePoint,
                    Scale = Vector2.one * _preferences.BoostersMiddleSize
                };
                // Initial states are the keys, and Dictionary.Add throws if two of them compare
                // equal.
                result.Add(initialState, middleState);
            }

            return result;
        }
        //Clear
        private void AbortTask()
        {
            // TaskCompletedCallback already lowers IsAnimating, force-syncs the boosters and
            // releases the views created in PrepareAnimationData.
            TaskCompletedCallback();
            _inventoryManager.ForceSyncVisibleBoosters();
            IsCompleted = true;
        }
        
        /// <summary>
        /// Runs from the base queue-completed handler or from AbortTask. It force-syncs the
        /// inventory's visible boosters and releases every created booster view and indicator.
        /// </summary>
        protected override void TaskCompletedCallback()
        {
            base.TaskCompletedCallback();
            _inventoryManager.ForceSyncVisibleBoosters();
            ClearItems(_boostersViews);
            ClearItems(_indicators);
        }
    }
}
