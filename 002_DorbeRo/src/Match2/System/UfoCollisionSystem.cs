/*
 * Keeps UFO elements out of collision animations: when one receives a CollisionAnimation, it is
 * removed again and the UFO is made movable.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class UfoCollisionSystem : BaseReactiveSystem
    {
        // Constructors
        public UfoCollisionSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }
        
        // Protected Methods
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.Ufo;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // The check is repeated because the component may have been removed between
                // collection and Execute.
                if (entity.hasCollisionAnimation)
                {
                    entity.RemoveCollisionAnimation();
                }
                entity.isMovable = true;
            }
        }
    }
}
