/*
 * When a colored match is destroyed, marks every GeneratorBubble adjacent to a matched entity with
 * a none-type CollisionAnimation. That component is what GeneratorBubbleCollizionSystem reacts to
 * in order to spawn bubbles.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;

namespace Match2.System.Generator
{
    public class GeneratorBubbleMatchSystem : BaseReactiveSystem
    {
        private IGroup<GameEntity> _elementTypesGroup;

        public GeneratorBubbleMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _elementTypesGroup = _gameContext.GetGroup(GameMatcher.ElementType);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Matched pieces are colored entities with a none-type CollisionAnimation; any one of
            // the three position components is enough.
            return entity.hasColor && entity.hasCollisionAnimation && entity.collisionAnimation.TypeCollision == TypeCollision.none
                      && (entity.hasItemPosition || entity.hasItemPreviousPosition || entity.hasItemLocalPosition);
        }

        protected override void Execute(List<GameEntity> entities)
        {
            var elementEntities = ListPool<GameEntity>.Pop();
            var generatorEntities = ListPool<GameEntity>.Pop();

            _elementTypesGroup.GetEntities(elementEntities);
            foreach (var element in elementEntities)
                if (element.elementType.Value == ElementTypes.GeneratorBubble)
                    generatorEntities.Add(element);

            foreach (var element in generatorEntities)
                if (_services.Match.IsNeighbor(element, entities))
                    element.ReplaceCollisionAnimation(TypeCollision.none);

            ListPool<GameEntity>.Push(generatorEntities);
            ListPool<GameEntity>.Push(elementEntities);
        }
    }
}
