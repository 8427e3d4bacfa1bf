/*
 * When a colored match is destroyed and no named input match is on the board, lowers by one the
 * gradation of every StaticBlocker bordering a matched entity. StaticBlockerFinalizationSystem
 * then reacts to that replacement.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;

namespace Match2.System
{
    public class StaticBlockerMatchSystem : BaseReactiveSystem
    {
        public StaticBlockerMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {

        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity) => entity.hasColor && entity.hasCollisionAnimation && entity.collisionAnimation.TypeCollision == TypeCollision.none;

        protected override void Execute(List<GameEntity> entities)
        {
            // Batches that come with a named input match on the board leave the blockers untouched
            // here.
            if (_gameContext.gameBoardEntity.hasInputMatch && _gameContext.gameBoardEntity.inputMatch.NameMatch != NameMatch.None) return;
            var group = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities();
            // A new array of all elements is built on each batch and narrowed to StaticBlocker
            // entries.
            var staticBlockerEntities = group.Where(x => x.elementType.Value == ElementTypes.StaticBlocker).ToArray();
            foreach (var staticBlocker in staticBlockerEntities)
            {
                var isNeighbor = _services.Match.IsNeighbor(staticBlocker, entities);
                if (isNeighbor)
                {
                    // The count drops by one per batch, however many matched pieces border the
                    // blocker.
                    staticBlocker.ReplaceGradation(staticBlocker.gradation.RemainingCount - 1);
                }
            }
        }
    }
}
