/*
 * Holds the coroutines that take a ColoredBall2 off the board. Each one credits level goals and
 * bomb stars and blanks the view's sprite. It then reduces the entity to an empty board cell,
 * starts the view's Destroy animation, waits for its length and pushes the entity back to the item
 * pool. ColoredBall2FinalizationSystem runs DestroyAnimation as a task, while ForceDestroy
 * schedules its own.
 */
using System.Collections;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class ColoredBall2Logic : BaseLogicSystem
    {
        public ColoredBall2Logic() : base()
        {}

        public override void Dispose()
        {}

        public IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.LevelController.MatchGoal(ElementTypes.ColoredBall2);

            ColoredBall2View view = _services.ItemViews.Pool.Get(entity) as ColoredBall2View;
            view.Sprite = null;

            // Gradation and position must be read here, before RemoveAllComponents wipes them. At
            // exactly zero a plain Ball is spawned on the same cell; below zero no ball appears,
            // and the Ball goal and stars are credited directly instead.
            if (entity.gradation.RemainingCount == 0)
            {
                _services.ItemEntity.CreateBall(entity.itemPosition.Value.x, entity.itemPosition.Value.y, Vector2.zero);
            }
            else
            {
                _services.LevelController.MatchGoal(ElementTypes.Ball);
                _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Ball);
            }

            // From here the entity holds only the empty board element, so the cell counts as free
            // while the view is still animating.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            view.Animation = "Destroy"; 

            _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.ColoredBall2);
            yield return new TaskWait(view.AnimationLength);
            _services.ItemEntity.PushEntity(entity, ElementTypes.ColoredBall2.ToString().ToLower());
        }

        /// <summary>
        /// Unlike DestroyAnimation, this path ignores gradation: it always credits both the
        /// ColoredBall2 and the Ball goal and stars, and it never spawns a ball.
        /// </summary>
        public void ForceDestroy(GameEntity entity)
        {
            _services.Task.TaskScheduler.Execute(IForceDestroy(entity));
        }

        private IEnumerator IForceDestroy(GameEntity entity)
        {
            _services.LevelController.MatchGoal(ElementTypes.ColoredBall2);
            _services.LevelController.MatchGoal(ElementTypes.Ball);

            ColoredBall2View view = _services.ItemViews.Pool.Get(entity) as ColoredBall2View;
            view.Sprite = null;

            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            view.Animation = "Destroy";

            _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.ColoredBall2);
            _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Ball);
            yield return new TaskWait(view.AnimationLength);
            _services.ItemEntity.PushEntity(entity, ElementTypes.ColoredBall2.ToString().ToLower());
        }
    }
}
