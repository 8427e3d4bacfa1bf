/*
 * Reacts to clicks on BoxOfSweets cells by resolving them to the parent. Unless an animation is
 * already playing, it plays "WrongTap", the wrong-move sound and a "WrongMatch" state on every
 * lamp animator. The click is then cleared.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class BoxOfSweetsTouchSystem : BaseTouchSystem
    {
        private ServicesContext _services;

        public BoxOfSweetsTouchSystem(Contexts contexts, ServicesContext services)
            : base(contexts, services)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.BoxOfSweets &&
                   entity.hasTouchItem && entity.touchItem.IsClicked;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var item in entities)
            {
                var entity = item;
                if (item.hasParent)
                {
                    entity = item.parent.Value;
                }

                var view = _services.ItemViews.Pool.Get(entity) as Views.BoxOfSweetsView;
                if (!view.IsAnimationPlay)
                {
                    view.Animation = "WrongTap";
                    _services.SoundService.Play(SoundName.WrongMove);
                    // Every lamp in the view is restarted, whether or not its object is active.
                    // PlayAnimation stops playback on inactive lamps instead.
                    foreach (var lamp in view.Lamps.Values)
                    {
                        PlayAnimation(lamp.Animator, "WrongMatch");
                    }
                }

                // The click is cleared on the resolved entity, which is the parent when the
                // touched cell has one.
                entity.ReplaceTouchItem(false);
            }
        }

        /// <summary>
        /// Restarts an animator from the start of the named state: layer -1 lets Unity take the
        /// first layer holding that state, and time 0 is the beginning. A null name or an inactive
        /// object stops playback instead.
        /// </summary>
        public void PlayAnimation(UnityEngine.Animator animator, string value)
        {
            if (value != null && animator.gameObject.activeSelf)
            {
                animator.Rebind(); // refresh animator
                animator.Play(value, -1, 0); // goto state
                animator.Update(0); // update new state
            }
            else
            {
                animator.StopPlayback();
            }
        }
    }
}
