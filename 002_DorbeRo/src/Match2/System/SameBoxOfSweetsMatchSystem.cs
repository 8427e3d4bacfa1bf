/*
 * Lowers the gradation of each top-level SameBoxOfSweets that borders a match of its own color.
 * SameBoxOfSweetsFinalizationSystem then handles the change.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;

namespace Match2.System
{
    public class SameBoxOfSweetsMatchSystem : BaseReactiveSystem
    {
        public SameBoxOfSweetsMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity) => entity.hasColor && entity.hasCollisionAnimation && entity.collisionAnimation.TypeCollision == TypeCollision.none;

        protected override void Execute(List<GameEntity> entities)
        {
            // Nothing changes while a power-up plays or while the board holds a named input match.
            if (_services.GameBoardEvents.IsPlayPowerUp) return;
            if (_gameContext.gameBoardEntity.hasInputMatch && _gameContext.gameBoardEntity.inputMatch.NameMatch != NameMatch.None) return;
            // The whole batch is compared against the first matched entity's color.
            ElementColors elementColor = entities.FirstOrDefault().color.Value;
            
            var allEntities = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities();

            var boxOfSweetEntity = allEntities.Where(x => x.elementType.Value == ElementTypes.SameBoxOfSweets).ToList();

            foreach (var boxOfSweets in boxOfSweetEntity)
            {
                // Child cells are skipped, so each box is checked once through its top-level
                // entity.
                if(boxOfSweets.hasParent) continue;
                bool isNeighbor = _services.Match.IsNeighbor(boxOfSweets, entities);
                if (isNeighbor && boxOfSweets.elementColor.Value == elementColor)
                {
                    // The count drops by one per batch, however many matched pieces border the
                    // box.
                    boxOfSweets.ReplaceGradation(boxOfSweets.gradation.RemainingCount - 1);
                }
            }
        }
    }
}
