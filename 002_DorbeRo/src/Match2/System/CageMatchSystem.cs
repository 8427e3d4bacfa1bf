/*
 * Lowers cage gradations after a match. It reacts to entities gaining Destroy that have a color
 * and a collision animation of type none. For each cage on the board that neighbours any of those
 * entities, it reduces the cage's remaining count by one.
 */
using Entitas;
using Match2.Services;
using System.Collections.Generic;
using System.Linq;

namespace Match2.System
{
    public class CageMatchSystem : BaseReactiveSystem
    {

        public CageMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services) { }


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
			var cageItems = _gameContext.GetGroup(GameMatcher.ElementType);
			// The ElementType group holds every typed board element, so it is narrowed to cages
			// here.
			var cages = cageItems.GetEntities().Where(x => x.elementType.Value == Data.ElementTypes.Cage).ToArray();
            
            foreach (var cage in cages)
            {
                if (_services.Match.IsNeighbor(cage, entities))
                {
                    // IsNeighbor is checked once per cage per batch. A cage touching several
                    // destroyed entities still loses only one per batch.
                    cage.ReplaceGradation( cage.gradation.RemainingCount - 1);
                }
            }
        }
    }
}
