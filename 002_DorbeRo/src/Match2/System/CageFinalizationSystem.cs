/*
 * Updates a Cage after its Gradation component is removed. Every collected cage is made
 * interactive and immovable. If the cage has a gradation again, a count of zero or more runs
 * CageLogic.ValidateSkin as a task, and a negative count runs CageLogic.DestroyAnimation. A cage
 * with no gradation gets only the flag changes. The CageLogic instance is created and initialized
 * in the constructor.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Assets.Script.View.Prefab;
using Match2.Services;

namespace Match2.System
{
    public class CageFinalizationSystem : BaseReactiveSystem
    {
        private readonly CageLogic _cageLogic;
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public CageFinalizationSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
            _services = services;
            _cageLogic = new CageLogic();
            _cageLogic.InitializeSystem(contexts, services);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.Gradation.Removed()
                };
            }

            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.Cage;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                entity.isInteractive = true;
                entity.isMovable = false;
                ValidateClay(entity);
            }
        }

        private void ValidateClay(GameEntity entity)
        {
            if (entity.hasGradation)
            {
                // The threshold includes zero, so a cage at count 0 is still re-skinned, and
                // destruction starts only at -1. BigGoal destroys at 0.
                if (entity.gradation.RemainingCount >= 0)
                {
                    ExecuteTask(_cageLogic.ValidateSkin(entity));
                }
                else
                {
                    ExecuteTask(_cageLogic.DestroyAnimation(entity));
                }
            }
        }
    }
}
