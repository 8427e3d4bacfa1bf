/*
 * Reacts when a drop element takes a hit. Whenever CollisionAnimation is added to a drop element
 * that is not being destroyed, the element's view plays Resist. The collision component is then
 * cleared, and the entity is made interactive and movable again.
 */
using Entitas;
using Match2.Views;
using Match2.Services;
using System.Collections.Generic;
using Match2.Data;
using UnityEngine;

namespace Match2.System {
    public class DropElementsAnimationSystem : ReactiveSystem<GameEntity> {
        private ServicesContext _services;

        public DropElementsAnimationSystem (Contexts contexts, ServicesContext services) : base(contexts.game)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context) {
            return context.CreateCollector (GameMatcher.CollisionAnimation);
        }

        protected override bool Filter (GameEntity entity) {
            return entity.hasElementType
                && entity.elementType.Value == ElementTypes.DropElement
                && !entity.isDestroy
                && ! entity.isForceDestroy;
        }

        protected override void Execute (List<GameEntity> entities) {
            foreach (var entity in entities) {
                // A child cell plays the animation on its parent's view, so the whole element
                // reacts.
                GameEntity parentEntity = entity;
                if (entity.hasParent) {
                    parentEntity = entity.parent.Value;
                }
                var view = _services.ItemViews.Pool.Get(parentEntity);
                if(!view.IsAnimationPlay)
                {
                    view.Animation = "Resist";
                }

                if (entity.hasCollisionAnimation) {
                    // Removing the component does not trigger this system again, since the
                    // collector only listens for the component being added; the next hit can add
                    // it again.
                    entity.RemoveCollisionAnimation ();
                }
                entity.isInteractive = true;
                entity.isMovable = true;
            }
        }
    }
}
