/*
 * Destroys a coloured ball as soon as a collision animation is added to it, unless it is already
 * marked destroyed. The ball is made immovable at once, and the coroutine handles the sound,
 * animation, goal and star counting, and the return to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class ColoredBallCollisionSystem : BaseReactiveSystem
    {
        public ColoredBallCollisionSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }
        
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == ElementTypes.ColoredBall && 
                   !entity.isDestroy && entity.hasCollisionAnimation;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                entity.isMovable = false;
                ExecuteTask(DestroyAnimation(entity));
            }
        }

        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.SkyLanternDestroy);
            
            var view = _services.ItemViews.Pool.Get(entity) as ItemView;
            view.Animation = "Destroy";
            // A random playback speed from 0.7 to 1.2 stops several balls hit together from
            // animating in sync. Order 0 sets the view's draw order.
            view.SetSpeed = Random.Range(0.7f, 1.2f);
            view.Order = 0;
            // The components are stripped, the cell is re-marked empty, and the goal and stars are
            // counted before the wait. Only the destroyed flag and the return to the pool under
            // "coloredball" wait for the animation to finish.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            _services.LevelController.MatchGoal(ElementTypes.ColoredBall);
            _services.LevelController.AddCountStars(TypeStar.Bomb,  ElementTypes.ColoredBall);
            yield return new TaskWait(view.AnimationLength);
            entity.isDestroy = true;
            _services.ItemEntity.PushEntity(entity, ElementTypes.ColoredBall.ToString().ToLower());
        }
    }
}
