/*
 * Finishes the destruction of super cells that are flagged isDestroy but not force-destroyed. For
 * each one it adds a regular-element star for SuperCell, reports the entity's element type to
 * MatchGoal, and returns it to the pool under the lowercased SuperCell name.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using MVC;

namespace Match2.System
{
    public sealed class SuperCubeDestroySystem : ReactiveSystem<GameEntity>
    {
        private Services.ServicesContext _services;

        public SuperCubeDestroySystem(Contexts contexts, Services.ServicesContext services) : base(contexts.game)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Force-destroyed super cells are left out, so they add no stars or goal progress
            // here.
            return entity.isDestroy && entity.hasSuperCell && entity.isForceDestroy == false;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                Destroy(entity);
            }
        }


        private void Destroy(GameEntity entity)
        {
            if (entity.hasItemPosition)
            {
                Log.Info(Channel.MechanicsSystem, "SuperCubeDestroySystem  position -> " + entity.itemPosition.Value);
            }
            _services.LevelController.AddCountStars(TypeStar.RegularElement, ElementTypes.SuperCell);
            // The element type is read without a has-check, so every super cell that reaches this
            // point must carry one.
            _services.LevelController.MatchGoal(entity.elementType.Value);
            _services.ItemEntity.PushEntity(entity, ElementTypes.SuperCell.ToString().ToLower());
        }
    }
}
