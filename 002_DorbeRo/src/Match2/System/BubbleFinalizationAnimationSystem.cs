/*
 * Pops bubbles under items that are being destroyed. It collects entities when Destroy,
 * ForceDestroy or CollisionAnimation is added, keeps those with a color or a power-up, and hands
 * them to a BubleLogicSystem it creates and initializes itself.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class BubbleFinalizationAnimationSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Owned by this system and initialized with the same contexts and services. Its Init must
        /// run before CheckDestroyBuble is called.
        /// </summary>
        private readonly BubleLogicSystem _bubleLogicSystem;
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public BubbleFinalizationAnimationSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
            var entities = new List<GameEntity>();
            IGroup<GameEntity> group = _gameContext.GetGroup(GameMatcher.Bubble);
            group.GetEntities(entities);
            _bubleLogicSystem = new BubleLogicSystem();
            _bubleLogicSystem.InitializeSystem(contexts, services);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.Destroy.Added(),
                    GameMatcher.ForceDestroy.Added(),
                    GameMatcher.CollisionAnimation.Added()
                };
            }

            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Bubble entities themselves have neither component, so the collision animation
            // BubleLogicSystem sets on them does not loop back into this filter.
            return entity.hasColor || entity.hasPowerUp;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (entities.Count == 0)
            {
                return;
            }

            _bubleLogicSystem.CheckDestroyBuble(entities);
        }
    }
}
