/*
 * Counts hits on BigGoals from matches of ordinary colored items. For each BigGoal cell, it checks
 * whether a destroyed item in this batch previously sat directly to its right, below, left or
 * above, in that order. On the first hit it lowers the gradation by one, on the parent entity if
 * the cell has one, and moves on to the next cell. Each cell adds at most one decrement per batch,
 * but a parent reached through several of its cells can lose more than one.
 * BigGoalFinalizationSystem then reacts to the changed gradation.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class BigGoalMatchSystem : BaseReactiveSystem
    {
        public BigGoalMatchSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Only colored items destroyed without a collision type count as match hits.
            return entity.hasColor && entity.hasCollisionAnimation
                                   && entity.collisionAnimation.TypeCollision ==
                                   TypeCollision.none;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // && binds tighter than ||, so the batch is skipped when a power-up is playing, or
            // when an input match is present and its name is not None.
            if (_services.GameBoardEvents.IsPlayPowerUp || _gameContext.gameBoardEntity.hasInputMatch &&
                _gameContext.gameBoardEntity.inputMatch.NameMatch != NameMatch.None)
            {
                return;
            }

            // Child cells of a multi-cell goal also carry the BigGoal element type, which is why
            // the parent check below is needed.
            var items = _gameContext.GetGroup(GameMatcher.ElementType)
                .GetEntities();
            var bigGoals = items.Where(x => x.elementType.Value == Data.ElementTypes.BigGoal).ToArray();
            foreach (var bigGoal in bigGoals)
            {
                // Matching uses itemPreviousPosition, the place the destroyed item occupied. For
                // example, a goal cell at (3,5) is hit by an item that was at (4,5).
                var entity = entities.Find(x =>
                    x.hasItemPreviousPosition &&
                    x.itemPreviousPosition.Value.x == bigGoal.itemPosition.Value.x + 1 &&
                    x.itemPreviousPosition.Value.y == bigGoal.itemPosition.Value.y);
                if (entity != null)
                {
                    if (bigGoal.hasParent)
                    {
                        // There is no lower bound here, so a count of 0 becomes -1. The
                        // finalization system clamps it to 0 when scoring.
                        bigGoal.parent.Value.ReplaceGradation(bigGoal.parent.Value.gradation.RemainingCount - 1);
                    }
                    else
                    {
                        bigGoal.ReplaceGradation(bigGoal.gradation.RemainingCount - 1);
                    }

                    // Skips the other directions so one cell cannot be decremented twice for the
                    // same batch.
                    continue;
                }

                entity = entities.Find(x =>
                    x.hasItemPreviousPosition &&
                    x.itemPreviousPosition.Value.x == bigGoal.itemPosition.Value.x &&
                    x.itemPreviousPosition.Value.y == bigGoal.itemPosition.Value.y + 1);
                if (entity != null)
                {
                    if (bigGoal.hasParent)
                    {
                        bigGoal.parent.Value.ReplaceGradation(bigGoal.parent.Value.gradation.RemainingCount - 1);
                    }
                    else
                    {
                        bigGoal.ReplaceGradation(bigGoal.gradation.RemainingCount - 1);
                    }

                    continue;
                }


                entity = entities.Find(x =>
                    x.hasItemPreviousPosition &&
                    x.itemPreviousPosition.Value.x == bigGoal.itemPosition.Value.x - 1 &&
                    x.itemPreviousPosition.Value.y == bigGoal.itemPosition.Value.y);
                if (entity != null)
                {
                    if (bigGoal.hasParent)
                    {
                        bigGoal.parent.Value.ReplaceGradation(bigGoal.parent.Value.gradation.RemainingCount - 1);
                    }
                    else
                    {
                        bigGoal.ReplaceGradation(bigGoal.gradation.RemainingCount - 1);
                    }

                    continue;
                }

                // This is the last direction, so no continue is needed.
                entity = entities.Find(x =>
                    x.hasItemPreviousPosition &&
                    x.itemPreviousPosition.Value.x == bigGoal.itemPosition.Value.x &&
                    x.itemPreviousPosition.Value.y == bigGoal.itemPosition.Value.y - 1);
                if (entity != null)
                {
                    if (bigGoal.hasParent)
                    {
                        bigGoal.parent.Value.ReplaceGradation(bigGoal.parent.Value.gradation.RemainingCount - 1);
                    }
                    else
                    {
                        bigGoal.ReplaceGradation(bigGoal.gradation.RemainingCount - 1);
                    }
                }
            }
        }
    }
}
