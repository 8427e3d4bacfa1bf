/*
 * Cross fireworks: it creates a horizontal and a vertical line power-up on the tapped cell and
 * sets both into an Ability collision. Then it handles the tapped item itself: a power-up is also
 * set to collide. A colored item has any bubble on its cell burst, and it is either sent to the
 * goal service or removed and pooled. The rockets are created after the button's Active animation,
 * and Complete runs right after that.
 */
using System.Linq;
using Match2.Data;
using Match2.System;
using UnityEngine;
using DG.Tweening;

namespace Match2.Services
{
    public class CrossFireworksAbility:BaseAbilityLogic
    {
        /// <summary>
        /// Created anew on each Initialize.
        /// </summary>
        BubleLogicSystem _bubleLogicSystem;
        public CrossFireworksAbility() { }
        public override void Initialize(AbilityId id, Contexts contexts, ServicesContext services)
        {
            base.Initialize(id, contexts, services);
            _bubleLogicSystem = new BubleLogicSystem();
            _bubleLogicSystem.InitializeSystem(contexts, services);
        }
        public override bool IsTapValid(GameEntity targetEntity)
        {
            // Accepts interactive elements or power-ups that are not drop-down, UFO or bubble
            // entities, are not marked for destruction and are not already colliding.
            return !targetEntity.hasDropDown
                && !targetEntity.hasUfo
                && !targetEntity.hasBubble
                && !targetEntity.isDestroy
                && !targetEntity.hasCollisionAnimation
                && targetEntity.isInteractive
                && (targetEntity.hasElementType || targetEntity.hasPowerUp);
        }

        protected override void LaunchAbility()
        {
            _selectAbility.AnimationWithoutRebind = "Active";

            // The delay equals the Active animation's length and ignores time scale, so the
            // rockets appear when that animation ends.
            DOVirtual.DelayedCall(_selectAbility.AnimationLength, () =>
            {
                _services.SoundService.Play(SoundName.CrossFireworksUse, 1);
                CreateTwoRockets(_touchEntity);
                // UpdateStatusPowerUp does not handle CrossFireworks, so Complete leaves the
                // power-up flag unchanged here.
                Complete(AbilityId.CrossFireworks);
            }, true);
        }

        private void CreateTwoRockets(GameEntity destroyEntity)
        {
            if (destroyEntity != null)
            {
                var position = destroyEntity.itemPosition.Value;
                // Both rockets start on the tapped cell, one per direction.
                var horizontalRocket = _services.ItemEntity.CreateCrossFireworkCreateLinePowerUp(position, Direction.Horizontal);
                var verticalRocket = _services.ItemEntity.CreateCrossFireworkCreateLinePowerUp(position, Direction.Vertical);

                verticalRocket.AddPowerUpAnimation(
                    Combination.CrossFireworksAbility, false, false);
                horizontalRocket.AddPowerUpAnimation(
                    Combination.CrossFireworksAbility, false, false);

                horizontalRocket.ReplaceCollisionAnimation(TypeCollision.Ability);
                verticalRocket.ReplaceCollisionAnimation(TypeCollision.Ability);
                // A tapped power-up is triggered through collision; tapped items that are neither
                // power-ups nor colored are not changed here.
                if (destroyEntity.hasPowerUp)
                {
                    destroyEntity.ReplaceCollisionAnimation(TypeCollision.Ability);
                }
                else if (destroyEntity.hasColor)
                {
                    if (destroyEntity.hasItemPosition)
                    {
                        _bubleLogicSystem.
                       DestroyBubleByPosition(destroyEntity.itemPosition.Value);

                    }
                    else if (destroyEntity.hasBubble)
                    {
                        _bubleLogicSystem.DestroyBubleByPosition(destroyEntity.bubble.position);
                    }


                    // A cube goal of this color with a positive count takes the entity as goal
                    // progress, paired with the HUD target of the same color.
                    var level = Match2Events.LevelGoal.FirstOrDefault(x => x.Color == destroyEntity.color.Value);
                    if (level != null && level.CountGoal > 0 && level.Type == ElementTypes.Cube)
                    {
                        var goalInfo = _services.Match2Finalization.ViewHud.ListTarget.Find((x) =>
                        {
                            return x.LevelGoalInfo.Color == destroyEntity.color.Value;
                        });
                        destroyEntity.isGoal = true;
                        destroyEntity.isDestroy = true;
                        _services.GoalService.GoalComplete(destroyEntity, goalInfo);
                    }
                    else
                    {
                        // Otherwise the element-type goal is credited. The type is read before
                        // RemoveAllComponents so it can name the pool key, e.g. a Cell is pushed
                        // under "cell".
                        _services.LevelController.MatchGoal(destroyEntity.elementType.Value);
                        var elementType = destroyEntity.elementType.Value;
                        destroyEntity.RemoveAllComponents();
                        _services.ItemEntity.PushEntity(destroyEntity, elementType.ToString().ToLower());
                    }
                }
            }         
        }
    }
}
