/*
 * Returns rocket entities flagged Destroy to the item pool. Filter selects them, the inherited
 * Execute runs the base destroy flow, and Destroy pushes each enabled entity under the lowercased
 * LinePowerUp key, leaving disabled entities untouched.
 */
using Match2.Services;
using UnityEngine;

namespace Match2.System
{
    public class LineBombDestroySystem : BasePowerUpDestroySystem
    {
        readonly ServicesContext _services;
        
        public LineBombDestroySystem(Contexts contexts, ServicesContext services) : base(contexts)
        {
            _services = services;
        }
        
        protected override bool Filter(GameEntity entity)
        {
            return entity.isDestroy && entity.hasRocket;
        }

        protected override void Execute(global::System.Collections.Generic.List<GameEntity> entities)
        {
            base.Execute(entities);
        }

        protected override void Destroy(GameEntity entity)
        {
            if(entity.isEnabled)
            {
                MVC.Log.Info(Channel.PowerUpSystem, "LineBombDestroySystem");
                _services.ItemEntity.PushEntity(entity, PowerUp.LinePowerUp.ToString().ToLower());
            }
        }
    }
}
