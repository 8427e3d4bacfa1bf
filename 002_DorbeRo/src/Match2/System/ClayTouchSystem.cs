/*
 * Gives feedback when a player taps clay, which cannot be moved. For each clicked Clay or
 * ClayEmpty tile, it plays a wrong-tap animation and sound unless an animation is already running.
 * It then resets the touch state.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.System;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class ClayTouchSystem : BaseTouchSystem
    {
        private ServicesContext _services;

        public ClayTouchSystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && (entity.elementType.Value == ElementTypes.Clay ||
                                             entity.elementType.Value == ElementTypes.ClayEmpty) &&
                   entity.hasTouchItem && entity.touchItem.IsClicked;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                var view = _services.ItemViews.Pool.Get(entity) as ClayView;
                if (!view.IsAnimationPlay)
                {
                    // The animation name uses the current count. For example, a count of 2 gives
                    // "ClayWrongTap2".
                    view.Animation = $"{entity.elementType.Value}WrongTap{entity.gradation.RemainingCount}";
                    _services.SoundService.Play(SoundName.WrongMove);
                }

                // The touch is cleared even when the animation was skipped, so a tap is handled
                // only once.
                entity.ReplaceTouchItem(false);
            }
        }
    }
}
