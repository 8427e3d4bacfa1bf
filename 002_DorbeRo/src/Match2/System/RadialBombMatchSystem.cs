/*
 * Passes clicked bomb entities on to the shared power-up match logic in BasePowerUpMatchSystem.
 */
using System.Collections.Generic;
using Entitas;

namespace Match2.System
{
    public sealed class RadialBombMatchSystem : BasePowerUpMatchSystem
    {
        public RadialBombMatchSystem(Contexts contexts, Services.ServicesContext services) : base(contexts, services)
        {
        }

        /// <summary>
        /// A bomb that is part of a merge animation or is already colliding is not matched again by
        /// a click.
        /// </summary>
        protected override bool Filter(GameEntity entity)
        {
            return entity.hasTouchItem &&
                   entity.touchItem.IsClicked == true &&
                   entity.hasBomb &&
                   entity.hasPowerUpAnimation == false &&
                   entity.hasCollisionAnimation == false;
        }


        protected override void Execute(List<GameEntity> entities)
        {
            base.Execute(entities);
        }
    }
}
