/*
 * Answers a tap on a drop element with a wrong-tap animation and sound, then resets the click.
 * Taps on entities flagged ForceDestroy are ignored, so an element that is being removed does not
 * react.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using Match2.Data;
using Match2.Views;

namespace Match2.System {
    public class DropElementsTouchSystem : BaseTouchSystem {

        private ServicesContext _services;
        
        public DropElementsTouchSystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context) {
            return context.CreateCollector (GameMatcher.TouchItem);
        }

        protected override bool Filter (GameEntity entity) {
            return entity.hasElementType
                && entity.elementType.Value == ElementTypes.DropElement
                && entity.hasTouchItem
                && entity.touchItem.IsClicked
                && ! entity.isForceDestroy;
        }

        protected override void Execute (List<GameEntity> entities) {
            foreach (var entity in entities) {
                // A tap on a child cell is shown on the parent's view, as in
                // DropElementsAnimationSystem.
                GameEntity parentEntity = entity;
                if( entity.hasParent)
                {
                    parentEntity = entity.parent.Value;
                }
                var view = _services.ItemViews.Pool.Get(parentEntity);

                // A running animation is not interrupted, and the sound plays only when a new
                // WrongTap starts.
                if(!view.IsAnimationPlay)
                {
                    view.Animation = "WrongTap";
                    _services.SoundService.Play(SoundName.WrongMove);
                }
                // Clearing IsClicked keeps the same tap from passing Filter again.
                entity.ReplaceTouchItem (false);
            }
        }
    }
}
