/*
 * Gives feedback when a player taps a ColoredCrate: the crate's view plays a wrong-tap animation
 * with a sound, and the click is then reset.
 */
using Entitas;
using Match2.Services;

namespace Match2.System {
    public class ColoredCrateTouchSystem : BaseTouchSystem {
        
        private ServicesContext _services;
        
        public ColoredCrateTouchSystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        {
            _services = services;
        }

        protected override Entitas.ICollector<GameEntity> GetTrigger (Entitas.IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter (GameEntity entity)
        {
            return entity.hasElementType
                   && entity.elementType.Value == Match2.Data.ElementTypes.ColoredCrate
                   && entity.hasTouchItem
                   && entity.touchItem.IsClicked;
        }

        protected override void Execute (global::System.Collections.Generic.List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                var view = _services.ItemViews.Pool.Get(entity);

                if (!view.IsAnimationPlay)
                {
                    // The clip name carries the remaining count, so a crate at 2 plays WrongTap2;
                    // nothing starts while another animation is running.
                    view.Animation = "WrongTap" + entity.gradation.RemainingCount;
                    _services.SoundService.Play(SoundName.WrongMove);
                }

                // Resetting the click makes the next TouchItem event for this entity fail Filter,
                // so each tap is handled once.
                entity.ReplaceTouchItem(false);
            }

        }
    }
}
