/*
 * Handles the Destroy flag for ColoredBall2 elements: it credits bomb stars for the element and
 * returns the entity to the item pool. The collector reacts to Destroy, Filter accepts only
 * flagged ColoredBall2 entities, and Execute passes each one to Destroy.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class ColoredBall2DestroySysyem : BasePowerUpDestroySystem
    {
        private ServicesContext _services;

        public ColoredBall2DestroySysyem(Contexts contexts, ServicesContext services) : base(contexts)
        {
            _services = services;
        }

        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.isDestroy && entity.hasElementType && entity.elementType.Value == ElementTypes.ColoredBall2;
        }

        protected override void Destroy(GameEntity entity)
        {
            _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.ColoredBall2);
            // The pool key is the lower-case enum name, the same key ColoredBall2Logic uses when
            // it pushes this type.
            _services.ItemEntity.PushEntity(entity, ElementTypes.ColoredBall2.ToString().ToLower());
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                Destroy(entity);
            }
        }
    }
}
