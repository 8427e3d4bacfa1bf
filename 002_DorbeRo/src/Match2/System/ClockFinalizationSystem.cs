/*
 * Runs after a clock's gradation changes. A count of 0 or more reskins the clock and lets it move
 * and be attacked. A negative count plays the destroy coroutine and counts the goal. Bomb stars
 * are added in both cases.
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
    public class ClockFinalizationSystem : BaseReactiveSystem
    {
        public ClockFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            // Filter requires Gradation to still be present, so only clocks that hold it after the
            // triggering change are processed.
            return context.CreateCollector(GameMatcher.Gradation.Removed());
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.hasGradation && entity.elementType.Value == ElementTypes.Clock;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                ValidateClock(entity);
            }
        }

        private void ValidateClock(GameEntity entity)
        {
            if (entity.hasGradation)
            {
                if (entity.gradation.RemainingCount >= 0)
                {
                    ValidateSkin(entity);
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Clock);
                    // 2019-08-20 Костыль многоходового леденца, после ломания первой коробки, ставим возможность перемещения и атаки
                    entity.isInteractive = true;
                    entity.isMovable = true;
                }
                else
                {
                    ExecuteTask(DestroyAnimation(entity));
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Clock);
                }
            }
        }

        private void ValidateSkin(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.BallPlus2Open);
            
            var view = _services.ItemViews.Pool.Get(entity) as ClockView;
            // The skin index is the count plus one. With 1 left, it plays "Destroy2".
            view.Animation = "Destroy" + (entity.gradation.RemainingCount + 1);
            view.Gradation = entity.gradation.RemainingCount;
            if (entity.hasCollisionAnimation)
            {
                entity.RemoveCollisionAnimation();
            }
        }

        /// <summary>
        /// Interactive and Movable are cleared, all components are stripped, and an empty board
        /// element is re-added before the wait. The goal is counted before the animation ends.
        /// After the wait, the entity is marked destroyed and pooled under "clock".
        /// </summary>
        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.BallPlus2Destroy);
            
            var view = _services.ItemViews.Pool.Get(entity);
            view.Animation = "Destroy" + 0;
            // 2019-08-20 / Lets destroy
            entity.isInteractive = false;
            entity.isMovable = false;
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            _services.LevelController.MatchGoal(ElementTypes.Clock);
            yield return new TaskWait(view.AnimationLength);
            entity.isDestroy = true;
            _services.ItemEntity.PushEntity(entity, ElementTypes.Clock.ToString().ToLower());
        }
    }
}
