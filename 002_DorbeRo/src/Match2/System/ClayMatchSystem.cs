/*
 * Lowers clay when pieces next to it are destroyed. When Destroy is added to a coloured entity
 * whose collision animation type is none, every Clay or ClayEmpty tile that Match.IsNeighbor
 * reports as adjacent to the batch is marked as hit by a match, and its gradation drops by one. A
 * tile drops at most once per batch, however many destroyed pieces touch it. From 0 it reaches -1,
 * the value ClayLogicSystem.ValidateClay treats as destruction.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;

namespace Match2.System
{
    public class ClayMatchSystem : BaseReactiveSystem
    {
        private IGroup<GameEntity> _elementTypesGroup;

        public ClayMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _elementTypesGroup = _gameContext.GetGroup(GameMatcher.ElementType);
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
            var clays = ListPool<GameEntity>.Pop();
            var clayTiles = ListPool<GameEntity>.Pop();
            // Scans every entity with an element type, because clay has no group of its own here.
            _elementTypesGroup.GetEntities(clays);
            for (int i = 0; i < clays.Count; i++)
            {
                var entity = clays[i];
                if (entity.hasElementType && entity.elementType.Value == ElementTypes.Clay ||
                    entity.elementType.Value == ElementTypes.ClayEmpty)
                {
                    clayTiles.Add(entity);
                }
            }

            foreach (var element in clayTiles)
            {
                if (_services.Match.IsNeighbor(element, entities))
                {
                    // Sets the flag first so DestroyAnimation can tell a match-driven destruction
                    // and rotate a line-rocket child.
                    element.ReplaceClayGradation(true);
                    element.ReplaceGradation(element.gradation.RemainingCount - 1);
                }
            }

            ListPool<GameEntity>.Push(clays);
            ListPool<GameEntity>.Push(clayTiles);
        }
    }
}
