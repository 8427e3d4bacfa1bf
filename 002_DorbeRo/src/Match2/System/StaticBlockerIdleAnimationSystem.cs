/*
 * Plays an occasional idle flutter on a random few static blockers once no TouchItem change has
 * happened for two seconds. Initialize builds the group and subscribes OnTick to the timer
 * service, and Cleanup unsubscribes it. Any TouchItem change pushes the deadline back. Each tick
 * past the deadline restarts the timer and plays one round.
 */
using System.Collections.Generic;

using Entitas;

using UnityEngine;
using Match2.Services;
using Match2.Views;
using Match2.Data;

namespace Match2.System
{
    public class StaticBlockerIdleAnimationSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Seconds without touch activity between idle rounds.
        /// </summary>
        public const int STATIC_BLOCKER_IDLE_DELAY = 2;

        /// <summary>
        /// Time.time at which the next idle round may start.
        /// </summary>
        private float _delay;
        private IGroup<GameEntity> _staticBlockers;

        public StaticBlockerIdleAnimationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // The group is assigned before the tick handler is subscribed, so OnTick never runs
            // without it.
            _staticBlockers = _gameContext.GetGroup(GameMatcher.StaticBlocker);

            ResetTimer();
            _services.Timer.TickManager.TICK += OnTick;
        }

        public override void Cleanup()
        {
            base.Cleanup();

            _services.Timer.TickManager.TICK -= OnTick;
        }

        private void OnTick()
        {
            if (Time.time < _delay) return;

            ResetTimer();
            StartIdle();
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Every TouchItem change counts as activity, whatever the entity.
            return true;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            ResetTimer();
        }

        private void ResetTimer()
        {
            _delay = Time.time + STATIC_BLOCKER_IDLE_DELAY;
        }
        private void StartIdle()
        {
            if (_staticBlockers.count <= 0) return;

            var staticBlockers = _staticBlockers.GetEntities(ListPool<GameEntity>.Pop());
            var staticBlockersTwicePer = ListPool<GameEntity>.Pop();
            var targetEntities = ListPool<GameEntity>.Pop();
            foreach (var parent in staticBlockers)
            {
                // Only blockers at count 0 or 1 are eligible; every StaticBlocker entity is
                // expected to carry Gradation here.
                if (parent.gradation.RemainingCount >= 0 && parent.gradation.RemainingCount < 2)
                {
                    staticBlockersTwicePer.Add(parent);
                }
            }
            // With more than 5 candidates, a quarter rounded down is drawn (9 gives 2); with 5 or
            // fewer, that many draws are made (4 gives 4).
            var numberStaticBlocker = staticBlockersTwicePer.Count > 5 ? staticBlockersTwicePer.Count / 4 : staticBlockersTwicePer.Count;
            for (var i = 0; i < numberStaticBlocker; i++)
            {
                // Draws are with replacement and repeats are dropped, so fewer blockers than drawn
                // may animate.
                var targetEntity = staticBlockersTwicePer[Random.Range(0, staticBlockersTwicePer.Count)];
                if (!targetEntities.Contains(targetEntity))
                {
                    targetEntities.Add(targetEntity);
                }
            }
            foreach (var entity in targetEntities)
            {
                var view = _services.ItemViews.Pool.Get(entity) as ButterflyView;
                if (view != null)
                {
                    var animator = view.Butterflyes;
                    // The int Range returns 0 or 1, tilting the butterflies by +12 or -12 degrees
                    // with equal odds.
                    var number = Random.Range(0, 2);
                    animator.transform.localRotation = Quaternion.Euler(0, 0, number > 0 ? 12 : -12);
                    PlayAnimation(animator);
                    // The speed is set after the restart, to a random value between 0.9 and 1.8
                    // for each animated blocker.
                    animator.speed = Random.Range(0.9f, 1.8f);
                }
            }

            ListPool<GameEntity>.Push(staticBlockers);
            ListPool<GameEntity>.Push(staticBlockersTwicePer);
            ListPool<GameEntity>.Push(targetEntities);
        }

        private void PlayAnimation(Animator animator)
        {
            if (animator.gameObject.activeSelf)
            {
                animator.Rebind();
                animator.Play("Idle", -1, 0f);
                animator.Update(0f);
            }
            else
            {
                animator.StopPlayback();
            }
        }
    }
}
