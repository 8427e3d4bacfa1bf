/*
 * Color magnet: from the tapped item it finds a color and pulls every board item of that color
 * into the tap point in three waves. The color comes from the item's color, its element color, or
 * a cage's colored child. GetMagnetColorItems collects matches from the color, element-color and
 * cage groups. StartMagnet sorts them by distance and hands them to the CollectCubesByMagnet
 * coroutine. That coroutine animates each wave with the fall system locked, then destroys the
 * colored cubes and calls Complete.
 */
using Match2.Data;
using Match2.System;
using Match2.Tasks;
using Match2.Utilities;
using Match2.Views;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using System;

namespace Match2.Services
{
    public class ColorMagnetAbility:BaseAbilityLogic
    {
        /// <summary>
        /// Number of waves the collected items are split into.
        /// </summary>
        private const int MaxGenerationCount = 3;

        /// <summary>
        /// Created once in the constructor and initialized on each Initialize with the current
        /// contexts.
        /// </summary>
        BubleLogicSystem _bubleLogicSystem;
        public ColorMagnetAbility() 
        {
            _bubleLogicSystem = new BubleLogicSystem();
        }
        public override void Initialize(AbilityId id, Contexts contexts, ServicesContext services)
        {
            base.Initialize(id, contexts, services);
            _bubleLogicSystem.InitializeSystem(_contexts, _services);
        }
        public override bool IsTapValid(GameEntity targetEntity)
        {
            // Accepts a non-null, interactive, single-size entity that has a color, an element
            // color, or is a cage with a colored child.
            return targetEntity != null
                && targetEntity.isInteractive
                && !targetEntity.hasSize
                && (targetEntity.hasColor
                || targetEntity.hasElementColor
                || CageContainColorChild(targetEntity));
        }

        protected override void LaunchAbility()
        {
            StartMagnet(_touchEntity);
        }

        private void StartMagnet(GameEntity destroyEntity)
        {
            if (destroyEntity != null)
            {
                var destroyItemColor = GetMagnetTargetColor(destroyEntity);
                // With no usable color, the magnet does not start.
                if (destroyItemColor == ElementColors.None)
                {
                    return;
                }
                
                var position = destroyEntity.itemPosition.Value;
                var magnetColorItems = GetMagnetColorItems(destroyItemColor);
                // Sorted ascending by half the Manhattan distance from the tapped cell, so the
                // nearest items land in the earliest waves.
                magnetColorItems = magnetColorItems.OrderBy((x) => (Math.Abs((x.itemPosition.Value - position).x) + Math.Abs((x.itemPosition.Value - position).y)) / 2).ToList();
                PlayMagnetEffect(magnetColorItems, destroyItemColor);
            }
        }

        private void PlayMagnetEffect(List<GameEntity> magnetItems, ElementColors color)
        {
            _services.SoundService.Play(SoundName.ColorMagnetUseStart, 1);
            _selectAbility.AnimationWithoutRebind = "Active";
            _services.Task.TaskScheduler.Execute(CollectCubesByMagnet(magnetItems, color), TaskThreadExecute.Main);
        }

