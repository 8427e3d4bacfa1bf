/*
 * Finalizes clay tiles whose Gradation component is removed. Each Clay or ClayEmpty entity losing
 * it becomes interactive again and is passed to ValidateClay on a ClayLogicSystem instance that
 * this system owns.
 */
using Entitas;
using Match2.Services;
using Match2.System;
using System.Collections.Generic;

namespace Match2.System
{
    public class ClayFinalizationSystem : BaseReactiveSystem
    {
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        private readonly ClayLogicSystem _clayLogic;

        public ClayFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            // This system creates and initializes its own logic instance with the same contexts
            // and services it receives.
            _clayLogic = new ClayLogicSystem();
            _clayLogic.InitializeSystem(contexts, services);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.Gradation.Removed(),
                };

            }

            return Entitas.CollectorContextExtension.CreateCollector(context, _triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && (entity.elementType.Value == Data.ElementTypes.Clay || entity.elementType.Value == Data.ElementTypes.ClayEmpty);
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // Interactivity is restored before validation runs.
                entity.isInteractive = true;
                _clayLogic.ValidateClay(entity);
            }
        }
    }
}
