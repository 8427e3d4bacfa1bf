/*
 * Sets off additional-moves elements next to a plain match. When colored entities are destroyed
 * with collision type none, every movable AdditionalMoves element that Match.IsNeighbor reports as
 * adjacent to any of them gets a CollisionAnimation of type none, which the additional-moves
 * finalization system collects.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;

namespace Match2.System
{
    public class AdditionalMovesMatchSystem : BaseReactiveSystem
    {
        public AdditionalMovesMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game,
            services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasColor && entity.hasCollisionAnimation &&
                   entity.collisionAnimation.TypeCollision == TypeCollision.none;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // Scans every element on the board, not just the collected entities, which only serve
            // as the neighbor set.
            GameEntity[] entities1 = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities();
            GameEntity[] additionalMovesEntities = entities1.Where(x =>
                x.elementType.Value == ElementTypes.AdditionalMoves).ToArray();
            foreach (GameEntity entity in additionalMovesEntities)
            {
                if (_services.Match.IsNeighbor(entity, entities)
                    && entity.isMovable)
                {
                    entity.ReplaceCollisionAnimation(TypeCollision.none);
                }
            }
        }
    }
}
