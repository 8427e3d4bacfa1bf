/*
 * Finishes plain cube destruction. For each cube newly flagged Destroy, it awards regular-element
 * stars, counts the cube toward its color goal and returns the entity to the item pool under the
 * cell type name.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public sealed class CubeDestroySystem : ReactiveSystem<GameEntity>
    {
        private ServicesContext _services;

        public CubeDestroySystem(Contexts contexts, ServicesContext services) : base(contexts.game)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Force-destroyed cubes are left to CubeOnlyDestroyAnimation and goal cubes to the
            // goal service, so neither is counted here a second time.
            return entity.isDestroy && entity.hasColor && !entity.isForceDestroy && !entity.isGoal;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (GameEntity cellColor in entities)
            {
                Destroy(cellColor);
            }
        }

        private void Destroy(GameEntity entity)
        {
            _services.LevelController.AddCountStars(TypeStar.RegularElement, ElementTypes.Cell);
            _services.LevelController.MatchGoal(entity.color.Value);

            _services.ItemEntity.PushEntity(entity, ElementTypes.Cell.ToString().ToLower());
        }
    }
}
