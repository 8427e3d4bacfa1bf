/*
 * Returns a destroyed color compass to the item entity pool after logging its color and, when it
 * has one, its board position. The base destroy system selects entities with Filter and calls
 * Destroy for them.
 */
using Entitas;
using MVC;

namespace Match2.System
{
    public class ColorDestroySystem : BasePowerUpDestroySystem
    {
        private readonly Services.ServicesContext _services;

        public ColorDestroySystem(Contexts contexts, Services.ServicesContext services) : base(contexts)
        {
            _services = services;
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.isDestroy && entity.hasColorCompass;
        }

        protected override void Destroy(GameEntity entity)
        {
            if (entity.hasItemPosition)
            {
                Log.Info(Channel.PowerUpSystem,
                    "ColorDestroySystem  position -> " + entity.itemPosition.Value + " color " +
                    entity.colorCompass.Value);
            }
            else
            {
                Log.Info(Channel.PowerUpSystem, "ColorDestroySystem - > " + entity.colorCompass.Value);
            }

            // The position listener is detached before pooling, and the pool entry is tagged with
            // the lowercased ColorCompass power-up name.
            entity.RemoveItemPositionListener();
            _services.ItemEntity.PushEntity(entity, PowerUp.ColorCompass.ToString().ToLower());
        }
    }
}
