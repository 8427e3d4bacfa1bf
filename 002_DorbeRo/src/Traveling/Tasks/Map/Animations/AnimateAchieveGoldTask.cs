/*
 * Plays the coin reward animation: it spawns a set number of coin objects near the bottom of the
 * screen, flies each to a scattered middle point and then to the coin panel, and raises the
 * visible coin total in steps as each coin lands. The prefabs are preloaded first, and only then
 * are the states built and the task sequence queued and run. An optional "+N" indicator runs in
 * parallel with the coins. When the whole sequence finishes, the visible coins are synced and the
 * coin objects are cleared.
 */
using System;
using System.Collections.Generic;
using Injection;
using MVC.Unity;
using Traveling.Common;
using Traveling.Enumerators;
using Traveling.Utils;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.HUD;
using Random = UnityEngine.Random;

namespace Traveling.Tasks.Map.Animations
{
    public class AnimateAchieveGoldTask : AnimateAchieveRewardTaskBase
    {
        /// <summary>
        /// Plays the drop sound once for each coin that arrives.
        /// </summary>
        private readonly ISoundManager _soundManager;

        /// <summary>
        /// Its UI camera turns screen-space points into world positions for coins and the
        /// indicator.
        /// </summary>
        private readonly ICamerasManager _camerasManager;

        private readonly CoinsPanelView _coinsPanelView;

        private readonly IInventoryManager _inventoryManager;

        private readonly CoinsAchievePreferences _preferences;

        /// <summary>
        /// Computed once at construction, so coins credited after that are not part of this
        /// animation.
        /// </summary>
        private readonly int _coinsToAdd;

        /// <summary>
        /// Filled only after the prefabs are preloaded, and released in TaskCompletedCallback.
        /// </summary>
        private List<GameObject> _coins;

        public AnimateAchieveGoldTask(CoinsPanelView coinsPanelView, IInjector injector) : base(injector)
        {
            _coinsPanelView = coinsPanelView;
            _soundManager = injector.Get<ISoundManager>();
            _inventoryManager = injector.Get<IInventoryManager>();
            _camerasManager = injector.Get<ICamerasManager>();
            // The amount still to be shown is the gap between real and visible coins, for example
            // 250 - 150 = 100.
            _coinsToAdd = _inventoryManager.Coins - _inventoryManager.VisibleCoins;
            
            _preferences = injector.Get<IAnimationSettingsManager>().GetSettings<CoinsAchievePreferences>();
        }

        protected override void Execute()
        {
            base.Execute();
            
            // The coin and indicator prefabs must be loaded before PrepareAnimationData and
            // AddIndicatorAnimationTasks fetch them by the same keys.
            PreloadAnimationPrefabs();
        }

        private void PreloadAnimationPrefabs()
        {
            var preloadAnimationPrefabTask = new global::Tasks.TaskParallel(new List<global::Tasks.ITask>
            {
                // Both loads run in parallel, and Complete fires once for the combined task.
                new PreloadPrefabTask(_prefabManager, "COININDICATOR", PrefabPriority.Normal),
                new PreloadPrefabTask(_prefabManager, "COIN", PrefabPriority.Normal),
            });
            preloadAnimationPrefabTask.Complete += OnAssetsPreloadedCallback;
            _scheduler.RunTask(preloadAnimationPrefabTask);
        }

        private void OnAssetsPreloadedCallback(global::Tasks.ITask task)
        {
            // Unsubscribes so the data is prepared only once per preload.
            task.Complete -= OnAssetsPreloadedCallback;
            PrepareAnimationData();
        }

