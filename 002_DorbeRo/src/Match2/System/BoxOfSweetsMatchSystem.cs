/*
 * Counts hits on BoxOfSweets from matches. The color of the first destroyed item in the batch is
 * used for the whole batch. Each box that borders the destroyed items, as judged by
 * Match.IsNeighbor, and lists that color in ContainColors loses one gradation and records the
 * color as DestroyItemColor. The batch is skipped during power-ups and pending named input
 * matches, as in BigGoalMatchSystem.
 */
using System.Collections.Generic;
using Entitas;
using System.Linq;
using Match2.Services;

namespace Match2.System
{
    public class BoxOfSweetsMatchSystem : BaseReactiveSystem
    {
        public BoxOfSweetsMatchSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasColor && entity.hasCollisionAnimation
                                   && entity.collisionAnimation.TypeCollision ==
                                   TypeCollision.none;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_services.GameBoardEvents.IsPlayPowerUp || _gameContext.gameBoardEntity.hasInputMatch &&
                _gameContext.gameBoardEntity.inputMatch.NameMatch != NameMatch.None)
            {
                return;
            }
            
            GameEntity selectedEntity = null;
            foreach (var item in entities)
            {
                // Only the first collected entity's color is used, even when the batch mixes
                // colors.
                selectedEntity = item;
                break;
            }

            var selectedEntityColors = selectedEntity.color.Value;
            var items = _gameContext.GetGroup(GameMatcher.ElementType)
                .GetEntities();
            var boxes = items.Where(x => x.elementType.Value == Data.ElementTypes.BoxOfSweets).ToList();
            // Starts at Rnd. After the first decrement it holds the batch color, so a box whose
            // DestroyItemColor already equals it is skipped. This keeps a parent reached through
            // several child cells from losing more than one gradation per batch.
            var checkColor = Data.ElementColors.Rnd;
            foreach (var item in boxes)
            {
                var box = item;
                if (item.hasParent)
                {
                    // Neighbor tests and decrements apply to the parent entity, which holds the
                    // box state.
                    box = item.parent.Value;
                }

                if (checkColor == box.boxOfSweets.DestroyItemColor)
                {
                    continue;
                }

                var isNeighbor = _services.Match.IsNeighbor(box, entities);
                
                if (isNeighbor && box.boxOfSweets.ContainColors.Contains(selectedEntityColors))
                {
                    checkColor = selectedEntityColors;
                    box.boxOfSweets.DestroyItemColor = selectedEntityColors;
                    box.ReplaceGradation(box.gradation.RemainingCount - 1); 
                }
            }
        }
    }
}
