/*
 * Updates suitcase elements whenever their Gradation is removed. In Entitas a replace also raises
 * the group's removed event, so each ReplaceGradation on a suitcase reaches Execute. A count of
 * zero or more plays the damage animation and records the suitcase as hit. A count below zero
 * destroys it, counts the goal and returns it to the pool. Game board events drive a second path:
 * ClearGradation empties the hit list when a power-up starts, and Match restores untouched
 * suitcases at zero to one level when it finishes.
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
    public class SuitCaseFinalizationSystem : BaseReactiveSystem
    {
        // Private Fields
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        /// <summary>
        /// Reused buffer refilled from the element group on each Match call.
        /// </summary>
        private List<GameEntity> _suitCase;
        /// <summary>
        /// Suitcases damaged since the last reset; Match leaves these alone.
        /// </summary>
        private List<GameEntity> _matchGradation;
        private IGroup<GameEntity> _groupElements;
        private const string RestoreAnimation = "Restore";
        
        // Constructors
        public SuitCaseFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _matchGradation = new List<GameEntity>();
            _suitCase = new List<GameEntity>();
            _groupElements = contexts.game.GetGroup(GameMatcher.ElementType);
            // Match restores depleted suitcases when a power-up finishes; ClearGradation resets
            // the hit list when one becomes active.
            _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP += Match;
            _services.GameBoardEvents.ON_ACTIVE_PLAY_POWER_UP += ClearGradation;
        }
        
        // Protected Methods
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            // The trigger array is built once and reused on later calls.
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.Gradation.Removed(),
                };
            }
            return context.CreateCollector(_triggerOnEvent);
        }
        
        // Private Methods
        private void ClearGradation(bool value)
        {
            // Only a true value clears the list.
            if (value)
            {
                _matchGradation.Clear();
            }
        }
        
        private void Match()
        {
            _groupElements.GetEntities(_suitCase);
            var suitCaseEntities = _suitCase.Where(x => 
                x.elementType.Value == ElementTypes.SuitCase &&
                !x.hasCollisionAnimation &&
                !x.isDestroy).ToArray();
            foreach (var entity in suitCaseEntities)
            {
                if(_matchGradation.Contains(entity)) continue;
                // Only a fully depleted suitcase is restored, from 0 to 1; one at 1 or higher is
                // skipped.
                if (entity.gradation.RemainingCount != 0) continue;
                // Incrementing the field in place raises no component event, so this restore does
                // not feed back into Execute.
                entity.gradation.RemainingCount++;
                var itemView = (SuitCaseView)_services.ItemViews.Pool.Get(entity);
                itemView.Gradation = entity.gradation.RemainingCount;
                var view = _services.ItemViews.Pool.Get(entity);
                view.Animation = RestoreAnimation;
            }

            // Clearing here means the next power-up round starts with an empty hit list.
            _matchGradation.Clear();
        }
        
        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == ElementTypes.SuitCase;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // Set non-interactive first; ValidateSkin makes it interactive again if it
                // survives.
                entity.isInteractive = false;
                
                if (entity.hasCollisionAnimation)
                {
                    entity.RemoveCollisionAnimation();
                }
                
                ValidateSuitCase(entity);
            }
        }
        
        private void ValidateSuitCase(GameEntity entity)
        {
            if (!entity.hasGradation)
                return;
            // Zero still counts as alive. For example 3 → 2 plays "Destroy3" and then "Idle2",
            // while 0 → -1 destroys the suitcase.
            if (entity.gradation.RemainingCount >= 0)
            {
                ExecuteTask(ValidateSkin(entity));
            }
            else
            {
                ExecuteTask(DestroyAnimation(entity));
            }
        }
        
        private IEnumerator ValidateSkin(GameEntity entity)
        {

            _services.SoundService.Play(SoundName.PearlChange);
            // Recording the hit stops Match from restoring this suitcase after the power-up.
            _matchGradation.Add(entity);
            entity.isInteractive = true;
            var itemView = (SuitCaseView)_services.ItemViews.Pool.Get(entity);
            var animatinName = "Destroy" + (entity.gradation.RemainingCount + 1);
            itemView.Animation = animatinName;
            itemView.Gradation = entity.gradation.RemainingCount;
            // Waits for the damage animation; the suitcase may lose its Gradation meanwhile, hence
            // the check below.
            yield return new TaskWait(itemView.AnimationLength);
            if (entity.hasGradation)
            {
                itemView.Animation = "Idle" + (entity.gradation.RemainingCount);
            }
        }
        
        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.PearlDestroy);
            var view = (SuitCaseView) _services.ItemViews.Pool.Get(entity);
            view.Animation = "Destroy" + (0);
            // Removing all components and then adding an empty board element leaves the cell
            // marked empty.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            // The goal is counted at once; the stars come after the animation.
            _services.LevelController.MatchGoal(ElementTypes.SuitCase);

            yield return new TaskWait(view.AnimationLength);
            _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.SuitCase);
            _services.ItemEntity.PushEntity(entity, ElementTypes.SuitCase.ToString().ToLower());

        }
    }
}