        private void PrepareAnimationData()
        {
            _coins = GenerateRewardItems("COIN", _preferences.TotalCoinsCount);
            var initialStates = GenerateCoinsInitialStates();
            // Each target state is looked up later by its middle state, so the two dictionaries
            // are linked through the middle states.
            var targetStates = GenerateTargetTransitionStates(initialStates, _coinsPanelView.CoinPosition, _coinsPanelView.CoinScale);

            var coinIndex = 0;
            // Resets the visible total to its value before this reward, so the counter climbs from
            // there. For example, 250 - 100 = 150.
            var accumulatedCoins = _inventoryManager.Coins - _coinsToAdd;
            _inventoryManager.ForceSetVisualCoins(accumulatedCoins);

            AnimateRewardItemsParallel(_coins, initialStates, targetStates, () =>
            {
                // Runs once per landed coin. Every callback except the last adds an equal integer
                // share. With 7 coins and 100 to add, six callbacks add 14 each and reach 234. The
                // last callback adds nothing, and the exact total is set by ForceSyncCoins when
                // the task completes.
                if (coinIndex++ != _preferences.TotalCoinsCount - 1)
                {
                    accumulatedCoins += _coinsToAdd / _preferences.TotalCoinsCount;
                    _inventoryManager.ForceSetVisualCoins(accumulatedCoins);
                }
                
                _soundManager.Play(AudioNames.CoinDropSound);
                // The panel feedback and text refresh run for every coin, including the last.
                _coinsPanelView.AchieveCoin();
                _coinsPanelView.SetCoinsText($"{_inventoryManager.VisibleCoins}");
            });
            RunTask();
        }

        protected override void TaskCompletedCallback()
        {
            base.TaskCompletedCallback();
            
            // Brings the visible coins back in line with the real total after the stepped updates.
            _inventoryManager.ForceSyncCoins();
            
            ClearRewardItems(_coins);
        }

        /// <summary>
        /// Builds one entry per coin object, keyed by a start state and mapping to that coin's
        /// middle state.
        /// </summary>
        private Dictionary<AnimatedObjectState, AnimatedObjectState> GenerateCoinsInitialStates()
        {
            var statesDictionary = new Dictionary<AnimatedObjectState, AnimatedObjectState>();
            for (var i = 0; i < _coins.Count; i++)
            {
                // The footer point is in screen space and is converted with the UI camera. The
                // scatter below is added after conversion, so it is in world units.
                var initialPosition = _camerasManager.UICamera.ScreenToWorldPoint(ScreenAnimationUtils.CalculateScreenFooterPoint()); 
                // Random.Range(-s, s) on each axis. The default z scatter of 0 keeps every coin at
                // the same depth.
                initialPosition += new Vector3(Random.Range(-_preferences.InitialPositionScatter.x, _preferences.InitialPositionScatter.x),
                    Random.Range(-_preferences.InitialPositionScatter.y, _preferences.InitialPositionScatter.y),
                    Random.Range(-_preferences.InitialPositionScatter.z, _preferences.InitialPositionScatter.z));
                // Coins start at a quarter of the container scale and grow to half at the middle
                // point.
                var initialState = new AnimatedObjectState
                {
                    Position = initialPosition,
                    Scale = MapConsts.ScreenContainerScale / 4f,
                };

                // The preference offset is applied in screen space before conversion, which lifts
                // the middle point relative to the footer.
                var middlePosition = _camerasManager.UICamera.ScreenToWorldPoint(ScreenAnimationUtils.CalculateScreenFooterPoint() + _preferences.InitialPositionOffset );  
                middlePosition += new Vector3(Random.Range(-_preferences.MiddlePositionScatter.x, _preferences.MiddlePositionScatter.x),
                    Random.Range(-_preferences.MiddlePositionScatter.y, _preferences.MiddlePositionScatter.y),
                    Random.Range(-_preferences.MiddlePositionScatter.z, _preferences.MiddlePositionScatter.z));
                
                var middleState = new AnimatedObjectState
                {
                    Position = middlePosition,
                    Scale = MapConsts.ScreenContainerScale / 2, 
                };

                statesDictionary.Add(initialState, middleState);
            }

            return statesDictionary;
        }

