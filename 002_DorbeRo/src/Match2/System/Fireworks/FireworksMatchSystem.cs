/*
 * Turns destruction of coloured elements whose collision type is none into fireworks hits: each
 * fireworks next to any of them loses one gradation step, which FireworksFinallizationSystem then
 * reacts to. Nothing happens while the board's input match carries a name other than none.
 */
using System.Collections.Generic;
using System.Linq;
using Match2.Data;
using Match2.Models;
using Match2.Services;

namespace Match2.System.Fireworks
{
    public class FireworksMatchSystem : BaseReactiveSystem
    {
        public FireworksMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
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
            if (_gameContext.gameBoardEntity.hasInputMatch &&
                _gameContext.gameBoardEntity.inputMatch.NameMatch != NameMatch.none)
                return;
            
            GameEntity[] fireworksArray = _gameContext.GetGroup(GameMatcher.ElementType)
                .GetEntities().Where(x => x.elementType.Value == ElementTypes.Fireworks).ToArray();
            foreach (var fireworks in fireworksArray)
            {
                if (_services.Match.IsNeighbor(fireworks, entities))
                {
                    // Each fireworks is decremented at most once per batch, however many destroyed
                    // neighbours it has. The gradation is read unchecked, so every fireworks
                    // entity must carry one.
                    fireworks.ReplaceGradation(fireworks.gradation.RemainingCount - 1);
                }
            }
        }
    }
}
