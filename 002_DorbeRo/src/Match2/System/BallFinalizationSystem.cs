/*
 * Destroys ball elements once a collision animation is set on them. The trigger component is
 * removed, the entity is made non-interactive, and a task plays the destroy sound and animation.
 * The goal is counted and the cell freed at once, while stars and returning the entity to the pool
 * happen only after the view's animation length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;

namespace Match2.System
{
    public class BallFinalizationSystem : BaseReactiveSystem
    {
        public BallFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.Ball;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var gameEntity in entities)
            {
                if (gameEntity.hasCollisionAnimation)
                {
                    gameEntity.RemoveCollisionAnimation();
                }

                gameEntity.isInteractive = false;
                ExecuteTask(DestroyAnimation(gameEntity));
            }
        }

        /// <summary>
        /// Runs as a task through ExecuteTask; everything before the yield happens in the same
        /// call, and the rest happens after the wait.
        /// </summary>
        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.SouvenirBallDestroy);
            ItemView view = _services.ItemViews.Pool.Get(entity) as ItemView;
            view.Animation = "Destroy";
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            _services.LevelController.MatchGoal(Data.ElementTypes.Ball);
            yield return new TaskWait(view.AnimationLength);
            _services.LevelController.AddCountStars(TypeStar.Bomb, Data.ElementTypes.Ball);
            // The pool key here is "ball".
            _services.ItemEntity.PushEntity(entity, Data.ElementTypes.Ball.ToString().ToLower());
        }
    }
}
