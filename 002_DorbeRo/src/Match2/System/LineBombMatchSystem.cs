/*
 * Handles a click on a rocket. Filter admits clicked rocket entities that are not already
 * animating, being destroyed, force-destroyed or active, and BasePowerUpMatchSystem does the rest.
 */
using System.Collections.Generic;
using Match2.Services;
using UnityEngine;

namespace Match2.System
{
    public class LineBombMatchSystem : BasePowerUpMatchSystem
    {
        public LineBombMatchSystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        { }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasTouchItem && entity.touchItem.IsClicked && entity.hasRocket
                && !entity.hasPowerUpAnimation && !entity.hasCollisionAnimation && !entity.isDestroy
                && !entity.isForceDestroy && !entity.rocket.IsActive;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            base.Execute(entities);
        }
    }
}
