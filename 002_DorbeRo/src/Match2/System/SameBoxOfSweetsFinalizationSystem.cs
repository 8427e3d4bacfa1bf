/*
 * Handles a SameBoxOfSweets whose gradation count changes: it scores the drop, re-arms the box and
 * its child cells, then either removes lamps from the view or, once the count reaches zero, runs
 * the destroy sequence. The box spans a 2x2 block. The cell at x+1 keeps a mirror of the last
 * shown count, which ValidateSkin compares against, and DestroyAnimation empties the other three
 * cells of the block. SameBoxOfSweetsMatchSystem lowers the count with ReplaceGradation, and that
 * replacement reaches this collector.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class SameBoxOfSweetsFinalizationSystem : BaseReactiveSystem
    {
        private Contexts _contexts;
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public SameBoxOfSweetsFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _contexts = contexts;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[1];
                // In Entitas a replaced component makes the group raise a removal and then an
                // addition, so this Removed trigger also fires on ReplaceGradation; Filter's
                // hasGradation keeps only boxes that still hold the component.
                _triggerOnEvent[0] = new TriggerOnEvent<GameEntity>(GameMatcher.Gradation, GroupEvent.Removed);
            }
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity) => entity.hasGradation && entity.hasElementType && entity.elementType.Value == ElementTypes.SameBoxOfSweets;

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // Must run before ResetEntity, which overwrites the stored old gradation with the
                // current count; in the other order the drop would always read as zero.
                CalculateScore(entity);

                ResetEntity(entity);
                // Every box reaching this point is expected to carry the Childs component; its
                // child cells are re-armed together with the box.
                foreach (var child in entity.childs.Childs)
                {
                    ResetEntity(child);
                }

                ValidateBoxOfSweets(entity);
            }
        }

        private void ValidateBoxOfSweets(GameEntity entity)
        {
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
            var subEntity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y));
            // One lamp is removed and one BoxOfSweets goal counted per lost step; with the box now
            // at 2 and the mirror at 4, i runs 2 and 3 and two lamps go.
            for (var i = entity.gradation.RemainingCount; i < subEntity.gradation.RemainingCount; i++)
            {
                var boxOfSweetsView = _services.ItemViews.Pool.Get(entity) as BoxOfSweetsView;
                var lampItemView = boxOfSweetsView.SameLamps.Last();
                // Raised above the box's sorting order so the lamp's destroy animation draws on
                // top of it.
                lampItemView.IconOrder = boxOfSweetsView.Order + 10;
                PlayAnimation(lampItemView.Animator, "Destroy");
                boxOfSweetsView.SameLamps.Remove(lampItemView);
                _services.LevelController.MatchGoal(ElementTypes.BoxOfSweets);
            }
            // Syncing the mirror makes the next call count only newer losses.
            subEntity.gradation.RemainingCount = entity.gradation.RemainingCount;
        }

        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            var view = _services.ItemViews.Pool.Get(entity) as BoxOfSweetsView;
            view.Animation = "Destroy";
            // One goal is counted for each lamp still shown, since they all leave with the box at
            // once.
            foreach (var lamp in view.SameLamps)
            {
                _services.LevelController.MatchGoal(ElementTypes.BoxOfSweets);
            }
            RemoveOldGradation(entity);
            // The neighbouring cells are looked up while entity still has ItemPosition; after
            // entity.RemoveAllComponents below, that position would be gone.
            var subEntity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y));
            RemoveOldGradation(subEntity);
            subEntity.RemoveAllComponents();
            subEntity.ReplaceGameBoardElement(TypeCell.empty);

            subEntity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x + 1, entity.itemPosition.Value.y + 1));
            RemoveOldGradation(subEntity);
            subEntity.RemoveAllComponents();
            subEntity.ReplaceGameBoardElement(TypeCell.empty);

            subEntity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(entity.itemPosition.Value.x, entity.itemPosition.Value.y + 1));
            RemoveOldGradation(subEntity);
            subEntity.RemoveAllComponents();
            subEntity.ReplaceGameBoardElement(TypeCell.empty);

            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            // The view reference taken at the top is still used here; only after the animation
            // length is the entity flagged Destroy and returned to the pool under its lowercase
            // type name.
            yield return new TaskWait(view.AnimationLength);
            entity.isDestroy = true;
            _services.ItemEntity.PushEntity(entity, ElementTypes.SameBoxOfSweets.ToString().ToLower());
        }
        
        public void PlayAnimation(Animator animator, string value)
        {
            // Rebind resets the animator, Play starts the state from time 0 on the default layer,
            // and Update(0) applies its first frame at once; an inactive object or a null state
            // only stops playback.
            if (value != null && animator.gameObject.activeSelf)
            {
                animator.Rebind();
                animator.Play(value, -1, 0f);
                animator.Update(0f);
            }
            else
            {
                animator.StopPlayback();
            }
        }

        private void ResetlastGradation(GameEntity entity)
        {
            _services.OldGradation.ResetGradation(entity, entity.gradation.RemainingCount);
        }

        private void CalculateScore(GameEntity entity)
        {
            var oldGradation = 0;
            // Stars are added only when the OldGradation service holds a record for this entity.
            if (_services.OldGradation.GetOldGradation(entity, ref oldGradation))
            {
                var gradationCount = entity.gradation.RemainingCount;
                // Counts below zero are clamped, so an old count of 3 and a new count of -1 yield
                // 3 stars, the same as a new count of 0.
                gradationCount = gradationCount < 0 ? 0 : gradationCount;
                var computeMathGradation = oldGradation - gradationCount;
                var starsIndex = TypeStarHelper.GetStarPoints(entity.elementType.Value);
                for (var i = 0; i < computeMathGradation; i++)
                {
                    _services.LevelController.AddCountStars(starsIndex, ElementTypes.SameBoxOfSweets);
                }
            }
        }

        private void RemoveOldGradation(GameEntity entity)
        {
            _services.OldGradation.DeleteEntity(entity);
        }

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
