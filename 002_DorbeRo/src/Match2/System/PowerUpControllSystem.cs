/*
 * Tells the game board whether any power-up is active. It runs whenever PowerUp, InputMatch or
 * CollisionAnimation components are added to or removed from an entity. Each run scans every
 * power-up entity, not just the collected ones. If one is active while the ability service is not,
 * the system raises OnPowerUp(true) and stops. Otherwise it raises OnPowerUp(false), unless the
 * ability service is active, in which case it raises nothing.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class PowerUpControllSystem : BaseReactiveSystem
    {
        private readonly IGroup<GameEntity> _group;
        private readonly List<GameEntity> _powerUp;

        /// <summary>
        /// The trigger array is built on the first GetTrigger call and reused by any later call.
        /// </summary>
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public PowerUpControllSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
            _powerUp = new List<GameEntity>();
            _group = _gameContext.GetGroup(GameMatcher.PowerUp);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new[]
                {
                    new TriggerOnEvent<GameEntity>(GameMatcher.PowerUp, GroupEvent.AddedOrRemoved),
                    new TriggerOnEvent<GameEntity>(GameMatcher.InputMatch, GroupEvent.AddedOrRemoved),
                    new TriggerOnEvent<GameEntity>(GameMatcher.CollisionAnimation, GroupEvent.AddedOrRemoved)
                };
            }

            return context.CreateCollector(_triggerOnEvent);
        }

        /// <summary>
        /// Every collected entity passes, because the collected batch only signals that something
        /// changed; Execute reads the PowerUp group instead.
        /// </summary>
        protected override bool Filter(GameEntity entity) => true;

        protected override void Execute(List<GameEntity> entities)
        {
            // Refills the reused list with the group's current members, so no list is allocated
            // per run.
            _group.GetEntities(_powerUp);

            foreach (var item in _powerUp)
            {
                if (item.powerUp.IsActive && !_services.AbilityService.IsActive)
                {
                    _services.GameBoardEvents.OnPowerUp(true);
                    // The first active power-up decides the result, so the remaining entries are
                    // not checked.
                    return;
                }
            }

            // Reached when no power-up qualified. While the ability service is active, neither
            // true nor false is sent.
            if (!_services.AbilityService.IsActive)
            {
                _services.GameBoardEvents.OnPowerUp(false);
            }
        }
    }
}
