/*
 * Marks ColoredBall elements that sit next to a destroyed group of the same color. The whole batch
 * is skipped while a power-up plays. Otherwise it picks the ColoredBall elements whose element
 * color equals the first batch item's color. Those adjacent to the batch get collision animation
 * none.
 */
using Entitas;
using Match2.Data;
using Match2.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Match2.System
{
    public class ColoredBallMatchSystem : BaseReactiveSystem
    {
        
        public ColoredBallMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {}

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasColor && entity.hasCollisionAnimation && entity.collisionAnimation.TypeCollision == TypeCollision.none;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            GameEntity destroyItem = entities.FirstOrDefault();

            GameEntity[] items = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities();
            GameEntity[] coloredBals = items.Where(x => x.elementType.Value == ElementTypes.ColoredBall && x.hasElementColor && x.elementColor.Value == destroyItem.color.Value).ToArray();
            
            foreach (var coloredBall in coloredBals)
            {
                if (_services.Match.IsNeighbor(coloredBall, entities))
                {
                    // This sets the same collision value that this system's Filter looks for on
                    // destroyed items.
                    coloredBall.ReplaceCollisionAnimation(TypeCollision.none);
                }
            }
        }
    }
}
