/*
 * Plays an idle animation on some cages after a quiet spell. Any collected TouchItem pushes a
 * deadline CAGE_IDLE_DELAY seconds ahead. OnTick, subscribed in Initialize and removed in Cleanup,
 * waits until Time.time reaches that deadline, restarts it and animates a random selection of
 * cages.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using UnityEngine;

namespace Match2.System
{
    public class CageIdleSystem : BaseReactiveSystem
    {
        public const int CAGE_IDLE_DELAY = 2;
        /// <summary>
        /// Absolute Time.time value, not a countdown. Idle starts when the clock passes it.
        /// </summary>
        private float _delay;

        private IGroup<GameEntity> _cages;
        
        public CageIdleSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {

        }

        public override void Initialize()
        {
            base.Initialize();

            _cages = _gameContext.GetGroup(GameMatcher.Cage);
            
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
            _delay = Time.time + CAGE_IDLE_DELAY;
        }

        private void StartIdle()
        {
            if (_cages.count <= 0)
            {
                return;
            }
            
            // Both lists are borrowed from ListPool and pushed back at the end.
            var cages = _cages.GetEntities(ListPool<GameEntity>.Pop());
            var randomCages = ListPool<GameEntity>.Pop();

            // With more than 5 cages, a quarter are drawn (12 cages gives 3 draws). Otherwise one
            // draw per cage. Draws can repeat and duplicates are dropped, so fewer cages may
            // animate; 4 cages may yield anywhere from 1 to 4.
            var idleCage = cages.Count > 5 ? cages.Count / 4 : cages.Count;
            for (int i = 0; i < idleCage; i++)
            {
                GameEntity cage = cages[Random.Range(0, cages.Count)];
                if (!randomCages.Contains(cage))
                {
                    randomCages.Add(cage);
                }
            }

            foreach (var cage in randomCages)
            {
                if (!cage.hasGradation) continue;
                var view = _services.ItemViews.Pool.Get(cage) as Views.CageView;
                // The state name carries the count, so a cage at 2 plays "Idle2". Cages without a
                // gradation were skipped just above.
                view.Animation = "Idle" + cage.gradation.RemainingCount;
            }

            ListPool<GameEntity>.Push(cages);
            ListPool<GameEntity>.Push(randomCages);
        }
    }
}
