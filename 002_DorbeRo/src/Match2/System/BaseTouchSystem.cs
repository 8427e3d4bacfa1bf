/*
 * Handles entities whose TouchItem was set to clicked. Unless a power-up is playing or the board
 * is locked, each gets a "WrongTap" animation when its view is idle, a wrong-move sound when it
 * has no color, and its TouchItem reset to false.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class BaseTouchSystem : ReactiveSystem<GameEntity>
    {
        private ServicesContext _services;

        public BaseTouchSystem(Contexts contexts, ServicesContext services) : base(contexts.game)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasTouchItem && entity.touchItem.IsClicked;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_services.GameBoardEvents.IsPlayPowerUp || _services.GameBoard.LockTouch)
            {
                // Returning here leaves the TouchItem flag set on the collected entities.
                return;
            }

            foreach (GameEntity gameEntity in entities)
            {
                BaseItemView itemView = _services.ItemViews.Pool.Get(gameEntity);
                if (itemView != null && !itemView.IsAnimationPlay)
                {
                    itemView.Animation = "WrongTap";
                    if (!gameEntity.hasColor)
                    {
                        _services.SoundService.Play(SoundName.WrongMove);
                    }
                }

                // Clearing the flag lets input systems that check !touchItem.IsClicked accept the
                // entity again; this replace fails Filter, so it isn't handled twice.
                gameEntity.ReplaceTouchItem(false);
            }
        }
    }
}
