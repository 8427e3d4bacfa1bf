/*
 * Lowers the gradation of ColoredCrate elements next to a destroyed group, but only when every
 * item in the group matches the crate's color. It reacts to Destroy on colored entities whose
 * collision animation is none. Each decrement feeds ColoredCrateFinalizationSystem.
 */
using Entitas;
using Match2.Data;
using Match2.Services;
using System.Linq;
using System.Collections.Generic;

namespace Match2.System
{
    public class ColoredCrateMatchSystem : BaseReactiveSystem
    {
        
        public ColoredCrateMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {}

        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasColor && entity.hasCollisionAnimation && entity.collisionAnimation.TypeCollision == TypeCollision.none;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // A game-board input match with any name other than None makes this system skip the
            // whole batch.
            if (_gameContext.gameBoardEntity.hasInputMatch)
            {
                if (_gameContext.gameBoardEntity.inputMatch.NameMatch != NameMatch.None)
                {
                    return;
                }
            }

            GameEntity[] items = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities();
            GameEntity[] coloredCrates = items.Where(x => x.elementType.Value == ElementTypes.ColoredCrate).ToArray();
            foreach (var coloredCrate in coloredCrates)
            {
                if (_services.Match.IsNeighbor(coloredCrate, entities))
                {
                    // Example: three destroyed items, all of the crate's color, lower it by one;
                    // if even one item has another color, the crate is left as it is.
                    if (entities.All(x => x.color.Value == coloredCrate.elementColor.Value))
                    {
                        coloredCrate.ReplaceGradation(coloredCrate.gradation.RemainingCount - 1);
                    }
                }
            }
        }
    }
}
