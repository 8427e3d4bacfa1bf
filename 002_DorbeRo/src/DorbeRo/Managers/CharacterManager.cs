/*
 * Spawns a UI character from a pooled prefab, places it under a given parent, and drives its
 * animations and skin. Spawn records the placement, then StartSpawn either instantiates from the
 * cached prefab or subscribes to the load event and starts a prefab request; when that request
 * completes, the load event fires and StartSpawn runs again. Despawn returns the instance to the
 * prefab manager and aborts a pending skin timer. SetSkin delays the skin change through the task
 * scheduler and applies it only if a character exists when the timer completes. Spawn, despawn,
 * load and animation are each announced through their own listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using Casino.Managers;
using Entitas;
using Injection;
using Managers;
using MVC.Unity;
using Tasks;
using Traveling.Enumerators;
using Tweeners;
using UnityEngine;
using Task = Tasks.Task;

namespace DorbeRo.Managers
{
    public class CharacterManager : Manager, ICharacterManager
    {
        [Inject] private IManageableTaskScheduler _manageableTaskScheduler;
        [Inject] private CharacterAnimationConfiguration _configuration;
        [Inject] private UILinkStorageManager _uiLinkStorageManager;
        [Inject] private IPrefabManager _prefabManager;

        /// <summary>
        /// Backs OnLoad; SetTarget raises it whether or not the prefab request failed.
        /// </summary>
        readonly OneListener _loadListener = new OneListener();
        readonly OneListener _spawnListener = new OneListener();
        readonly OneListener _despawnListener = new OneListener();
        readonly OneListener<CharacterAnimationType> _animationListener = new OneListener<CharacterAnimationType>();

        private Character Character { get; set; }
        /// <summary>
        /// Cached prefab result; stays null after a failed load, so the next spawn requests the
        /// prefab again.
        /// </summary>
        private PrefabResult Prefab { get; set; }

        private Transform Parent { get; set; }
        private Vector3 Position { get; set; }
        private float Scale { get; set; }

        /// <summary>
        /// True while a prefab request is in flight, so a spawn made before it completes waits on
        /// OnLoad instead of starting a second request.
        /// </summary>
        private bool IsLoading { get; set; }

        private Task SkinTask { get; set; }
        private string SkinName { get; set; }

        public event Action OnLoad
        {
            add => _loadListener.Add(value);
            remove => _loadListener.Remove(value);
        }

        public event Action OnSpawned
        {
            add => _spawnListener.Add(value);
            remove => _spawnListener.Remove(value);
        }

        public event Action OnDespawned
        {
            add => _despawnListener.Add(value);
            remove => _despawnListener.Remove(value);
        }

        public event Action<CharacterAnimationType> OnAnimation
        {
            add => _animationListener.Add(value);
            remove => _animationListener.Remove(value);
        }

        /// <summary>
        /// Placement is stored before StartSpawn because, when the prefab is not yet loaded,
        /// StartSpawn runs later from the load callback and reads these properties then.
        /// </summary>
        public void Spawn(Vector3 position, Transform parent, float scale = 1)
        {
            Parent = parent;
            Position = position;
            Scale = scale;

            StartSpawn();
        }

        /// <summary>
        /// Detaches and deactivates the instance before releasing it to the prefab manager, and
        /// clears Character so later animation and skin calls do nothing. The despawn event fires
        /// even when nothing was spawned.
        /// </summary>
        public void Despawn()
        {
            if (Character != null)
            {
                Character.transform.SetParent(null);
                Character.SetActive(false);
                _prefabManager.Release(Character.gameObject);
                Character = null;
            }

            if (SkinTask != null)
            {
                SkinTask.Abort();
            }

            _despawnListener.Invoke();
        }

        /// <summary>
        /// An unknown type yields an empty list. If an Exit entry matches the character's current
        /// AnimationName, the method returns without changing anything or raising the event;
        /// otherwise all Set entries are applied first, then Add entries, each in configuration
        /// order. The animation event fires even when no character is spawned.
        /// </summary>
        public void PlayAnimation(CharacterAnimationType type)
        {
            var animatable = _configuration.Get(type) ?? new List<CharacterAnimationEntity>();

            var exit = animatable.FirstOrDefault(x =>
                x.Action == CharacterActionType.Exit);

            if (exit != null && Character != null && Character.AnimationName == exit.Name)
            {
                return;
            }

            var setActions = animatable.FindAll(x =>
                x.Action == CharacterActionType.Set);
            foreach (var set in setActions)
            {
                if (Character != null)
                {
                    Character.SetAnimation(set.Name, set.Loop);
                }
            }

            var addActions = animatable.FindAll(x =>
                x.Action == CharacterActionType.Add);
            foreach (var add in addActions)
            {
                if (Character != null)
                {
                    Character.AddAnimation(add.Name, add.Loop);
                }
            }

            _animationListener.Invoke(type);
        }

        /// <summary>
        /// SkinName is read only when the timer completes, so a later SetSkin call made before then
        /// changes which skin the earlier timer applies.
        /// </summary>
        public void SetSkin(string skinName, float delay = 0)
        {
            SkinName = skinName;
            SkinTask = new TimerAsyncTaskBase(delay, 0f);
            SkinTask.Complete += SkinTaskOnComplete;
            _manageableTaskScheduler.ExecuteImmediately(SkinTask);
        }

        /// <summary>
        /// If the result is already complete, SetTarget runs synchronously here; otherwise
        /// IsLoading is raised and SetTarget waits for COMPLETE.
        /// </summary>
        private void LoadCharacter()
        {
            var result = _prefabManager.Get(
                "CHARACTERUI",
                false,
                PrefabPriority.Normal);

            if (result.IsCompleted)
            {
                SetTarget(result);
            }
            else
            {
                IsLoading = true;
                result.COMPLETE += SetTarget;
            }
        }

        private void SetTarget(PrefabResult result)
        {
            // Unsubscribing first means a result is handled once, whether it arrived synchronously
            // or through COMPLETE.
            result.COMPLETE -= SetTarget;

            IsLoading = false;

            if (!result.IsError)
            {
                Prefab = result;
            }

            _loadListener.Invoke();
        }

        /// <summary>
        /// With no cached prefab this only subscribes OnLoadPrefab and, if no load is running,
        /// starts one; instantiation then happens on the next pass.
        /// </summary>
        private void StartSpawn()
        {
            if (Prefab == null)
            {
                OnLoad += OnLoadPrefab;

                if (!IsLoading)
                {
                    LoadCharacter();
                }

                return;
            }

            var assembly = Prefab.Instantiate();
            if (assembly != null)
            {
                Character = assembly.GetComponent<Character>();
                if (Character != null)
                {
                    // Registers the parent under the Character link key before the instance is
                    // attached to it.
                    _uiLinkStorageManager.Link(UILinkKey.Character, Parent);
                    Character.transform.SetParent(Parent, false);
                    Character.RectTransform.localPosition = Vector3.zero;
                    Character.RectTransform.anchoredPosition = Position;
                    // For Scale = -1 this gives (-1, 1, -1): the character is mirrored
                    // horizontally but never flipped upside down.
                    Character.RectTransform.localScale = new Vector3(
                        Scale,
                        Mathf.Abs(Scale),
                        Scale); // we need to support negative scale for mirrored left and right character

                    Character.SetActive(true);
                    Character.Skeleton.enabled = true;

                    _spawnListener.Invoke();
                }
            }
        }

        /// <summary>
        /// Unsubscribes before calling StartSpawn, because StartSpawn subscribes again if the
        /// prefab is still missing.
        /// </summary>
        private void OnLoadPrefab()
        {
            OnLoad -= OnLoadPrefab;

            StartSpawn();
        }

        /// <summary>
        /// If no character is spawned when the timer ends, the stored skin is not applied.
        /// </summary>
        private void SkinTaskOnComplete(ITask task)
        {
            task.Complete -= SkinTaskOnComplete;

            if (Character != null)
            {
                Character.SetSkin(SkinName);
            }
        }
    }
}
