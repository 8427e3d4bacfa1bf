/*
 * Plays the reward sequence when a map level gains stars. Execute subscribes to the timer tick,
 * which retries until the HUD star-chest panel and the HUD layer transform both resolve, then
 * unsubscribes and builds the sequence once. Building it raises and reports the level's progress
 * at once, then appends to the inherited _tasks, in order: highlight off, a flight from the
 * level's star slots to screen positions, highlight on, a sparkle sound, a flight into the chest
 * icon that adds each star to the chest total, and highlight off. RunTask then starts them, and
 * completion clears the spawned stars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using Injection;
using MPP_API_GameAnalytics;
using MVC.Unity;
using Singletons;
using Tasks;
using Traveling.Actions.Map;
using Traveling.Common;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using Traveling.UI.Map;
using Traveling.Utils;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Utils;
using Managers;
using DorbeRo.Constants;
using DorbeRo.Managers;
using DorbeRo.UI.HUD;
using ITask = Tasks.ITask;

namespace Traveling.Tasks.Map.Animations
{
    public class AnimateAchieveStarsTask : AnimateAchieveRewardTaskBase
    {
        // Services.
        private readonly IUILayers _uiLayers;
        private readonly ISoundManager _soundManager;
        private readonly IMapNodeManager _nodeManager;
        private readonly IMapNodeRenderManager _nodeRenderManager;
        private readonly ICamerasManager _camerasManager;
        private readonly IMapPoolManager _mapPoolManager;
        private readonly IStarChestManager _starChestManager;
        private readonly IMapProgressManager _mapProgressManager;
        private readonly MapStarsAchievePreferences _preferences;
        private readonly ITimer _timer;
        private readonly UILinkStorageManager _uiLinkStorageManager;
        private readonly IInjector _injector;

        private readonly int _levelIndex;
        private readonly int _starsToAdd;

        // Local temporary variables.
        private List<GameObject> _stars;
        private StarChestPanelView _starChestPanelView;
        /// <summary>
        /// HUD layer transform whose localScale converts the chest panel's canvas size into world
        /// units.
        /// </summary>
        private Transform _canvasScale;
        public AnimateAchieveStarsTask(IInjector injector, int levelIndex, int starsToAdd)
            : base(injector)
        {
            _injector = injector;
            _levelIndex = levelIndex;
            _starsToAdd = starsToAdd;
            _uiLayers = injector.Get<IUILayers>();
            _soundManager = injector.Get<ISoundManager>();
            _nodeManager = injector.Get<IMapNodeManager>();
            _nodeRenderManager = injector.Get<IMapNodeRenderManager>();
            _camerasManager = injector.Get<ICamerasManager>();
            _mapPoolManager = injector.Get<IMapPoolManager>();
            _starChestManager = injector.Get<IStarChestManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
            _preferences = injector.Get<IAnimationSettingsManager>().GetSettings<MapStarsAchievePreferences>();
            _uiLinkStorageManager = _injector.Get<UILinkStorageManager>();
            _timer = _injector.Get<global::Managers.ITimer>();
        }

        protected override void Execute()
        {
            base.Execute();
            // Lookups happen per tick rather than here because they can return null; the task
            // waits until both exist.
            _timer.TICK += OnTickCallback;
        }

        private void OnTickCallback()
        {
            // Found references are cached, so later ticks only retry what is still missing.
            if (_starChestPanelView == null)
            {
                _starChestPanelView = _uiLinkStorageManager.GetComponent<StarChestPanelView>(UILinkKey.BaseHudRightPanel_StarChest);
            }
            if (_canvasScale == null)
            {
                _canvasScale = _uiLayers.GetLayer(UILayer.HUD).Get<Transform>();
            }

            if (_starChestPanelView != null && _canvasScale != null)
            {
                // Unsubscribing first means the sequence is configured only once.
                _timer.TICK -= OnTickCallback;
                ConfigureAchieveStars();
            }

        }

        private void ConfigureAchieveStars()
        {
            var node = _nodeManager.FindPoint(_levelIndex);
            var point = (MapPoint) node.Model;
            if (point.Progress.StarsCount == MapConsts.MAX_POINT_STARS_COUNT)
            {
                // The base callback is called directly, skipping this class's override, which
                // would clear a _stars list not yet generated.
                base.TaskCompletedCallback();
                IsCompleted = true;
                return;
            }
            List<Bounds> starsInitialBounds = null;
            _stars = GenerateRewardItems("STAR", _starsToAdd);
            // GenerateStarsInitialStates below needs starsInitialBounds filled, so the pool's
            // callback must run before GetNodeView returns.
            GetStarsInitialBounds(node, (bounds) => { starsInitialBounds = bounds;});
            var initialStatesForRewardStars = GenerateStarsInitialStates(node, starsInitialBounds);
            var scaledStarSize = ScreenAnimationUtils.ConvertCanvasToWorldScale(_starChestPanelView.SizeDelta, _canvasScale.localScale);
            // Second-leg poses come from the first leg's states plus the chest icon position and
            // its world-scaled size.
            var initialTransitionStates = GenerateTargetTransitionStates(initialStatesForRewardStars, _starChestPanelView.StarPosition, scaledStarSize);
            // Runs once per star as it finishes the final leg, so three stars each add one to the
            // chest total in turn.
            Action<GameObject> starPlus = delegate(GameObject itemGO)
            {
                _starChestManager.TotalStars += 1;
            };
            // Must come after GenerateStarsInitialStates, which reads the count before this
            // increment to pick slot indices; the node shows and stores the new stars before any
            // flight starts.
            AnimateMapPointStarsAchieve(node);
            AnimateHighlightStars(_stars, MapConsts.MinAnimationDelay, false);
            // Stars fly the first leg with the blur sprite; that leg's callback restores the basic
            // sprite on each star as it lands.
            for (int i = 0; i < _stars.Count; i++)
            {
                var spriteView = _stars[i].GetComponent<SpriteView>();
                spriteView.Sprite = spriteView.BlurSprite;
            }
            AnimateRewardItems(_stars, initialStatesForRewardStars, _preferences.InitialAnimationDuration, (itemGO) =>
                {
                    var spriteView = itemGO.GetComponent<SpriteView>();
                    spriteView.Sprite = spriteView.BasicSprite;
                }
                , _preferences.InitialAnimationPositionCurve, _preferences.InitialAnimationScaleCurve);
            AnimateHighlightStars(_stars, _preferences.DelayBetweenAnimations, true);
            _tasks.Add(new ActionTask(() =>
            {
                _soundManager.Play(AudioNames.RewardReceivedAllStarsSparkleSound);
            }, TaskThreadExecute.Main));
            AnimateRewardItems(_stars, initialTransitionStates, _preferences.FinalAnimationDuration, starPlus, 
                _preferences.FinalAnimationPositionCurve, _preferences.FinalAnimationScaleCurve);
            AnimateHighlightStars(_stars, MapConsts.MinAnimationDelay, false);
            RunTask();
        }

        /// <summary>
        /// Pairs each state entry with the reward item at the same position, relying on entries
        /// enumerating in the order they were added. For each item it adds the move, then an action
        /// that plays a sound chosen by index (indices past 2 play none) and calls finishCallback.
        /// All of these go into one TaskQueue appended to _tasks. Keys are distinct instances
        /// compared by reference, so equal poses never collide.
        /// </summary>
        protected override void AnimateRewardItems(List<GameObject> rewardItems, Dictionary<AnimatedObjectState, AnimatedObjectState> states,
            float duration, Action<GameObject> finishCallback = null, AnimationCurve positionCurve = null, AnimationCurve scaleCurve = null)
        {
            var animationTasksCollection = new List<ITask>();
            var index = 0;
            foreach (var itemAnimatedState in states)
            {
                animationTasksCollection.Add(new AnimateObjectTask(_timer, rewardItems[index], itemAnimatedState.Key, itemAnimatedState.Value, duration, positionCurve, scaleCurve));
                // A per-iteration copy; closures capturing index itself would all see its final
                // value.
                var ind = index;
                animationTasksCollection.Add(new ActionTask(() =>
                {
                    switch (ind)
                    {
                        case 0:
                            _soundManager.Play(AudioNames.RewardReceivedStar1Sound);
                            break;
                        case 1:
                            _soundManager.Play(AudioNames.RewardReceivedStar2Sound);
                            break;
                        case 2:
                            _soundManager.Play(AudioNames.RewardReceivedStar3Sound);
                            break;
                    }
                    if (finishCallback != null)
                    {
                        finishCallback(rewardItems[ind]);
                    }
                }, TaskThreadExecute.Main));
                index++;
            }
            _tasks.Add(new TaskQueue(animationTasksCollection));
        }

        /// <summary>
        /// For each star, switches the particle object under Base/PS on or off, then waits the
        /// delay divided by the star count, so a pass spans about the given delay: 0.3 with 3 stars
        /// waits 0.1 after each. No stars gives an empty queue and no division. Transform.Find
        /// returns null if that path is missing, so every star needs it.
        /// </summary>
        private void AnimateHighlightStars(IList<GameObject> stars, float preferencesDelayBetweenAnimations, bool state)
        {
            var animationTasksCollection = new List<ITask>();
            for (var i = 0; i < stars.Count; i++)
            {
                var starIndex = i;
                animationTasksCollection.Add(new ActionTask(() => { stars[starIndex].transform.Find("Base").Find("PS").gameObject.SetActive(state); }, TaskThreadExecute.Main));
                animationTasksCollection.Add(new TimerAsyncTaskBase(preferencesDelayBetweenAnimations / stars.Count));
            }
            _tasks.Add(new TaskQueue(animationTasksCollection));
        }
        protected override void TaskCompletedCallback()
        {
            base.TaskCompletedCallback();
            // Clears the stars spawned in ConfigureAchieveStars after the base completion runs.
            ClearRewardItems(_stars);
        }

        /// <summary>
        /// Borrows a pooled MapPointView and lays it out at the node's bounds with copies of the
        /// model whose star count already includes the reward. It reads each star sprite's world
        /// center and size, returns the view to the pool, then reports the bounds. The copies leave
        /// the live model untouched.
        /// </summary>
        private void GetStarsInitialBounds(MapNode node, Action<List<Bounds>> callback)
        {
            _mapPoolManager.GetNodeView(typeof(MapPointView), nodeView =>
            {
                var pointView = (MapPointView)nodeView;
                var nodeMediator = _nodeRenderManager.GetMediator<MapPointView>();
                var point = (MapPoint) node.Model;
                var pointModel = new MapPoint(new MapPointMeta(point.Meta), new MapPointProgress(point.Progress));
                pointModel.Progress.StarsCount += _starsToAdd;
                pointView.Bounds = node.Bounds;
                nodeMediator.Update(pointView, pointModel);
                var stars = pointView.Stars;
                var bounds = new List<Bounds>();
                for (var i = 0; i < stars.Count; i++)
                {
                    var star = stars[i];
                    bounds.Add(new Bounds(star.SpriteRenderer.transform.position, star.SpriteRenderer.bounds.size));
                }
                _mapPoolManager.RetrieveNodeView(typeof(MapPointView), nodeView);
                callback(bounds);
            });
        }
        /// <summary>
        /// Builds one start/end pair per new star. The start is the map slot the star will fill,
        /// converted to UI space and sized like that slot. The end is its place among _starsToAdd
        /// screen-container positions, at a fixed scale. With 1 star held and 2 added, slots 1 and
        /// 2 map to container indices 0 and 1. starsInitialBounds needs at least held plus added
        /// entries.
        /// </summary>
        private Dictionary<AnimatedObjectState,AnimatedObjectState> GenerateStarsInitialStates(MapNode node, List<Bounds> starsInitialBounds)
        {
            var point = (MapPoint) node.Model;
            var initialStates = new Dictionary<AnimatedObjectState, AnimatedObjectState>();
            var initialIndex = point.Progress.StarsCount == 0 ? 0 : point.Progress.StarsCount;
            var finishIndex = point.Progress.StarsCount + _starsToAdd;
            var animationIndex = 0;
            while (initialIndex < finishIndex)
            {
                var bounds = starsInitialBounds[initialIndex];
                var initState = new AnimatedObjectState
                {
                    Position = _camerasManager.MapToUIPoint(bounds.center),
                    Scale = bounds.size,
                };
                var finishState = new AnimatedObjectState
                {
                    Position = ScreenAnimationUtils.CalculateScreenContainerPosition(animationIndex, _starsToAdd),
                    Scale = MapConsts.ScreenContainerScale,
                };
                initialStates.Add(initState, finishState);
                initialIndex++;
                animationIndex++;
            }
            return initialStates;
        }
        /// <summary>
        /// Mutates the live model in place, redraws the node and reports the progress, unlike
        /// AchieveStarsImmediateTask, which swaps in a new model.
        /// </summary>
        private void AnimateMapPointStarsAchieve(MapNode pointNode)
        {
            var point = (MapPoint) pointNode.Model;
            point.Progress.StarsCount += _starsToAdd;
            _nodeRenderManager.UpdateNode(pointNode);
            _mapProgressManager.ReportPoint(point.Progress);
        }
    }
}
