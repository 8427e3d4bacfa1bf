/*
 * Reacts when a Gradation component is added to a box-of-sweets entity and settles the outcome of
 * the hit. For each box it first awards stars for the drop from the last recorded count. It then
 * clears hit state on the box and its child cells and records the current count as the new
 * baseline; this order matters because the reset overwrites the value the score is measured
 * against. A box with lamps left loses one lamp per step of the drop, tracked through the count
 * stored on the cell to its right. A box at zero plays its destroy animation, empties all four
 * cells of its 2x2 footprint and goes back to the entity pool once the animation ends.
 */
using Entitas;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Match2.Tasks;
using Match2.Data;
using Match2.Services;
using Match2.Views;

namespace Match2.System
{
    public class BoxOfSweetsFinalizationSystem : BaseReactiveSystem
    {
        public BoxOfSweetsFinalizationSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
        }

        /// <summary>
        /// Built on the first call and reused afterwards; each call still creates a new collector
        /// from it.
        /// </summary>
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[1]
                {
                    new TriggerOnEvent<GameEntity>(GameMatcher.Gradation, GroupEvent.Added ),
                };
            }

            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            // The trigger fires for any element type, so the filter keeps box-of-sweets entities
            // only, and of them the box itself, not its three helper cells.
            return entity.hasGradation && entity.hasElementType && entity.elementType.Value == ElementTypes.BoxOfSweets && entity.hasChilds;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                CalculateScore(entity);
                ResetEntity(entity);
                // The helper cells are reset too, so each one is interactive again and has its
                // baseline count refreshed.
                foreach (var e in entity.childs.Childs)
                {
                    ResetEntity(e);
                }

                ValidateBoxOfSweets(entity);
            }
        }

        private void ValidateBoxOfSweets(GameEntity entity)
        {
            // A positive count updates the lamps; zero or below destroys the box.
            if (entity.gradation.RemainingCount > 0)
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
            _services.SoundService.Play(SoundName.ColoredLanternsChange);
            
            // The cell to the right keeps the count as it stood after the previous hit, so the
            // loop runs once per lamp lost since then. With 5 stored there and 3 on the box, i
            // takes 3 and 4, and two lamps go.
            var lampEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y));

            for (int i = entity.gradation.RemainingCount; i < lampEntity.gradation.RemainingCount; i++)
            {
                // A colour already set in DestroyItemColor is used for the first lamp. Otherwise a
                // colour is drawn at random from those still held; the integer Random.Range
                // excludes its upper bound.
                if (entity.boxOfSweets.DestroyItemColor == ElementColors.None)
                {
                    entity.boxOfSweets.DestroyItemColor = entity.boxOfSweets.ContainColors[UnityEngine.Random.Range(0, entity.boxOfSweets.ContainColors.Count)];
                }

                var view = _services.ItemViews.Pool.Get(entity) as BoxOfSweetsView;
                var lampView = view.Lamps[entity.boxOfSweets.DestroyItemColor];
                // Lifting the lamp 10 above the box keeps its destroy animation drawn in front of
                // the box.
                lampView.IconOrder = view.Order + 10;
                PlayAnimation(lampView.Animator, "Destroy");

                // The colour is removed from both the component and the view, so later draws
                // cannot pick a lamp that is already gone. Each lamp counts once toward the level
                // goal.
                entity.boxOfSweets.ContainColors.Remove(entity.boxOfSweets.DestroyItemColor);
                view.Lamps.Remove(entity.boxOfSweets.DestroyItemColor);
                _services.LevelController.MatchGoal(ElementTypes.BoxOfSweets);
                entity.boxOfSweets.DestroyItemColor = ElementColors.None;
            }

            // Storing the new count on the neighbour sets the baseline for the next hit.
            lampEntity.gradation.RemainingCount = entity.gradation.RemainingCount;
        }

        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.BoxDestroyLanterns);

            var view = _services.ItemViews.Pool.Get(entity) as BoxOfSweetsView;
            view.Animation = "Destroy";
            // Each lamp still standing counts once toward the goal, so a box destroyed in a single
            // hit credits all of its lamps.
            foreach (var color in entity.boxOfSweets.ContainColors)
            {
                _services.LevelController.MatchGoal(ElementTypes.BoxOfSweets);
            }

            // The box and its three neighbouring cells lose their stored baselines and all their
            // components, and become empty board cells right away, while the view animation keeps
            // playing.
            RemoveOldGradation(entity);
            GameEntity subEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y));
            RemoveOldGradation(subEntity);
            subEntity.RemoveAllComponents();
            subEntity.ReplaceGameBoardElement(TypeCell.empty);
            subEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y + 1));
            RemoveOldGradation(subEntity);
            subEntity.RemoveAllComponents();
            subEntity.ReplaceGameBoardElement(TypeCell.empty);
            subEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x, entity.itemPosition.Value.y + 1));
            RemoveOldGradation(subEntity);
            subEntity.RemoveAllComponents();
            subEntity.ReplaceGameBoardElement(TypeCell.empty);
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);

            // The wait uses the length of the state the view is now in, so the entity is flagged
            // destroyed and pooled only after the destroy animation has run.
            yield return new TaskWait(view.AnimationLength);
            {
                entity.isDestroy = true;
                // The pool key is the element type name in lower case.
                _services.ItemEntity.PushEntity(entity, ElementTypes.BoxOfSweets.ToString().ToLower());
            }
        }

        /// <summary>
        /// Rebind and Update(0) restart the animator from time 0 and apply the first frame at once.
        /// A null name or an inactive object stops playback instead.
        /// </summary>
        public void PlayAnimation(Animator animator, string value)
        {
            if (value != null && animator.gameObject.activeSelf)
            {
                animator.Rebind();
                animator.Play(value, -1, 0);
                animator.Update(0);
            }
            else
            {
                animator.StopPlayback();
            }
        }

        /// <summary>
        /// Stores the current count as the baseline that CalculateScore compares against on the
        /// next hit.
        /// </summary>
        private void ResetlastGradation(GameEntity entity)
        {
            _services.OldGradation.ResetGradation(entity, entity.gradation.RemainingCount);
        }
        
        private void CalculateScore(GameEntity entity)
        {
            int oldGradation = 0;
            // Without a stored baseline, no stars are given. Negative counts are clamped to 0, so
            // a baseline of 4 and a count of -1 give 4 stars of this element's star type.
            if (_services.OldGradation.GetOldGradation(entity, ref oldGradation))
            {
                var tempRemainingCount = entity.gradation.RemainingCount;
                tempRemainingCount = tempRemainingCount < 0 ? 0 : tempRemainingCount;
                var different = oldGradation - tempRemainingCount;

                var starType = TypeStarHelper.GetStarPoints(entity.elementType.Value);
                
                for (var i = 0; i < different; i++)
                {
                    _services.LevelController.AddCountStars(starType, ElementTypes.BoxOfSweets);
                }
            }
        }
        
        private void RemoveOldGradation(GameEntity entity)
        {
            _services.OldGradation.DeleteEntity(entity);
        }

        /// <summary>
        /// Clears the hit animation, makes the entity interactive again and refreshes its baseline.
        /// </summary>
        private void ResetEntity(GameEntity entity)
        {
            if (entity.hasCollisionAnimation)
            {
                entity.RemoveCollisionAnimation();
            }

            entity.isInteractive = true;
            ResetlastGradation(entity);
        }
    }
}
