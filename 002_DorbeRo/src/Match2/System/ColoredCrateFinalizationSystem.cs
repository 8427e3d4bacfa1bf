/*
 * Reacts to gradation changes on ColoredCrate elements. Each change locks the crate in place. A
 * count of zero or more only updates the crate's look; a negative count runs a destroy task. Bomb
 * stars are credited in both cases. The destroy task clears the cell at once, but it flags the
 * entity for Destroy and returns it to the item pool only after the animation plus an extra wait.
 */
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Match2.Tasks;

namespace Match2.System
{
    public class ColoredCrateFinalizationSystem : BaseReactiveSystem
    {
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        
        public ColoredCrateFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {}

        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            // The trigger array is built on the first call and reused if the collector is
            // requested again.
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[1];
                _triggerOnEvent[0] = new TriggerOnEvent<GameEntity>(GameMatcher.Gradation, GroupEvent.Removed);
            }
            
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return  entity.hasElementType
                    && entity.hasGradation
                    &&entity.elementType.Value == ElementTypes.ColoredCrate;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                entity.isMovable = false;
                ValidateColoredCrate(entity);
            }
        }

        private void ValidateColoredCrate(GameEntity entity)
        {
            if(entity.hasGradation)
            {
                // A crate survives at zero. With a count of 2, one match leaves 1 and a second
                // leaves 0; only a third match, giving -1, takes the else branch.
                if (entity.gradation.RemainingCount >= 0)
                {
                    ValidateSkin(entity);
                    entity.isInteractive = true;
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.ColoredCrate);
                }
                else
                {
                    ExecuteTask(DestroyAnimation(entity));
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.ColoredCrate);
                }
            }
        }
        
        private void ValidateSkin(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.ColoredCrateChange);
            ColoredCrateView coloredCare = _services.ItemViews.Pool.Get(entity) as ColoredCrateView;
            coloredCare.Gradation = entity.gradation.RemainingCount;
            // The clip name adds one to the new count, so a crate dropping from 2 to 1 plays
            // Destroy2 and one dropping to 0 plays Destroy1; Destroy0 is left for the removal in
            // DestroyAnimation.
            coloredCare.Animation = "Destroy" + (entity.gradation.RemainingCount + 1);
            if (entity.hasCollisionAnimation)
            {
                entity.RemoveCollisionAnimation();
            }
        }

        private IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.ColoredCrateChange);
            ColoredCrateView coloredCare = _services.ItemViews.Pool.Get(entity) as ColoredCrateView;
            coloredCare.Animation = "Destroy0";
            entity.isInteractive = false;
            // The cell is emptied and the goal counted straight away, while the view keeps playing
            // Destroy0 through the wait.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            _services.LevelController.MatchGoal(ElementTypes.ColoredCrate);
            // The wait is the animation length plus three more units, so the Destroy flag and the
            // pool push come after the clip has finished.
            yield return new TaskWait(coloredCare.AnimationLength + 3f);
            // Setting Destroy here reaches every collector that listens for that flag.
            entity.isDestroy = true;

            _services.ItemEntity.PushEntity(entity, ElementTypes.ColoredCrate.ToString().ToLower());
        }
    }
}
