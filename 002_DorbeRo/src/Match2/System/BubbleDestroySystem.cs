/*
 * Handles bubbles that receive ForceDestroy. It plays one destroy sound per batch, then for each
 * bubble counts a Bubble goal, adds a Bomb-type star and returns the entity to the pool under
 * "bubble".
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class BubbleDestroySystem : BasePowerUpDestroySystem
    {
        private ServicesContext _services;

        public BubbleDestroySystem(Contexts contexts, ServicesContext services)
            : base(contexts)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.ForceDestroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Requires both the flag and a Bubble component, so other force-destroyed items are
            // ignored.
            return entity.isForceDestroy && entity.hasBubble;
        }

        protected override void Destroy(GameEntity entity)
        {
            _services.LevelController.MatchGoal(Data.ElementTypes.Bubble);
            _services.LevelController.AddCountStars(TypeStar.Bomb, Data.ElementTypes.Bubble);
            _services.ItemEntity.PushEntity(entity, Data.ElementTypes.Bubble.ToString().ToLower());
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // Played once before the loop, so a batch of several bubbles makes one sound.
            _services.SoundService.Play(SoundName.BubbleDestroy);
            foreach (var entity in entities)
            {
                Destroy(entity);
            }
        }
    }
}
