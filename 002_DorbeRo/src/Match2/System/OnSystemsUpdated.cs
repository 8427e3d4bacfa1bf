/*
 * Raises the board's OnSystemsUpdated event once per batch in which any entity gained or lost its
 * ElementType component, however many entities changed.
 */
using System.Collections.Generic;

using Entitas;

using Match2.Data;
using Match2.Services;

using UnityEngine;

namespace Match2.System
{
    public class OnSystemsUpdated : BaseReactiveSystem
    {
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public OnSystemsUpdated(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            // The trigger array is built on the first call only and reused; it listens for both
            // additions and removals.
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[1];
                _triggerOnEvent[0] = new TriggerOnEvent<GameEntity>(GameMatcher.ElementType, GroupEvent.AddedOrRemoved);
            }
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Every collected entity passes, since only the fact that something changed matters.
            return true;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            _services.GameBoardEvents.OnSystemsUpdated();
        }
    }

}
