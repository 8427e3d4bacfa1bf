/*
 * Answers taps on cages, which cannot be moved. When the cage view is idle, a tap plays a
 * wrong-tap animation chosen by the remaining gradation, together with the wrong-move sound. The
 * click flag is cleared in every case.
 */
using Entitas;
using Match2.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Match2.System
{
    public class CageTouchSystem : BaseTouchSystem
    {
        /// <summary>
        /// A separate reference to the same services object that is passed to the base constructor.
        /// </summary>
        private ServicesContext _services;

        public CageTouchSystem(Contexts contexts, ServicesContext services) : base(contexts, services) 
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.Cage && entity.hasTouchItem && entity.touchItem.IsClicked;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var item in entities)
            {
                var itemView = _services.ItemViews.Pool.Get(item) as Views.CageView;
                
                if (!itemView.IsAnimationPlay)
                {
                    // The animation name follows the remaining count: a cage with 2 remaining
                    // plays "WrongTap2".
                    itemView.Animation = $"WrongTap{item.gradation.RemainingCount}";
                    _services.SoundService.Play(SoundName.WrongMove);
                }

                // The click is cleared even while an animation plays, so a tap during an animation
                // is dropped rather than replayed later.
                item.ReplaceTouchItem(false);
            }
        }
    }
}
