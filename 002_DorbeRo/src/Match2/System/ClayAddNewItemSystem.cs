/*
 * Revalidates clay tiles whenever a Clay or ClayEmpty entity gains its element type.
 * ClayValidationService is called once per collected batch, however many entities arrived.
 */
using Entitas;
using Match2.Services;
using System.Collections.Generic;

namespace Match2.System
{
    public class ClayAddNewItemSystem : BaseReactiveSystem
    {

        /// <summary>
        /// Built on the first GetTrigger call and reused afterwards.
        /// </summary>
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public ClayAddNewItemSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services) 
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                 _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                    {
                        GameMatcher.ElementType.Added(),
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
            // The collected entities are not passed on; the service is called once for the whole
            // batch.
            _services.ClayValidationService.ValidateTile();
        }
    }
}
