/*
 * Plays random idle animations on the ClayAim elements inside clays after a stretch with no
 * touches. OnTick, driven by the services' TickManager, compares Time.time with a deadline set 5
 * seconds ahead, and every collected touch pushes the deadline back. When the deadline passes it
 * is reset, any running idle task is aborted, and a new StartIdle coroutine is scheduled on the
 * main thread. StartIdle picks a random subset of clays holding a ClayAim child and animates each
 * idle preview after a random wait.
 */
using Entitas;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;
using ITask = Tasks.ITask;

namespace Match2.System
{
    public class ClayIdleAnimationSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Seconds of inactivity before an idle pass; also used in the subset size formula below.
        /// </summary>
        private const int ClayIdleDelay = 5;
        private float _delay;
        private IGroup<GameEntity> _clays;
        /// <summary>
        /// The running idle task, aborted before a new one starts so two idle passes never overlap.
        /// </summary>
        private ITask _random;
        
        public ClayIdleAnimationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _clays = _gameContext.GetGroup(GameMatcher.ClayNeighborsModel);
            ResetTimer();
            // Subscribed on Initialize and removed in Cleanup.
            _services.Timer.TickManager.TICK += OnTick;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            _services.Timer.TickManager.TICK -= OnTick;
        }

        private void OnTick()
        {
            if (Time.time < _delay)
            {
                return;
            }
            
            ResetTimer();
            if (_random != null)
            {
                _random.Abort();
                _random = null;
            }
            _random = _services.Task.TaskScheduler.Execute(StartIdle(), TaskThreadExecute.Main);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Any entity gaining TouchItem counts as activity.
            return true;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            ResetTimer();
        }

        private void ResetTimer()
        {
            _delay = Time.time + ClayIdleDelay;
        }

        private IEnumerator StartIdle()
        {
            if (_clays.count > 0)
            {
                var allClays = _clays.GetEntities(ListPool<GameEntity>.Pop());
                var claysWithChild = ListPool<GameEntity>.Pop();
                var randomAnimatedItems = ListPool<GameEntity>.Pop();
                
                foreach (var clay in allClays)
                {
                    if (clay.hasChild && clay.child.Value.Type == ElementTypes.ClayAim)
                    {
                        claysWithChild.Add(clay);
                    }
                }

                // With 12 qualifying clays this gives 12 / 4 = 3 draws; with 5 or fewer, one draw
                // per clay.
                var randomElementCount = claysWithChild.Count > ClayIdleDelay ? claysWithChild.Count / (ClayIdleDelay - 1) : claysWithChild.Count;
                for (int i = 0; i < randomElementCount; i++)
                {
                    // Draws are made with replacement, and duplicates are skipped below, so fewer
                    // clays than drawn may animate.
                    var item = claysWithChild[Random.Range(0, claysWithChild.Count)];
                    if (!randomAnimatedItems.Contains(item))
                    {
                        randomAnimatedItems.Add(item);
                    }
                }
                
                foreach (var animatedItem in randomAnimatedItems)
                {
                    var clayView = _services.ItemViews.Pool.Get(animatedItem) as ClayView;
                    
                    if (clayView != null)
                    {
                        var crabView = clayView.PreviewElement;
                        
                        if (crabView != null && !crabView.IsAnimationPlay)
                        {
                            // Random.Range with int bounds gives 1 to 999 here, waited before each
                            // animation.
                            yield return new TaskWait(Random.Range(1, 1000));
                            // The exclusive int upper bound picks "Idle1", "Idle2" or "Idle3".
                            crabView.Animation = "Idle" + Random.Range(1, 4);
                        }
                    }
                }
                
                // The pooled lists are returned only when the coroutine runs to this point.
                ListPool<GameEntity>.Push(allClays);
                ListPool<GameEntity>.Push(claysWithChild);
                ListPool<GameEntity>.Push(randomAnimatedItems);
            }
            
            yield return null;
        }
    }
}
