/*
 * Returns bomb entities flagged isDestroy to the item pool under the lowercased RadialBomb name
 * and logs their position when they have one. Once the Bomb group is empty, the fuse sound stops.
 * Collection and iteration are left to BasePowerUpDestroySystem.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using Match2.ViewControllers;
using MVC;

namespace Match2.System
{
    public class RadialBombDestroySystem : BasePowerUpDestroySystem
    {
        private readonly Services.ServicesContext _services;
        private IGroup<GameEntity> _bombs;


        public RadialBombDestroySystem(Contexts contexts, Services.ServicesContext services) : base(
            contexts)
        {
            _services = services;
            _bombs = contexts.game.GetGroup(GameMatcher.Bomb);
        }


        protected override bool Filter(GameEntity entity)
        {
            return entity.isDestroy && entity.hasBomb;
        }


        protected override void Execute(List<GameEntity> entities)
        {
            base.Execute(entities);
        }


        protected override void Destroy(GameEntity entity)
        {
            if (entity.hasItemPosition)
            {
                Log.Info(Channel.PowerUpSystem, "RadialBombDestroySystem  position -> " + entity.itemPosition.Value);
            }
            else
                Log.Info(Channel.PowerUpSystem, "RadialBombDestroySystem");

            _services.ItemEntity.PushEntity(entity, PowerUp.RadialBomb.ToString().ToLower());
            // The count is read after PushEntity, so the group's state after this entity was
            // returned decides whether the fuse sound stops.
            if (_bombs.count <= 0)
            {
                _services.SoundService.Stop(SoundName.RadialPUFuze);
            }
        }
    }
}
