/*
 * Manages clay tiles on the board: it lowers or destroys a clay from its gradation count, and it
 * keeps each clay's eight-neighbour model, which decides which border, corner and angle pieces its
 * ClayView draws. Init runs only when INITIALIZE fires after Initialize subscribes it, and it
 * assigns _clayGroup, so the two neighbour-removal methods need that event to have fired first.
 * Destruction runs as a coroutine on the main-thread task scheduler. It clears the neighbour flags
 * that pointed at the dying clay, then strips the entity and returns it to the item pool after its
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Match2.Assets.Script.View.Prefab;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class ClayLogicSystem : BaseLogicSystem
    {
        /// <summary>
        /// Every entity that has a ClayNeighborsModel. The neighbour-removal methods search this
        /// whole set, not just a caller's list.
        /// </summary>
        private IGroup<GameEntity> _clayGroup;

        /// <summary>
        /// Grid offsets to the eight neighbours. Top is y - 1, so y grows downward. For a clay at
        /// (3,4): left is (2,4), top is (3,3) and bottom-right is (4,5).
        /// </summary>
        private readonly Vector2 LeftNeighborOffset = new Vector2(-1, 0);
        private readonly Vector2 TopNeighborOffset = new Vector2(0, -1);
        private readonly Vector2 RightNeighborOffset = new Vector2(1, 0);
        private readonly Vector2 BottomNeighborOffset = new Vector2(0, 1);

        /// <summary>
        /// Diagonal offsets. Each maps to the corner flag of the same name in ClayNeighborsModel.
        /// </summary>
        private readonly Vector2 TopLeftNeighborOffset = new Vector2(-1, -1);
        private readonly Vector2 TopRightNeighborOffset = new Vector2(1, -1);
        private readonly Vector2 BottomLeftNeighborOffset = new Vector2(-1, 1);
        private readonly Vector2 BottomRightNeighborOffset = new Vector2(1, 1);

        public ClayLogicSystem()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            INITIALIZE += Init;
        }

        public override void Dispose()
        {
            INITIALIZE -= Init;
        }

        private void Init()
        {
            _clayGroup = _contexts.game.GetGroup(GameMatcher.ClayNeighborsModel);
        }

        /// <summary>
        /// Decides between a reskin and destruction from the current count. A count of 0 or more
        /// keeps the clay and shows the skin for that count. Only a negative count, such as 0
        /// dropping to -1, starts the destroy coroutine. Entities without Gradation are ignored.
        /// </summary>
        public void ValidateClay(GameEntity entity)
        {
            if (entity.hasGradation)
            {
                if (entity.gradation.RemainingCount >= 0)
                {
                    ValidateSkin(entity);
                }
                else
                {
                    _services.Task.TaskScheduler.Execute(DestroyAnimation(entity), TaskThreadExecute.Main);
                }
            }
        }

        /// <summary>
        /// Skips the count check entirely. The true flag also lets a Fireworks child created in
        /// DestroyAnimation be given gradation -1.
        /// </summary>
        public void ForceDestroy(GameEntity entity)
        {
            if (entity.hasGradation)
            {
                _services.Task.TaskScheduler.Execute(DestroyAnimation(entity, true), TaskThreadExecute.Main);
            }
        }

        /// <summary>
        /// The skin index is one above the remaining count. With 1 left, the view gets Gradation 1
        /// and the animation "ClayDestroy2", built from the element type name. With 0 left, it
        /// plays "ClayDestroy1". The "Destroy0" animation is reserved for DestroyAnimation.
        /// </summary>
        private void ValidateSkin(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.SandChange);
            // Clears the flag that ClayMatchSystem sets to true when it decrements this clay. A
            // later rocket rotation in DestroyAnimation only happens while that flag is still
            // true.
            entity.ReplaceClayGradation(false);
            var view = _services.ItemViews.Pool.Get(entity) as ClayView;
            var currentSkinId = entity.gradation.RemainingCount + 1;
            view.Gradation = entity.gradation.RemainingCount;
            view.Animation = entity.elementType.Value + "Destroy" + currentSkinId;
            // Removing the collision animation component after a hit lets a future collision add
            // it again.
            if (entity.hasCollisionAnimation)
            {
                entity.RemoveCollisionAnimation();
            }
        }

        /// <summary>
        /// The order of steps matters here. The previous position is recorded before the neighbour
        /// update, because RemoveNeighBorsTileByDestroy reads itemPreviousPosition. Everything is
        /// read from the entity before RemoveAllComponents. The wait uses the length of the
        /// "Destroy0" animation set just before it.
        /// </summary>
        private IEnumerator DestroyAnimation(GameEntity entity, bool forceDestroy = false)
        {
            _services.SoundService.Play(SoundName.SandDestroy);
            var view = _services.ItemViews.Pool.Get(entity) as ClayView;
            _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Clay);
            // Saves the current cell as the previous position. RemoveNeighBorsTileByDestroy finds
            // the neighbours around this point after the components are gone.
            entity.ReplaceItemPreviousPosition(entity.itemPosition.Value);
            // 2019-08-02 Репликейт новой механики с ключембонусом
            if (entity.hasChild && entity.child.Value.Type != ElementTypes.ClayAim)
            {
                // When the clay holds any child other than ClayAim, that child is spawned as a
                // real element in the clay's cell, and the static preview on the clay view is
                // hidden.
                var previewPos = entity.itemPosition.Value;

                view.PreviewElement.gameObject.SetActive(false);
                _services.ItemEntity.CreateElement(entity.child.Value, entity.itemPosition.Value.x, entity.itemPosition.Value.y, Vector2.zero);
                // Looks up whichever entity the game context indexes at that cell, and only
                // changes it if it has an element type.
                var previewEntity = _contexts.game.GetEntityWithItemPosition(previewPos);
                if (previewEntity != null && previewEntity.hasElementType)
                {
                    if (previewEntity.elementType.Value == ElementTypes.LineHor ||
                        previewEntity.elementType.Value == ElementTypes.LineVert)
                    {
                        // A line rocket is rotated only when the clay was decremented by an
                        // adjacent match, which sets this flag. The flag is cleared first so the
                        // rotation happens once.
                        if (entity.clayGradation.ReplaceGradationByCube)
                        {
                            entity.ReplaceClayGradation(false);
                            _services.RoteteRocket.RotateSingleRocket(previewEntity);
                        }
                    }
                    
                    // On a forced destroy, a Fireworks child gets gradation -1 straight away.
                    if (forceDestroy && previewEntity.elementType.Value == ElementTypes.Fireworks)
                    {
                        previewEntity.ReplaceGradation(-1);
                    }
                }
            }
            
            entity.ReplaceClayGradation(false);
            view.DisableTile();
            view.Animation = entity.elementType.Value + "Destroy" + 0;
            // Marks the cell empty on the existing board-element component before the neighbours
            // are updated.
            entity.gameBoardElement.TypeCell = TypeCell.empty;
            RemoveNeighBorsTileByDestroy(entity);

            // 2019-08-02 Репликейт новой механики с ключембонусом обратная сторона
            if (entity.hasChild && entity.child.Value.Type == ElementTypes.ClayAim && _services.LevelController.IsGoal(entity.child.Value.Type))
            {

                // A ClayAim child that counts as a level goal is not destroyed with the clay. Its
                // preview view is moved to the shared prefab parent and sent to the goal. The
                // preview reference is then cleared so the later DestroyPreviewElement call no
                // longer points at it.
                var aimView = view.PreviewElement as PrefabItemView;
                aimView.Animation = "Run";
                aimView.transform.SetParent(_services.PrefabViews.Pool.GetParentForViews());

                _services.GoalService.MoveViewToGoal(entity.itemPosition.Value, aimView, ElementTypes.ClayAim);

                view.PreviewElement = null;
            }
            
            // Removing all components takes the entity out of every group, including _clayGroup. A
            // fresh empty board element is added so the cell still reads as empty while the
            // animation plays.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            yield return new TaskWait(view.AnimationLength);
            view.DestroyPreviewElement();
            // After the wait, the entity is flagged destroyed and returned to the pool under the
            // key "clay".
            entity.isDestroy = true;
            _services.ItemEntity.PushEntity(entity, ElementTypes.Clay.ToString().ToLower());
        }

        /// <summary>
        /// Rebuilds all eight flags of each listed clay from scratch. Neighbours are looked up only
        /// in the list passed in, so a clay outside that list counts as absent. With prevPos set,
        /// each clay is measured from its previous cell instead of its current one. The model is a
        /// class instance, so it is changed in place and then passed to Replace so Entitas records
        /// the change. The view is refreshed at once.
        /// </summary>
        public void ValidateClayTilesGroup(List<GameEntity> clays, bool prevPos = false)
        {
            foreach (var entity in clays)
            {
                var pos = prevPos ? entity.itemPreviousPosition.Value : entity.itemPosition.Value;
                var model = entity.clayNeighborsModel.value;

                var lNeighbor = pos + LeftNeighborOffset;
                var rNeighbor = pos + RightNeighborOffset;
                var tNeighbor = pos + TopNeighborOffset;
                var bNeighbor = pos + BottomNeighborOffset;

                var tlcNeighbor = pos + TopLeftNeighborOffset;
                var trcNeighbor = pos + TopRightNeighborOffset;
                var blcNeighbor = pos + BottomLeftNeighborOffset;
                var brcNeighbor = pos + BottomRightNeighborOffset;

                var lClay = _services.ClayValidationService.GetByPosition(lNeighbor, clays);
                var rClay = _services.ClayValidationService.GetByPosition(rNeighbor, clays);
                var tClay = _services.ClayValidationService.GetByPosition(tNeighbor, clays);
                var bClay = _services.ClayValidationService.GetByPosition(bNeighbor, clays);

                var lcTClay = _services.ClayValidationService.GetByPosition(tlcNeighbor, clays);
                var trcTClay = _services.ClayValidationService.GetByPosition(trcNeighbor, clays);
                var lcBClay = _services.ClayValidationService.GetByPosition(blcNeighbor, clays);
                var rcBClay = _services.ClayValidationService.GetByPosition(brcNeighbor, clays);

                model.Left = lClay != null;
                model.Right = rClay != null;
                model.Top = tClay != null;
                model.Botton = bClay != null;
                model.LeftTopCorner = lcTClay != null;
                model.RightTopCorner = trcTClay != null;
                model.LeftBottomCorner = lcBClay != null;
                model.RightBottomCorner = rcBClay != null;

                entity.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(entity);
            }
        }
        
        // Кидает ол лист клетки по месту смерти и удаляет в них указания об удаленной клетке
        public void RemoveNeighborsTileForGroup(List<GameEntity> group)
        {
            var clays = ListPool<GameEntity>.Pop();
            _clayGroup.GetEntities(clays);
            
            foreach (var entity in group)
            {
                var previewPos = entity.itemPreviousPosition.Value;

                var lNeighbor = previewPos + LeftNeighborOffset;
                var rNeighbor = previewPos + RightNeighborOffset;
                var tNeighbor = previewPos + TopNeighborOffset;
                var bNeighbor = previewPos + BottomNeighborOffset;

                var tlcNeighbor = previewPos + TopLeftNeighborOffset;
                var trcNeighbor = previewPos + TopRightNeighborOffset;
                var blcNeighbor = previewPos + BottomLeftNeighborOffset;
                var brcNeighbor = previewPos + BottomRightNeighborOffset;

                var lClay = _services.ClayValidationService.GetByPosition(lNeighbor, clays);
                var rClay = _services.ClayValidationService.GetByPosition(rNeighbor, clays);
                var tClay = _services.ClayValidationService.GetByPosition(tNeighbor, clays);
                var bClay = _services.ClayValidationService.GetByPosition(bNeighbor, clays);

                var lcTClay = _services.ClayValidationService.GetByPosition(tlcNeighbor, clays);
                var trcTClay = _services.ClayValidationService.GetByPosition(trcNeighbor, clays);
                var lcBClay = _services.ClayValidationService.GetByPosition(blcNeighbor, clays);
                var rcBClay = _services.ClayValidationService.GetByPosition(brcNeighbor, clays);

                // Each neighbour clears the flag that points back at the vacated cell. Left loses
                // Right, top loses Botton, and each diagonal loses its opposite corner.
                if (lClay != null && !group.Contains(lClay))
                {
                    var model = lClay.clayNeighborsModel.value;
                    model.Right = false;
                    lClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(lClay);
                }

                if (rClay != null && !group.Contains(rClay))
                {
                    var model = rClay.clayNeighborsModel.value;
                    model.Left = false;
                    rClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(rClay);
                }

                if (tClay != null && !group.Contains(tClay))
                {
                    var model = tClay.clayNeighborsModel.value;
                    model.Botton = false;
                    tClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(tClay);
                }

                if (bClay != null && !group.Contains(bClay))
                {
                    var model = bClay.clayNeighborsModel.value;
                    model.Top = false;
                    bClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(bClay);
                }

                if (lcTClay != null && !group.Contains(lcTClay))
                {
                    var model = lcTClay.clayNeighborsModel.value;
                    model.RightBottomCorner = false;
                    lcTClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(lcTClay);
                }

                if (trcTClay != null && !group.Contains(trcTClay))
                {
                    var model = trcTClay.clayNeighborsModel.value;
                    model.LeftBottomCorner = false;
                    trcTClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(trcTClay);
                }

                if (lcBClay != null && !group.Contains(lcBClay))
                {
                    var model = lcBClay.clayNeighborsModel.value;
                    model.RightTopCorner = false;
                    lcBClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(lcBClay);
                }

                if (rcBClay != null && !group.Contains(rcBClay))
                {
                    var model = rcBClay.clayNeighborsModel.value;
                    model.LeftTopCorner = false;
                    rcBClay.ReplaceClayNeighborsModel(model);
                    ValidateCubeWithModel(rcBClay);
                }
            }
            
            ListPool<GameEntity>.Push(clays);
        }

        /// <summary>
        /// This is the single-clay form of RemoveNeighborsTileForGroup, used while a clay is being
        /// destroyed. There is no exclusion list, so every clay around the target's previous
        /// position has its facing flag cleared and its view redrawn. The target itself is never
        /// among them, because its own cell is not one of the eight offsets.
        /// </summary>
        private void RemoveNeighBorsTileByDestroy(GameEntity target)
        {
            var clays = ListPool<GameEntity>.Pop();
            _clayGroup.GetEntities(clays);
            
            var pos = target.itemPreviousPosition.Value;

            var lNeighbor = pos + LeftNeighborOffset;
            var rNeighbor = pos + RightNeighborOffset;
            var tNeighbor = pos + TopNeighborOffset;
            var bNeighbor = pos + BottomNeighborOffset;

            var tlcNeighbor = pos + TopLeftNeighborOffset;
            var trcNeighbor = pos + TopRightNeighborOffset;
            var blcNeighbor = pos + BottomLeftNeighborOffset;
            var brcNeighbor = pos + BottomRightNeighborOffset;

            var lClay = _services.ClayValidationService.GetByPosition(lNeighbor, clays);
            var rClay = _services.ClayValidationService.GetByPosition(rNeighbor, clays);
            var tClay = _services.ClayValidationService.GetByPosition(tNeighbor, clays);
            var bClay = _services.ClayValidationService.GetByPosition(bNeighbor, clays);

            var lcTClay = _services.ClayValidationService.GetByPosition(tlcNeighbor, clays);
            var trcTClay = _services.ClayValidationService.GetByPosition(trcNeighbor, clays);
            var lcBClay = _services.ClayValidationService.GetByPosition(blcNeighbor, clays);
            var rcBClay = _services.ClayValidationService.GetByPosition(brcNeighbor, clays);

            if (lClay != null)
            {
                var model = lClay.clayNeighborsModel.value;
                model.Right = false;
                lClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(lClay);
            }

            if (rClay != null)
            {
                var model = rClay.clayNeighborsModel.value;
                model.Left = false;
                rClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(rClay);
            }

            if (tClay != null)
            {
                var model = tClay.clayNeighborsModel.value;
                model.Botton = false;
                tClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(tClay);
            }

            if (bClay != null)
            {
                var model = bClay.clayNeighborsModel.value;
                model.Top = false;
                bClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(bClay);
            }

            if (lcTClay != null)
            {
                var model = lcTClay.clayNeighborsModel.value;
                model.RightBottomCorner = false;
                lcTClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(lcTClay);
            }

            if (trcTClay != null)
            {
                var model = trcTClay.clayNeighborsModel.value;
                model.LeftBottomCorner = false;
                trcTClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(trcTClay);
            }

            if (lcBClay != null)
            {
                var model = lcBClay.clayNeighborsModel.value;
                model.RightTopCorner = false;
                lcBClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(lcBClay);
            }

            if (rcBClay != null)
            {
                var model = rcBClay.clayNeighborsModel.value;
                model.LeftTopCorner = false;
                rcBClay.ReplaceClayNeighborsModel(model);
                ValidateCubeWithModel(rcBClay);
            }
            
            ListPool<GameEntity>.Push(clays);
        }

        /// <summary>
        /// Turns the eight flags into view pieces. An edge piece shows where that side has a
        /// neighbour. A corner fill shows only when both adjacent sides and the diagonal are clay.
        /// If only one side is clay, a horizontal or vertical piece shows. If both sides are clay
        /// but the diagonal is not, an angle shows. For example, Top and Left true with
        /// LeftTopCorner false shows TopLeftAngle and no corner fill.
        /// </summary>
        public void ValidateCubeWithModel(GameEntity sand)
        {
            var model = sand.clayNeighborsModel.value;
            var view = _services.ItemViews.Pool.Get(sand) as ClayView;
            view.TopTileVisible = model.Top;
            view.BottomTileVisible = model.Botton;
            view.LeftTileVisible = model.Left;
            view.RightTileVisible = model.Right;

            view.TopLeftCornerTileVisible = model.Top && model.Left && model.LeftTopCorner;
            view.TopRightCornerTileVisible = model.Top && model.Right && model.RightTopCorner;
            view.BottomLeftCornerTileVisible = model.Botton && model.Left && model.LeftBottomCorner;
            view.BottomRightCornerTileVisible = model.Botton && model.Right && model.RightBottomCorner;

            view.TopLeftHorizontal = !model.Top && model.Left;
            view.TopLeftVertical = model.Top && !model.Left;
            view.TopLeftAngle = model.Top && model.Left && !model.LeftTopCorner;

            view.TopRightHorizontal = !model.Top && model.Right;
            view.TopRightVertical = model.Top && !model.Right;
            view.TopRightAngle = model.Top && model.Right && !model.RightTopCorner;

            view.BottomLeftHorizontal = !model.Botton && model.Left;
            // The bottom vertical pieces also require the diagonal to be empty. A bottom neighbour
            // plus a diagonal without the side neighbour selects the TopAngle piece instead.
            view.BottomLeftVertical = model.Botton && !model.Left && !model.LeftBottomCorner;
            view.BottomLeftAngle = model.Left && model.Botton && !model.LeftBottomCorner;
            view.BottomLeftTopAngle = model.Botton && model.LeftBottomCorner && !model.Left;

            view.BottomRightHorizontal = !model.Botton && model.Right;
            view.BottomRightVertical = model.Botton && !model.Right && !model.RightBottomCorner;
            view.BottomRightAngle = model.Right && model.Botton && !model.RightBottomCorner;
            view.BottomRightTopAngle = model.Botton && model.RightBottomCorner && !model.Right;

        }
    }
}