        /// <summary>
        /// Builds one parallel block. Each coin gets its own queued chain: wait, fly to the middle,
        /// fly to the target, run the callback. The indicator chain, if enabled, runs alongside
        /// them. The built sequence is appended to the base task list and started by RunTask.
        /// </summary>
        private void AnimateRewardItemsParallel(List<GameObject> rewardItems, Dictionary<AnimatedObjectState, AnimatedObjectState> initialStates, Dictionary<AnimatedObjectState, AnimatedObjectState> targetStates, Action finishCallback = null)
            {
                var sequenceBuilder = new TaskSequenceBuilder();

                // Coins are paired with states by enumeration position, so rewardItems must have
                // at least as many entries as initialStates.
                var index = 0;
                var delay = 0f;
                
                sequenceBuilder.BeginParallel();
                
                if(_preferences.IsShowIndicator)
                    AddIndicatorAnimationTasks(sequenceBuilder);
                
                foreach (var pair in initialStates)
                {
                    sequenceBuilder.BeginQueued();
                    
                    // Staggers the start times. With a delay setting of 0.1 and 7 coins, the last
                    // coin starts after 0.6 seconds.
                    sequenceBuilder.Add(new TimerAsyncTaskBase(delay));
                    
                    sequenceBuilder.Add(new AnimateObjectTask(dox, rewardItems[index],
                        pair.Key, pair.Value,
                        _preferences.InitialAnimationDuration,
                        _preferences.InitialAnimationPositionCurve, _preferences.InitialAnimationScaleCurve));

                    sequenceBuilder.Add(new AnimateObjectTask(dox, rewardItems[index],
                        pair.Value, targetStates[pair.Value],
                        _preferences.FinalAnimationDuration,
                        _preferences.FinalAnimationPositionCurve, _preferences.FinalAnimationScaleCurve));
                    
                    // Runs on the main thread because the callback touches inventory, sound and
                    // UI.
                    sequenceBuilder.Add(new global::Tasks.ActionTask(finishCallback, global::Tasks.TaskThreadExecute.Main));

                    delay += _preferences.InitialAnimationDelay;

                    index++;

                    sequenceBuilder.EndQueued();
                }

                sequenceBuilder.EndParallel();
            
                _tasks.Add(sequenceBuilder.Build());
            }

        private void AddIndicatorAnimationTasks(TaskSequenceBuilder builder)
        {
            // Instantiated right away, but it starts at scale zero, so it stays invisible until
            // its chain animates it.
            var indicator = _prefabManager.Get("COININDICATOR", true, PrefabPriority.Normal).Instantiate();
            var label = indicator.GetComponentInChildren<TMPro.TextMeshPro>();
            // Shows the amount captured at construction, for example "+100".
            label.text = $"+{_coinsToAdd.ToString()}";
            
            var initialState = new AnimatedObjectState
                {
                    Position = _camerasManager.UICamera.ScreenToWorldPoint(ScreenAnimationUtils.CalculateScreenFooterPoint() + _preferences.InitialIndicatorPositionOffset),
                    Scale = Vector2.zero
                };
            
            var targetState = new AnimatedObjectState
                {
                    Position = _camerasManager.UICamera.ScreenToWorldPoint(ScreenAnimationUtils.CalculateScreenFooterPoint() + _preferences.FinalIndicatorPositionOffset),
                    Scale = MapConsts.ScreenContainerScale/ 2
                };

            indicator.transform.position = initialState.Position;
            indicator.transform.localScale = initialState.Scale;
            
            builder.BeginQueued();
            // Fades the label in over 0.1 seconds, moves and scales the indicator, fades it out,
            // then returns it to the prefab manager.
            builder.Add(new AnimateTextFadeTask(label, 0, 1, 0.1f));
            
            builder.Add(new AnimateObjectTask(dox, indicator,
                initialState, targetState,
                _preferences.IndicatorAnimationDuration,
                _preferences.IndicatorAnimationPositionCurve, _preferences.IndicatorAnimationScaleCurve));

            builder.Add(new AnimateTextFadeTask(label, 1, 0, 0.1f));
            
            builder.Add(new global::Tasks.ActionTask(() => _prefabManager.Release(indicator), global::Tasks.TaskThreadExecute.Main));
            
            builder.EndQueued();
        }
    }
}