        private IEnumerator CollectCubesByMagnet(List<GameEntity> items, ElementColors color)
        {
            // Held true through every wave and released just before the collected cubes are
            // destroyed.
            _services.GameBoard.LockFallSystem = true;

            yield return new TaskWait(0.75f);
            // Pooled lists are taken here and pushed back at the end of the coroutine.
            List<ParticleItemView> particleList = ListPool<ParticleItemView>.Pop();
            int addedItemsCount = 0;
            // cellPart is the wave size by integer division, and the last wave takes the
            // remainder. With 10 items cellPart is 3, and the waves take indices 0-2, 3-5 and 6-9.
            // With 2 items cellPart is 0, so the first two waves are empty and the third takes
            // both.
            int cellPart = items.Count / MaxGenerationCount;
            List<GameEntity> iterationDestroyList = ListPool<GameEntity>.Pop();
            int currentGenerationIndex = 0;
           
            for (int i = 0; i < MaxGenerationCount; i++)
            {
                iterationDestroyList.Clear();
                currentGenerationIndex++;
                for (int j = 0; j < items.Count; j++)
                {
                    // The final wave takes every item not yet assigned to an earlier wave.
                    if (currentGenerationIndex == MaxGenerationCount && (j > addedItemsCount - 1))
                    {
                        iterationDestroyList.Add(items[j]);
                    }
                    else if (j > addedItemsCount - 1 && j < addedItemsCount + cellPart)
                    {
                        iterationDestroyList.Add(items[j]);
                    }
                }
                addedItemsCount += cellPart;

                // The iteration sound plays 0.4 s into each wave.
                DOVirtual.DelayedCall(0.4f, () =>
                {
                    _services.SoundService.Play(SoundName.ColorMagnetUseIteration, 1);
                });

                foreach (GameEntity destroyItem in iterationDestroyList)
                {
                    // Colored cubes are counted and star-scored, and they fly into the tapped view
                    // over 0.48 s on the PowerUp layer while any bubble on their cell bursts.
                    // Graded items lose one gradation level; anything else gets a none collision
                    // animation.
                    if (destroyItem.hasColor)
                    {
                        _services.WallService.MatchCube(destroyItem);
                        var view = _services.ItemViews.Pool.Get(destroyItem);
                        view.Layer = "PowerUp";
                        view.Animation = "MagnetEffect";
                        view.transform.DOMove(_touchView.transform.position, 0.48f).SetEase(Ease.InQuint);
                        _bubleLogicSystem.DestroyBubleByPosition(destroyItem.itemPosition.Value);
                        _services.LevelController.AddCountStars(TypeStar.RegularElement, ElementTypes.Cell);
                    }
                    else if (destroyItem.hasGradation)
                    {
                        destroyItem.ReplaceGradation(destroyItem.gradation.RemainingCount - 1);
                    }
                    else
                    {
                        destroyItem.ReplaceCollisionAnimation(TypeCollision.none);
                    }
                }

                // Each wave waits 0.75 s, then a burst tinted with the magnet color plays at the
                // tap point.
                yield return new TaskWait(0.75f);
                var particle = _services.ParticleViews.Pool.Pop(TypeParticle.CubeDestroy);
                particleList.Add(particle);
                particle.transform.position = _touchView.transform.position;
                var mainPs = particle.HeadParticleSystem.main;
                mainPs.startColor = DestroyColorUtil.GetDestroyColor(color);
                particle.PlayHead();

                // After the burst, the wave's colored cubes play Destroy and return to the Default
                // layer.
                foreach (GameEntity destroyItem in iterationDestroyList)
                {
                    if (destroyItem.hasColor)
                    {
                        var view = _services.ItemViews.Pool.Get(destroyItem);
                        view.Animation = "Destroy";
                        view.Layer = "Default";
                    }
                }
            }
            

            _services.GameBoard.LockFallSystem = false;
            // Colored cubes are destroyed only after all waves; items without a color component
            // are left to their own components.
            foreach (GameEntity destroyItem in items)
            {
                if (destroyItem.hasColor)
                {
                    DestroyCube(destroyItem);
                }
            }

            _selectAbility.AnimationWithoutRebind = "Destroy";
            _services.SoundService.Play(SoundName.RadialPUUse, 1);

            // Bursts stay alive until the end and are then returned to the pool together.
            foreach (var objParticle in particleList)
            {
                _services.ParticleViews.Pool.Push(objParticle);
            }
            ListPool<GameEntity>.Push(iterationDestroyList);
            ListPool<ParticleItemView>.Push(particleList);
            Complete(AbilityId.ColorMagnet);
        }

        #region helpers
        /// <summary>
        /// The item's own color comes first, then its element color, then a cage's colored child;
        /// otherwise None.
        /// </summary>
        private ElementColors GetMagnetTargetColor(GameEntity tapItem)
        {
            if (tapItem.hasColor)
            {
                return tapItem.color.Value;
            }
            else if (tapItem.hasElementColor)
            {
                return tapItem.elementColor.Value;
            }
            else if (tapItem.hasElementType &&
                tapItem.elementType.Value == ElementTypes.Cage &&
                tapItem.hasChild)
            {
                var child = tapItem.child;
                if (child.Value.Color!= ElementColors.None)
                {
                    return child.Value.Color;
                }
            }
            return ElementColors.None;
        }

        /// <summary>
        /// Element-color entities with a size are skipped, matching IsTapValid, and cages are
        /// matched by their child's color.
        /// </summary>
        private List<GameEntity> GetMagnetColorItems(ElementColors? color)
        {
            if (color == null)
            {
                return null;
            }

            var list = new List<GameEntity>();
            var colorGameEntities = _contexts.game.GetGroup(GameMatcher.Color).GetEntities();
            var elementColorGameEntities = _contexts.game.GetGroup(GameMatcher.ElementColor);
            var cageGameEntities = _contexts.game.GetGroup(GameMatcher.Cage);
            foreach (var gameEntity in colorGameEntities)
            {
                if (gameEntity.color.Value == color && color != null)
                {
                    list.Add(gameEntity);
                }
            }
            foreach (var gameEntity in elementColorGameEntities)
            {
                if (gameEntity.elementColor.Value == color && color != null && gameEntity.hasSize == false)
                {
                    list.Add(gameEntity);
                }
            }
            foreach (var gameEntity in cageGameEntities)
            {
                if (gameEntity.hasChild && gameEntity.child.Value.Color == color && color != null)
                {
                    list.Add(gameEntity);
                }
            }
            return list;
        }

        private bool CageContainColorChild(GameEntity targetEntity)
        {
            return targetEntity.hasElementType
                && targetEntity.elementType.Value == ElementTypes.Cage
                && targetEntity.hasChild && targetEntity.child.Value.Color != ElementColors.None;
        }
        #endregion



    }
}
