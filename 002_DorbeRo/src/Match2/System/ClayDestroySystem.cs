/*
 * Detaches the item position listener from clay entities being destroyed. It reacts to Destroy,
 * keeps only Clay or ClayEmpty entities whose Destroy flag is still set, and removes the listener
 * when present.
 */
using Entitas;
using Match2.Services;
using Match2.System;
using System.Collections.Generic;

namespace Match2.System
{
    public class ClayDestroySystem : BasePowerUpDestroySystem
    {
     
        public ClayDestroySystem(Contexts contexts, ServicesContext services) : base(contexts)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            // isDestroy is re-tested because the flag may have been cleared between collection and
            // execution.
            return entity.isDestroy && entity.hasElementType && (entity.elementType.Value == Data.ElementTypes.Clay || entity.elementType.Value == Data.ElementTypes.ClayEmpty);
        }

        protected override void Destroy(GameEntity entity)
        {
            // Entitas throws when removing a component the entity lacks, so the removal is
            // guarded.
            if (entity.hasItemPositionListener)
            {
                entity.RemoveItemPositionListener();
            }
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                Destroy(entity);
            }
        }
    }
}
