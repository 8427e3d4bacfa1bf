/*
 * Does for ball elements what the additional-moves match does for its own elements: a destroyed
 * colored entity with collision type none marks each movable adjacent Ball with a
 * CollisionAnimation of type none, which the ball finalization system then collects.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;

namespace Match2.System
{
    public class BallMatchSystem : BaseReactiveSystem
    {
        public BallMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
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
            var simpleBallItems = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities()
                .Where(x => x.elementType.Value == Data.ElementTypes.Ball).ToArray();

            foreach (GameEntity e in simpleBallItems)
            {
                // IsNeighbor is checked against the whole batch of destroyed entities, so a ball
                // next to several of them is still marked once per pass.
                if (_services.Match.IsNeighbor(e, entities)
                && e.isMovable)
                {
                    e.ReplaceCollisionAnimation(TypeCollision.none);
                }
            }
        }
    }
}
