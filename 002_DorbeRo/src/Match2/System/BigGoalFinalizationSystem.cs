/*
 * Updates a BigGoal after its Gradation component is removed and is present again when the system
 * runs. It turns the drop in gradation into stars, then refreshes the four cells the goal
 * occupies: its own cell at (x,y) and the cells at (x+1,y), (x+1,y+1) and (x,y+1). While the count
 * stays above zero, it hides the surplus croissant skins. At zero or below, it tears down all four
 * cells and returns the entity to the pool. _services.OldGradation holds each cell's last recorded
 * count, so scoring must read it before the reset overwrites it.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System
{
    public class BigGoalFinalizationSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Built once on the first GetTrigger call and reused for every later collector.
        /// </summary>
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public BigGoalFinalizationSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.Gradation.Removed()
                };
            }
            
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            // The collector fires on removal, so this check keeps only entities that have a
            // gradation again by execution time.
            return entity.hasGradation && entity.hasElementType && entity.elementType.Value == Data.ElementTypes.BigGoal;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // Order matters: CalculateScore compares against the stored count, and
                // ResetlastGradation then overwrites that count with the current one. Swapping
                // them would always give zero stars.
                CalculateScore(entity);
                ResetlastGradation(entity);
                entity.isInteractive = true;
                if (entity.hasCollisionAnimation)
                {
                    entity.RemoveCollisionAnimation();
                }

                // The three companion cells are found by board position, so the goal's
                // itemPosition must still be present here. Each one must also carry a Gradation,
                // because ResetlastGradation reads it.
                var down = _gameContext.GetEntityWithItemPosition(new UnityEngine.Vector2Int(
                    entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y));
                ResetlastGradation(down);
                down.isInteractive = true;
                if (down.hasCollisionAnimation)
                {
                    down.RemoveCollisionAnimation();
                }

                var diagonal = _gameContext.GetEntityWithItemPosition(new UnityEngine.Vector2Int(
                    entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y + 1));
                ResetlastGradation(diagonal);
                diagonal.isInteractive = true;
                if (diagonal.hasCollisionAnimation)
                {
                    diagonal.RemoveCollisionAnimation();
                }

                var horizontal = _gameContext.GetEntityWithItemPosition(new UnityEngine.Vector2Int(
                    entity.itemPosition.Value.x, entity.itemPosition.Value.y + 1));
                ResetlastGradation(horizontal);
                horizontal.isInteractive = true;
                if (horizontal.hasCollisionAnimation)
                {
                    horizontal.RemoveCollisionAnimation();
                }

                // Runs last, after all four cells are interactive again and their collision
                // animations are cleared.
                ValidateBigGoal(entity);
            }
        }

        private void ValidateBigGoal(GameEntity entity)
        {
            // A missing gradation counts as finished and leads to the destroy path.
            if (entity.hasGradation && entity.gradation.RemainingCount > 0)
            {
                ValidateSkin(entity);
            }
            else
            {
                ExecuteTask(DestroyAnimation(entity));
            }
        }

        private void ValidateSkin(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.BoxOfSweetsChange);
            var view = _services.ItemViews.Pool.Get(entity) as Views.BigGoalView;
            for (int i = 0; i < view.Gradations.Count; i++)
            {
                var skin = view.Gradations[i];
                // Skins at index RemainingCount and above are surplus. For example, with 4 skins
                // and a count of 2, indices 2 and 3 are removed. The activeSelf check means only
                // skins still visible count as a goal, so earlier hits are not counted twice.
                if (i > entity.gradation.RemainingCount - 1 && skin.gameObject.activeSelf)
                {
                    _services.LevelController.MatchGoal(Data.ElementTypes.BigGoal);
                    DestroyCroiassant(skin.gameObject);
                }
            }
        }

        private global::System.Collections.IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.BoxDestroySweets);
            var view = _services.ItemViews.Pool.Get(entity) as Views.BigGoalView;
            foreach (var skin in view.Gradations)
            {
                if (skin.gameObject.activeSelf)
                {
                    DestroyCroiassant(skin.gameObject);
                    // A goal is counted per remaining visible skin only when the goal's own cell
                    // is not marked as an empty board element.
                    if (entity.hasGameBoardElement && entity.gameBoardElement.TypeCell != TypeCell.empty)
                    {
                        _services.LevelController.MatchGoal(Data.ElementTypes.BigGoal);
                    }
                }
            }


            view.SetActiveCondition(0);
            view.Animation = "Destroy";

            // Every lookup below reads entity.itemPosition, which is why the goal's own components
            // are cleared only after all three companions.
            RemoveOldGradation(entity);
            var down = _gameContext.GetEntityWithItemPosition(new UnityEngine.Vector2Int(
                entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y));
            RemoveOldGradation(down);
            // Each companion is stripped of all components and left as an empty board cell.
            down.RemoveAllComponents();
            down.ReplaceGameBoardElement(TypeCell.empty);
            var diagonal =
                _gameContext.GetEntityWithItemPosition(new UnityEngine.Vector2Int(entity.itemPosition.Value.x + 1,
                    entity.itemPosition.Value.y + 1));
            RemoveOldGradation(diagonal);
            diagonal.RemoveAllComponents();
            diagonal.ReplaceGameBoardElement(TypeCell.empty);
            var horizontal = _gameContext.GetEntityWithItemPosition(new UnityEngine.Vector2Int(
               entity.itemPosition.Value.x, entity.itemPosition.Value.y+1));
            RemoveOldGradation(horizontal);
            horizontal.RemoveAllComponents();
            horizontal.ReplaceGameBoardElement(TypeCell.empty);

            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);

            // The entity goes back to the pool only after the destroy animation has had time to
            // play. The pool key is the lowercase enum name, "biggoal".
            yield
                return new Tasks.TaskWait(view.AnimationLength);
            _services.ItemEntity.PushEntity(entity, Data.ElementTypes.BigGoal.ToString().ToLower());
        }

        private void ResetlastGradation(GameEntity entity)
        {
            // Records the current RemainingCount as the new baseline for the next CalculateScore.
            _services.OldGradation.ResetGradation(entity, entity.gradation.RemainingCount);
        }

        private void CalculateScore(GameEntity entity)
        {
            int lastValue = 0;
            // GetOldGradation returns false when no baseline has been recorded, and then no stars
            // are given.
            if (_services.OldGradation.GetOldGradation(entity, ref lastValue))
            {
                int currentCount = entity.gradation.RemainingCount;
                // A negative count is clamped to 0. With a stored 1 and a current -1, count is 1,
                // so one star is added. With a stored 3 and a current 1, two stars are added. A
                // count of zero or below adds nothing.
                currentCount = currentCount < 0 ? 0 : currentCount;
                int count = lastValue - currentCount;
                var type = TypeStarHelper.GetStarPoints(entity.elementType.Value);
                for (int i = 0; i < count; i++)
                {
                    _services.LevelController.AddCountStars(type, Data.ElementTypes.BigGoal);
                }
            }
        }

        private void RemoveOldGradation(GameEntity entity)
        {
            _services.OldGradation.DeleteEntity(entity);
        }


        private global::System.Collections.IEnumerator PushCroissantDestroy(Assets.Script.View.Prefab.PrefabItemView destroyCroissant)
        {
            // The pooled effect is returned only after its own animation length has passed.
            yield return new Tasks.TaskWait(destroyCroissant.AnimationLength);
            _services.PrefabViews.Pool.Push(destroyCroissant);
        }

        private void DestroyCroiassant(UnityEngine.GameObject destroyCroiassant)
        {
            // Swaps the skin for a pooled effect placed at the same position. The skin is hidden,
            // and the effect plays "Destroy" and returns to the pool by itself.
            var crosaan = _services.PrefabViews.Pool.Pop(PrefabType.BigGoalСroissantDestroy);
            crosaan.gameObject.SetActive(true);
            crosaan.transform.position = destroyCroiassant.transform.position;
            destroyCroiassant.gameObject.SetActive(false);
            crosaan.Animation = "Destroy";
            ExecuteTask(PushCroissantDestroy(crosaan));
        }
    }
}
