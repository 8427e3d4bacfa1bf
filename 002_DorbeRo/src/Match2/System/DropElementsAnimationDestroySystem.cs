/*
 * Removes drop elements once they reach a drop-down point. It checks every ItemPosition change on
 * a drop-down entity that is not already being destroyed. Regular drop elements are tested with
 * IsDropDownPoint and big ones with IsBigDropPoint; a hit starts a destroy task. An element
 * anywhere else plays Landing if it carries a collision animation. The task hands the entity to
 * the goal service when the level has an open drop goal; otherwise it flags the entity for Destroy
 * and returns it to the item pool.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;


namespace Match2.System {
    public class DropElementsAnimationDestroySystem : BaseReactiveSystem {

        private readonly GameContext _contexts;

        public DropElementsAnimationDestroySystem (Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _contexts = contexts.game;
        }

        protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context) {
            return context.CreateCollector (GameMatcher.ItemPosition);
        }

        protected override bool Filter (GameEntity entity) {
            // Entities already flagged Destroy or ForceDestroy are skipped, so an element in its
            // destroy task is not handled twice.
            return entity.hasDropDown
                   && entity.hasItemPosition
                   && ! entity.isDestroy
                   && ! entity.isForceDestroy;
        }

        protected override void Execute (List<GameEntity> entities) {
            foreach (var entity in entities)
            {
                // The dropDown type decides which drop-point test applies; the two branches are
                // checked independently.
                if(entity.dropDown.ElementTypes == ElementTypes.DropElement)
                {
                    if (_services.DropDownService.IsDropDownPoint(entity.itemPosition.Value))
                    {
                        AnimateDestroyDropElement (entity);
                    }
                    else
                    {
                        if (entity.hasCollisionAnimation)
                        {
                            var view = _services.ItemViews.Pool.Get(entity);
                            view.Animation = "Landing";
                        }
                    }
                }

                if(entity.dropDown.ElementTypes == ElementTypes.BigDropElement)
                {
                    if (_services.DropDownService.IsBigDropPoint(entity.itemPosition.Value))
                    {
                        AnimateDestroyBigDropElement (entity);
                    }
                    else
                    {
                        if (entity.hasCollisionAnimation)
                        {
                            var view = _services.ItemViews.Pool.Get(entity);
                            view.Animation = "Landing";
                        }
                    }
                }
            }
        }

        private void AnimateDestroyBigDropElement (GameEntity _headEntity) {
            var group = _contexts.GetGroup (GameMatcher.AnyOf (GameMatcher.PowerUp));

            foreach (var entity in group) {
                // While any power-up is active the element stays where it is; the check runs again
                // on its next position change.
                if (entity.powerUp.IsActive)
                    return;
            }

            var view = _services.ItemViews.Pool.Get (_headEntity);
            ExecuteTask (DestroyBigCactus (_headEntity, view.AnimationLength));
        }

        private void AnimateDestroyDropElement(GameEntity _headEntity)
        {
            var group = _contexts.GetGroup (GameMatcher.AnyOf (GameMatcher.PowerUp));
            foreach (var entity in group) {
                if (entity.powerUp.IsActive)
                    return;
            }
            var view = _services.ItemViews.Pool.Get (_headEntity);
            ExecuteTask (DestroyCactus (_headEntity, view.AnimationLength));
        }

        private IEnumerator DestroyCactus(GameEntity headEntity, float animationLength)
        {
            _services.SoundService.Play (SoundName.CactusDestroy);
            // ForceDestroy is set first, so Filter here, in DropElementsAnimationSystem and in
            // DropElementsTouchSystem rejects this entity from now on.
            headEntity.isForceDestroy = true;
    
            // The first goal of either drop type is used, whichever type the removed element has.
            var gt = Match2Events.LevelGoal.FirstOrDefault(x => x.Type == ElementTypes.DropElement || x.Type == ElementTypes.BigDropElement);

            // A goal count above zero means the element still counts towards the level, so the HUD
            // entry of the same type goes to GoalComplete together with the entity.
            if (gt != null && gt.CountGoal > 0) {

                var gi = _services.Match2Finalization.ViewHud.ListTarget
                    .Find (x => x.LevelGoalInfo.Type == gt.Type);
                gi.LevelGoalInfo.Type = gt.Type;
                _services.GoalService.GoalComplete (headEntity, gi);

            } else {

                headEntity.isDestroy = true;
                // Otherwise the element leaves at once and is pooled under its lower-case drop
                // type name.
                _services.ItemEntity.PushEntity(headEntity, headEntity.dropDown.ElementTypes.ToString().ToLower());

            }
            yield return new TaskWait (0);
        }

        private IEnumerator DestroyBigCactus(GameEntity headEntity, float animationLength)
        {
            _services.SoundService.Play (SoundName.BigCactusDestroy);
            headEntity.isForceDestroy = true;

            // The child entities are the other cells the big element covers; each becomes an empty
            // board cell before the head is handled.
            foreach (var entity in headEntity.childs.Childs) {
                entity.RemoveAllComponents ();
                entity.ReplaceGameBoardElement (TypeCell.empty);
            }

            var gt = Match2Events.LevelGoal.FirstOrDefault(x => x.Type == ElementTypes.DropElement || x.Type == ElementTypes.BigDropElement);
            
            if (gt != null && gt.CountGoal > 0) {

                var gi = _services.Match2Finalization.ViewHud.ListTarget
                    .Find(x => x.LevelGoalInfo.Type == gt.Type);
                // The HUD entry's type is set to BigDropElement even when the goal found was for
                // regular drop elements.
                gi.LevelGoalInfo.Type = ElementTypes.BigDropElement;
                _services.GoalService.GoalComplete (headEntity, gi);

            } else { 
                headEntity.isDestroy = true;
                _services.ItemEntity.PushEntity(headEntity, headEntity.dropDown.ElementTypes.ToString().ToLower());
            }
            // The task ends after a single zero wait, because all of its work is done before this
            // point.
            yield return new TaskWait (0);
        }
    }

}
