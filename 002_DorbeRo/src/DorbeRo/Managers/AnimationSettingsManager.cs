/*
 * Loads a fixed set of ScriptableObject preference assets from Resources and serves them by type.
 * Initialize calls Load, which builds one parallel task sequence with a load task for each type
 * and path pair in _map. Each task's callback stores its asset in _settingsCache under its type,
 * and the scheduler runs the sequence. GetSettings reads that cache, and UnLoad releases every
 * cached asset and empties it. Map only adds a pair to _map, so it affects later Load calls and
 * not assets already cached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Injection;
using Managers;
using MVC.Managers;
using Traveling;
using Traveling.Actions.Map;
using Traveling.Enumerators;
using Traveling.Gameplay.Match.Animations;
using Traveling.Managers.Environment.Onboarding.State;
using Traveling.Tasks.Map.Animations;
using UnityEngine;
using DorbeRo;
using ITaskScheduler = Tasks.ITaskScheduler;

namespace DorbeRo.Managers
{
    // === - Manager - ===

    public class AnimationSettingsManager : Manager, IAnimationSettingsManager
    {
        [Inject]
        private IManageableTaskScheduler _taskScheduler;

        /// <summary>
        /// Settings type to Resources path, one load task per entry.
        /// </summary>
        private readonly Dictionary<Type, string> _map = new Dictionary<Type, string>
        {
            {typeof(CoinsAchievePreferences), "UIElements/AchieveReward/Coins/CoinsAchievePreferences"},
            {typeof(BoostersAchievePreferences), "UIElements/AchieveReward/Boosters/BoostersAchievePreferences"},
            {typeof(MapStarsAchievePreferences), "UIElements/AchieveReward/Stars/StarsAchievePreferences"},
            {typeof(PostcardAchievePreferences), "UIElements/AchieveReward/Postcard/PostcardAchievePreferences"},
            {typeof(LevelAbilityAnimationPreferences), "Match2/LevelAbilityAnimationPreferences"},
            {typeof(GoalAnimationPreferences), "Match2/GoalAnimationPreferences"},
        };

        private Dictionary<Type, ScriptableObject> _settingsCache = new Dictionary<Type, UnityEngine.ScriptableObject>();

        protected override void Initialize()
        {
            base.Initialize();

            Load();
        }

        public void Load()
        {
            var builder = new TaskSequenceBuilder();
            builder.BeginParallel();

            foreach (var pair in _map)
            {
                // The callback captures this per-iteration copy, so each asset is stored under its
                // own type.
                var cachedPair = pair;

                builder.Add(new LoadFromResourcesTask(pair.Value, pair.Key, asset =>
                {
                    // Dictionary.Add throws on a type already cached, so Load must not run again
                    // before UnLoad has cleared the cache.
                    _settingsCache.Add(cachedPair.Key, (ScriptableObject)asset);
                }));
            }

            builder.EndParallel();

            _taskScheduler.ExecuteImmediately(builder.Build());
        }

        public void UnLoad()
        {
            foreach (var pair in _settingsCache)
            {
                Resources.UnloadAsset(pair.Value);
            }

            _settingsCache.Clear();
        }

        public void Map<TSettings>(string path) where TSettings : ScriptableObject
        {
            // Throws ArgumentException if the type is already mapped.
            _map.Add(typeof(TSettings), path);
        }

        public TSettings GetSettings<TSettings>() where TSettings : ScriptableObject
        {
            // The indexer throws KeyNotFoundException when the type was never loaded or the cache
            // was cleared by UnLoad.
            return _settingsCache[typeof(TSettings)] as TSettings;
        }
    }
}
