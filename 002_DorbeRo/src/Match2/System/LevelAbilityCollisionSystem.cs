/*
 * Awards level-ability points when an active power-up entity gets its PowerUp component, provided
 * it is not yet clicked and not already animating. The point category follows which power-up
 * components the entity carries.
 */
using System.Collections.Generic;

using Entitas;

using Match2.Data;
using Match2.Services;

using UnityEngine;

namespace Match2.System
{
    public class LevelAbilityCollisionSystem : BaseReactiveSystem
    {
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public LevelAbilityCollisionSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.PowerUp);
        }

        protected override bool Filter(GameEntity entity)
        {

            // Filter requires TouchItem, but Execute reads itemPosition, so each passing entity
            // must also carry ItemPosition.
            return entity.hasPowerUp && entity.powerUp.IsActive && entity.hasTouchItem && !entity.touchItem.IsClicked && !entity.hasPowerUpAnimation;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // The three checks are independent, so an entity with several of Bomb, Rocket and
                // ColorCompass earns points for each of them.
                if (entity.hasBomb)
                {
                    _services.LevelAbility.PlusPowerUpPoints(NameMatch.RadialBomb, entity.itemPosition.Value);
                }
                if (entity.hasRocket)
                {
                    _services.LevelAbility.PlusPowerUpPoints(NameMatch.LineBomb, entity.itemPosition.Value);
                }
                if (entity.hasColorCompass)
                {
                    _services.LevelAbility.PlusPowerUpPoints(NameMatch.ColorBomb, entity.itemPosition.Value);
                }
            }
        }
    }   
}
