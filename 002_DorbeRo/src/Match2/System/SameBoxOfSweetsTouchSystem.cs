/*
 * Responds to taps on a SameBoxOfSweets by playing the wrong-move sound and the shake animations
 * on the box and its lamps, then clearing the click flag. Taps on a child cell are redirected to
 * the parent box, which owns the view.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class SameBoxOfSweetsTouchSystem : BaseTouchSystem
    {
        private ServicesContext _services;

        public SameBoxOfSweetsTouchSystem(Contexts contexts, ServicesContext services) : base(contexts, services) 
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == ElementTypes.SameBoxOfSweets && entity.hasTouchItem && entity.touchItem.IsClicked;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                var effectEntity = entity;
                if (entity.hasParent)
                {
                    effectEntity = entity.parent.Value;
                }
                var itemView = _services.ItemViews.Pool.Get(effectEntity) as BoxOfSweetsView;
                // While the view is already animating, the feedback is skipped, so repeated taps
                // do not restart it.
                if (!itemView.IsAnimationPlay)
                {
                    _services.SoundService.Play(SoundName.WrongMove);
                    itemView.Animation = "WrongTap";
                    foreach (var lamp in itemView.SameLamps)
                    {
                        PlayAnimation(lamp.Animator, "WrongMatch");
                    }
                }

                // Setting TouchItem to false stops Filter from accepting the entity again; when a
                // child was tapped, this resets the parent's TouchItem, not the child's.
                effectEntity.ReplaceTouchItem(false);
            }
        }
        
        public void PlayAnimation(Animator animator, string value)
        {
            // Rebind resets the animator, the state plays from time 0 on the default layer, and
            // Update(0) applies its first frame at once; an inactive lamp or a null state only
            // stops playback.
            if (value != null && animator.gameObject.activeSelf)
            {
                animator.Rebind();
                animator.Play(value, -1, 0f);
                animator.Update(0f);
            }
            else
            {
                animator.StopPlayback();
            }
        }
    }
}
