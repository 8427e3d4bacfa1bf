/*
 * Reacts when a StaticBlocker's gradation is replaced or removed: it re-arms the blocker, awards a
 * Bomb star, and then either plays a skin change or, once the count falls below zero, destroys it.
 * StaticBlockerMatchSystem lowers the count via ReplaceGradation, which reaches this Removed
 * trigger because Entitas reports a replacement as a removal followed by an addition. Both
 * outcomes run as tasks that wait for the view's animation length.
 */
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using System.Collections;
using System.Collections.Generic;

namespace Match2.System
{
    public class StaticBlockerFinalizationSystem : BaseReactiveSystem
    {
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public StaticBlockerFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[1];
                _triggerOnEvent[0] = new TriggerOnEvent<GameEntity>(GameMatcher.Gradation, GroupEvent.Removed);
            }
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity) => entity.hasElementType && entity.elementType.Value == ElementTypes.StaticBlocker;

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                entity.isInteractive = true;
                // The blocker becomes interactive again but stays fixed in its cell.
                entity.isMovable = false;

                ValidateButterfly(entity);
            }
        }

        private void ValidateButterfly(GameEntity entity)
        {
            if (entity.hasGradation)
            {
                // Zero still counts as alive: a drop from 1 to 0 changes the skin, and only a drop
                // from 0 to -1 destroys the blocker.
                if (entity.gradation.RemainingCount >= 0)
                {
                    ExecuteTask(ValidateSkin(entity));
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.StaticBlocker);
                }
                else
                {
                    ExecuteTask(DestroyAnimation(entity));
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.StaticBlocker);
                }
            }
        }

        private IEnumerator ValidateSkin(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.ButterfliesChange);
            var itemView = _services.ItemViews.Pool.Get(entity) as ButterflyView;
            // During the destroy animation the view shows the previous state, count + 1; after the
            // wait it shows the current count with the Idle animation.
            itemView.SetActiveCondition(entity.gradation.RemainingCount + 1);
            itemView.Animation = "Destroy";
            if (entity.hasCollisionAnimation)
            {
                entity.RemoveCollisionAnimation();
            }
            yield return new TaskWait(itemView.AnimationLength);
            // The component may be gone after the wait, for example if DestroyAnimation stripped
            // the entity in the meantime, so the final skin is set only if it is still there.
            if (entity.hasGradation)
            {
                itemView.SetActiveCondition(entity.gradation.RemainingCount);
                itemView.Animation = "Idle";
            }
        }

        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.ButterfliesDestroy);
            var view = _services.ItemViews.Pool.Get(entity) as ButterflyView;
            view.Butterflyes.gameObject.SetActive(false);
            view.SetActiveCondition(0);
            view.Animation = "Destroy";
            // Components are removed and the cell marked empty right away, and the goal is counted
            // at that moment; the entity is flagged Destroy and pooled only after the wait.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            _services.LevelController.MatchGoal(ElementTypes.StaticBlocker);
            yield return new TaskWait(view.AnimationLength);
            entity.isDestroy = true;
            _services.ItemEntity.PushEntity(entity, ElementTypes.StaticBlocker.ToString().ToLower());
        }
    }
}
