/*
 * Lowers positioned clocks next to pieces destroyed by a plain match. Each adjacent clock drops by
 * one per batch. Nothing happens while a power-up is playing or while a named input match is
 * active.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;

namespace Match2.System
{
    public class ClockMatchSystem : BaseReactiveSystem
    {
        private IGroup<GameEntity> _elementTypesGroup;

        public ClockMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _elementTypesGroup = _gameContext.GetGroup(GameMatcher.ElementType);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Destroyed entities may have a board position or a local position. The clocks
            // themselves must have a board position.
            return entity.hasColor && (entity.hasItemPosition || entity.hasItemLocalPosition) &&
                   entity.hasCollisionAnimation &&
                   entity.collisionAnimation.TypeCollision == TypeCollision.none;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // Не надо уменьшать гладацию в бустерах
            // 2019-08-12 + ещё уменьшается генерация данного элемента
            if (_services.GameBoardEvents.IsPlayPowerUp || _gameContext.gameBoardEntity.hasInputMatch &&
                _gameContext.gameBoardEntity.inputMatch.NameMatch != NameMatch.none)
                return;

            var clocks = ListPool<GameEntity>.Pop();
            var clocksItems = ListPool<GameEntity>.Pop();
            _elementTypesGroup.GetEntities(clocks);
            for (int i = 0; i < clocks.Count; i++)
            {
                var entity = clocks[i];
                if (entity.elementType.Value == ElementTypes.Clock && entity.hasItemPosition)
                {
                    clocksItems.Add(entity);
                }
            }

            foreach (var element in clocksItems)
            {
                if (_services.Match.IsNeighbor(element, entities))
                {
                    element.ReplaceGradation(element.gradation.RemainingCount - 1);
                }
            }

            ListPool<GameEntity>.Push(clocks);
            ListPool<GameEntity>.Push(clocksItems);
        }
    }
}
