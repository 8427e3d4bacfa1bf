/*
 * Destroys chocolate when it receives a collision animation. Each such entity is made
 * non-interactive and a destroy coroutine starts for it. That coroutine plays the sound and
 * animation, then strips the entity and empties its cell, and counts the goal right away. Only
 * after the animation length does it set the Destroy flag, add stars and return the entity to the
 * pool.
 */
using Entitas;
using Match2.Services;
using Match2.System;
using System.Collections;
using System.Collections.Generic;
using Match2.Tasks;
using UnityEngine;

namespace Match2.System
{
    public class ChocolateCollisionSystem : BaseReactiveSystem
    {

        public ChocolateCollisionSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services) { }


        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.Chocolate;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // The component that triggered the collection may already be gone by execution
                // time, so its removal is guarded.
                if (entity.hasCollisionAnimation)
                {
                    entity.RemoveCollisionAnimation();
                }
                // Set before the coroutine starts so the chocolate takes no further interaction
                // during its destroy animation.
                entity.isInteractive = false;
                ExecuteTask(DestroyAnimation(entity));
            }
        }

        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.ChocolateDestroy);
            var view = _services.ItemViews.Pool.Get(entity);
            view.Animation = "Destroy";
            // The entity is stripped before the wait, but the view fetched above keeps playing the
            // animation.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            
            _services.LevelController.MatchGoal(Data.ElementTypes.Chocolate);
            
            yield return new TaskWait(view.AnimationLength);
			
			// The Destroy flag is set after the wait, so systems reacting to it see the chocolate
			// only once its animation has finished.
			entity.isDestroy = true;
			_services.LevelController.AddCountStars(TypeStar.Bomb, Data.ElementTypes.Chocolate);
			_services.ItemEntity.PushEntity(entity, Data.ElementTypes.Chocolate.ToString().ToLower());
        }
    }
}
