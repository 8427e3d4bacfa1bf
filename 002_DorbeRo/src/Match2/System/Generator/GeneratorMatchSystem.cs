/*
 * Makes destruction of coloured elements whose collision type is none reach generators: every
 * generator next to any of them gets a CollisionAnimation of type none, which
 * GeneratorCollizionSystem then processes.
 */
using System.Collections.Generic;
using System.Linq;
using Match2.Data;
using Match2.Models;
using Match2.Services;
using Match2.Views;
using UnityEngine;

namespace Match2.System.Generator
{
    public class GeneratorMatchSystem : BaseReactiveSystem
    {
        public GeneratorMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            return Entitas.CollectorContextExtension.CreateCollector<GameEntity>(context, GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasColor && entity.hasCollisionAnimation &&
                   entity.collisionAnimation.TypeCollision == TypeCollision.none;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            GameEntity[] generatorsArray = _gameContext.GetGroup(GameMatcher.ElementType)
                .GetEntities().Where(x => x.elementType.Value == ElementTypes.Generator).ToArray();
            foreach (var generator in generatorsArray)
            {
                if (_services.Match.IsNeighbor(generator, entities))
                {
                    // Unlike FireworksMatchSystem there is no input-match check here. A generator
                    // touching several destroyed elements is still updated only once per batch.
                    generator.ReplaceCollisionAnimation(TypeCollision.none);
                }
            }
        }
    }
}
