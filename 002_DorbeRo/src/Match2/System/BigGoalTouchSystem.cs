/*
 * Reacts to clicks on BigGoal cells. A child cell is resolved to its parent, whose view plays
 * "WrongTap" with the wrong-move sound unless an animation is already running. The click is then
 * cleared on the touched cell.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class BigGoalTouchSystem : BaseTouchSystem
    {
        /// <summary>
        /// Kept in its own field, set in the constructor, for view and sound access.
        /// </summary>
        private ServicesContext _services;

        public BigGoalTouchSystem(Contexts contexts, ServicesContext services)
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
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.BigGoal &&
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

                var view = _services.ItemViews.Pool.Get(entity) as Views.BigGoalView;
                // Skipping while an animation plays stops repeated taps from restarting it.
                if (!view.IsAnimationPlay)
                {
                    view.Animation = "WrongTap";
                    _services.SoundService.Play(SoundName.WrongMove);
                }

                // Replacing TouchItem with false re-collects the entity, but Filter rejects it
                // because IsClicked is now false.
                item.ReplaceTouchItem(false);
            }
        }
    }
}
