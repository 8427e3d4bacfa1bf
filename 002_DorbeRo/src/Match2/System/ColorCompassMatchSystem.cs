/*
 * Passes only clicked color compass power-ups on to the inherited power-up match handling.
 */
using Entitas;

namespace Match2.System
{
    public class ColorCompassMatchSystem : BasePowerUpMatchSystem
    {
        public ColorCompassMatchSystem(Contexts contexts, Services.ServicesContext services) : base(contexts, services)
        {
        }


        protected override bool Filter(GameEntity entity)
        {
            // Entities already in a power-up or collision animation are skipped, so clicking
            // during an animation does not start it again.
            return entity.hasTouchItem && entity.touchItem.IsClicked
                                       && entity.hasColorCompass
                                       && !entity.hasPowerUpAnimation && !entity.hasCollisionAnimation;
        }
    }
}
