/*
 * Lowers the gradation of ColoredBall2 elements that sit next to a destroyed group of the same
 * color. It reacts to Destroy on colored entities whose collision animation is none and takes the
 * color of the first entity in the batch. It then gathers the ColoredBall2 elements with that
 * element color and lowers each one the match service reports as a neighbor of the batch.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using System.Linq;

namespace Match2.System
{
    public class ColoredBall2MatchSystem : BaseReactiveSystem
    {
        public ColoredBall2MatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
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
            // Nothing is lowered while a power-up is playing.
            if (_services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            List<GameEntity> coloredBall2 = ListPool<GameEntity>.Pop();
            GameEntity destoryItem = entities.FirstOrDefault();

            GameEntity[] items = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities();
            foreach (var item in items)
            {
                if (item.elementType.Value == ElementTypes.ColoredBall2
                    && item.hasElementColor
                    && item.elementColor.Value == destoryItem.color.Value)
                {
                    coloredBall2.Add(item);
                }
            }

            foreach (var item in coloredBall2)
            {
                if (_services.Match.IsNeighbor(item, entities))
                {
                    // The replace feeds ColoredBall2FinalizationSystem; for example, 1 becomes 0
                    // and the ball is then destroyed.
                    item.ReplaceGradation(item.gradation.RemainingCount-1);
                }
            }

            // The pooled list goes back to ListPool so the next batch can reuse it.
            ListPool<GameEntity>.Push(coloredBall2);
        }
    }
}
