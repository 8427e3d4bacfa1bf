/*
 * Flips idle rockets between vertical and horizontal. Once Initialize subscribes, each false
 * report of the power-up event flips every rocket. This is skipped while a power-up plays or the
 * ability service is active. A flip changes the rocket's direction, tweens the view's base
 * transform and snaps its destroy transform to the same angle.
 */
using DG.Tweening;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
    public class RoteteRocketService : BaseService
    {
        public RoteteRocketService()
        { }

        public override void Dispose()
        { }
        void OnPowerUp(bool isActive)
        {
            if (isActive == false)
            {
                Rotate();
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            _services.GameBoardEvents.ON_ACTIVE_PLAY_POWER_UP += OnPowerUp;
        }

        public void Rotate()
        {
            if (_services.GameBoardEvents.IsPlayPowerUp
                || _services.AbilityService.IsActive) return;

            var entities = _contexts.game.GetGroup(GameMatcher.Rocket);
            var buffer = new global::System.Collections.Generic.List<GameEntity>();
            // The group is copied into a list first, so the loop runs over a snapshot.
            var roket = entities.GetEntities(buffer);
            foreach (var r in roket)
            {
                RotateSingleRocket(r);
            }
        }

        public void RotateSingleRocket(GameEntity rocket)
        {
            // Destroyed and active rockets are left alone, and the pooled view must be a
            // LineBombView or the casts throw.
            if (rocket.isDestroy == false && rocket.hasRocket && rocket.rocket.IsActive == false)
            {
                 BaseItemView itemView = _services.ItemViews.Pool.Get(rocket);
                if (rocket.rocket.Direction == Direction.Vertical)
                {
                    // The component field is changed in place, so Entitas raises no replace event.
                    // Horizontal is 90 degrees about z and vertical is 0, and the base turns over
                    // 0.2 seconds.
                    rocket.rocket.Direction = Direction.Horizontal;
                    ((LineBombView)itemView).DestroyTransform.rotation = new Quaternion(0, 0, 0, 0);
                    ((LineBombView)itemView).BaseTransform.DORotate(new Vector3(0, 0, 90), 0.2f, RotateMode.Fast);
                    ((LineBombView)itemView).DestroyTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                else
                {
                    rocket.rocket.Direction = Direction.Vertical;
                    ((LineBombView)itemView).BaseTransform.DORotate(new Vector3(0, 0, 0), 0.2f, RotateMode.Fast);
                    ((LineBombView)itemView).DestroyTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
            }
        }
    }
}   
