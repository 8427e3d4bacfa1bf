/*
 * Hammer: it destroys or damages the single tapped item. After the shared Play flight,
 * LaunchAbility starts the button's Destroy animation and resolves the hit 0.65 s later. Any
 * bubble on the cell bursts. Basic elements and power-ups go into an Ability collision. Cages,
 * clay and ColoredBall2 go to their logic systems' ForceDestroy, and graded goal boxes lose one
 * level. Additional-move items grant their moves, and any other item is scored, removed and
 * pooled. Complete runs at the end, and the hammer owns four logic systems built on each
 * Initialize.
 */
using Match2.Data;
using Match2.Tasks;
using Match2.Utilities;
using Match2.System;
using UnityEngine;
using DG.Tweening;

namespace Match2.Services
{
    public class HammerAbility:BaseAbilityLogic
    {

        ColoredBall2Logic _coloredBall2Logic;
        BubleLogicSystem _bubleLogicSystem;
        CageLogic _cageLogic;
        ClayLogicSystem _clayLogic;
        public HammerAbility()
        {

        }
        public override void Initialize(AbilityId id, Contexts contexts, ServicesContext services)
        {
            base.Initialize(id, contexts, services);
            _bubleLogicSystem = new BubleLogicSystem();
            _bubleLogicSystem.InitializeSystem(contexts, services);

            _coloredBall2Logic = new ColoredBall2Logic();
            _coloredBall2Logic.InitializeSystem(contexts, services);

            _cageLogic = new CageLogic();
            _cageLogic.InitializeSystem(contexts, services);

            _clayLogic = new ClayLogicSystem();
            _clayLogic.InitializeSystem(contexts, services);
        }
        public override bool IsTapValid(GameEntity targetEntity)
        {
            // Accepts interactive elements or power-ups that have no DropDown or Ufo component.
            return targetEntity.isInteractive && !targetEntity.hasDropDown
                && !targetEntity.hasUfo
                && (targetEntity.hasElementType || targetEntity.hasPowerUp);
        }

        public override void Play(GameEntity targetEntity)
        {
            base.Play(targetEntity);
            // The hammer sound follows the AbilityGet sound played by base Play.
            _services.SoundService.Play(SoundName.HammerUse, 1);
        }

        protected override void LaunchAbility()
        {
            DesroyItemHammer(_touchEntity);
        }

        private void DesroyItemHammer(GameEntity destroyEntity)
        {
            if (destroyEntity != null)
            {
                _selectAbility.AnimationWithoutRebind = "Destroy";
                // The hit is resolved 0.65 s after Destroy starts, ignoring time scale; the entity
                // is captured by the closure.
                DOVirtual.DelayedCall(0.65f, () =>
                {
                    // The bubble is looked up by the item's position, or by the bubble component's
                    // own position.
                    if (destroyEntity.hasItemPosition)
                    {
                        _bubleLogicSystem.DestroyBubleByPosition(destroyEntity.itemPosition.Value);
                    }
                    else if (destroyEntity.hasBubble)
                    {
                        _bubleLogicSystem.DestroyBubleByPosition(destroyEntity.bubble.position);
                    }

                    // These element types are checked before gradation, so even a graded Cell or
                    // ColoredBall is resolved through collision.
                    if (destroyEntity.hasElementType && (destroyEntity.elementType.Value == ElementTypes.Cell
                            || destroyEntity.elementType.Value == ElementTypes.Generator
                            || destroyEntity.elementType.Value == ElementTypes.GeneratorBubble
                            || destroyEntity.elementType.Value == ElementTypes.ColoredBall))
                    {
                        destroyEntity.ReplaceCollisionAnimation(TypeCollision.Ability);
                    }
                    else if (destroyEntity.hasPowerUp)
                    {
                        destroyEntity.ReplaceCollisionAnimation(TypeCollision.Ability);
                    }
                    else if (destroyEntity.hasGradation)
                    {
                        // Cages, clay and ColoredBall2 are destroyed through their own logic.
                        // BigGoal and box types lose one level, e.g. a count of 3 becomes 2.
                        if (destroyEntity.hasElementType && destroyEntity.elementType.Value == ElementTypes.Cage)
                        {
                            _cageLogic.ForceDestroy(destroyEntity);
                            
                        }
                        else if (destroyEntity.hasElementType && (destroyEntity.elementType.Value == ElementTypes.Clay
                             || destroyEntity.elementType.Value == ElementTypes.ClayAim))
                        {
                            _clayLogic.ForceDestroy(destroyEntity);
                        }
                        else if (destroyEntity.hasElementType && destroyEntity.elementType.Value == ElementTypes.ColoredBall2)
                        {
                            _coloredBall2Logic.ForceDestroy(destroyEntity);
                        }
                        else if (destroyEntity.hasElementType && (destroyEntity.elementType.Value == ElementTypes.BigGoal
                            || destroyEntity.elementType.Value == ElementTypes.BoxOfSweets
                            || destroyEntity.elementType.Value == ElementTypes.SameBoxOfSweets))
                        {
                            destroyEntity.ReplaceGradation(destroyEntity.gradation.RemainingCount - 1);
                        }
                        else
                        {
                            // Any other graded type has its gradation set to -1, whatever its
                            // current count.
                            destroyEntity.ReplaceGradation(-1);
                        }
                    }

                    else if (destroyEntity.hasAdditionalMoves)
                    {
                        // Additional-move items grant their moves and stars, then are removed and
                        // pooled under their lower-case type name.
                        Match2Events.AddMove(destroyEntity.additionalMoves.MovesCount);
                        var type = destroyEntity.elementType.Value;
                        _services.LevelController.AddCountStars(TypeStarHelper.GetStarPoints(type), type);
                        destroyEntity.RemoveAllComponents();
                        _services.ItemEntity.PushEntity(destroyEntity, type.ToString().ToLower());
                    }
                    else
                    {
                        // Every remaining item is scored by its element type, counted toward the
                        // goal, stripped and pooled; it must carry an element type.
                        _services.LevelController.AddCountStars(
                            TypeStarHelper.GetStarPoints(destroyEntity.elementType.Value), destroyEntity.elementType.Value);
                        var elementType = destroyEntity.elementType.Value;
                        _services.LevelController.MatchGoal(elementType);
                        destroyEntity.RemoveAllComponents();
                        _services.ItemEntity.PushEntity(destroyEntity, elementType.ToString().ToLower());
                    }
                    // Complete runs inside the delayed callback, so the hammer stays active until
                    // the hit is resolved, and it clears the power-up flag.
                    Complete(AbilityId.Hammer);
                }, true);
            }         
        }
    }
}
