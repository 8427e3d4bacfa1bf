/*
 * Merges several selected power-up entities into one head entity and then plays the effect that
 * belongs to their combination. Merge adds a star count and a NameMatch for every power-up
 * component on each entity, and collects the entities that are not being destroyed into _moveList.
 * If one of them is marked as head, Merge schedules MoveItem. MoveItem tweens all collected views
 * onto the touched entity's view, flags every entity except the head for destruction, and then
 * branches on the head's Combination. Merge fills _moveList and MoveItem reads it later and clears
 * it, so calling Merge again before the coroutine finishes changes the list it works on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using Match2.Data;
using Match2.System;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
    public class MergePowerUp : BaseService
    {
        /// <summary>
        /// Animation name given to the head's line bomb view in TwoRocket.
        /// </summary>
        private const string MergeDestroy = "MergeDestroy";
        /// <summary>
        /// Animation name given to the first vertical line power-up in RadialBombLineRocket.
        /// </summary>
        private const string LineToBombDestroy = "LineToBombDestroy";

        private GameContext _gameContext;
        /// <summary>
        /// Shared between Merge, which clears and refills it, and MoveItem, which iterates it and
        /// clears it when done.
        /// </summary>
        private List<GameEntity> _moveList;
        private ColorLogicLogic _colorLogicLogic;


        public MergePowerUp()
        {
        }

        /// <summary>
        /// Creates the list and the ColorLogicLogic helper, so it must run before Merge or either
        /// color-compass coroutine is used.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _gameContext = _contexts.game;
            _moveList = new List<GameEntity>();
            _colorLogicLogic = new ColorLogicLogic();
            _colorLogicLogic.InitializeSystem(_contexts, _services);
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// One entity can carry several of colorCompass, rocket and bomb, and each adds its own
        /// star and NameMatch. For example, an entity with both rocket and bomb adds LineBomb and
        /// RadialBomb to the array. Entities already flagged isDestroy still add stars but are not
        /// moved. If several entities are heads, the last one wins.
        /// </summary>
        public void Merge(List<GameEntity> entities)
        {
            _moveList.Clear();
            GameEntity headEntity = null;
            List<NameMatch> nameMatchList = new List<NameMatch>();
            foreach (var selectedEntity in entities)
            {
                if (selectedEntity.hasColorCompass)
                {
                    _services.LevelController.AddCountStars(TypeStar.ColorCompas, ElementTypes.ColorBomb);
                    nameMatchList.Add(NameMatch.ColorBomb);
                }

                if (selectedEntity.hasRocket)
                {
                    _services.LevelController.AddCountStars(TypeStar.Rocket, ElementTypes.LineHor);
                    nameMatchList.Add(NameMatch.LineBomb);
                }

                if (selectedEntity.hasBomb)
                {
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Bomb);
                    nameMatchList.Add(NameMatch.RadialBomb);
                }

                // powerUpAnimation is read without a has-check, so every entity here that is not
                // being destroyed must carry that component.
                if (selectedEntity.isDestroy == false)
                {
                    if (selectedEntity.powerUpAnimation.IsHead) headEntity = selectedEntity;
                    _moveList.Add(selectedEntity);
                }
            }

            // With no head, stars are still counted, but no points, movement or board event
            // follow, and _moveList keeps its entries until the next Merge.
            if (headEntity != null)
            {
                _services.LevelAbility.PlusPowerUpPointsByInput(nameMatchList.ToArray(),
                    headEntity.itemPosition.Value);
                _services.Task.TaskScheduler.Execute(MoveItem(headEntity), TaskThreadExecute.Main);
                headEntity.ReplacePowerUp(true);
                _services.GameBoardEvents.OnPowerUp(true);
            }
        }

        private IEnumerator MoveItem(GameEntity headEntity)
        {
            // Every view slides to the position of the first entity flagged IsTouch.
            var touchEntity = _moveList.Find(x => x.powerUpAnimation.IsTouch);
            var touchView = _services.ItemViews.Pool.Get(touchEntity);
            for (var i = 0; i < _moveList.Count; i++)
            {
                var view = _services.ItemViews.Pool.Get(_moveList[i]);
                // This test is true for every index except the last, so those views only start
                // their 0.2 second tween. For example, with 3 entities, indices 0 and 1 start
                // moving, and index 2 moves, waits 0.2 seconds, and then runs the combination
                // logic once. A single entity goes straight to the else branch.
                if (i < _moveList.Count - 1 && _moveList.Count > 1)
                {
                    // DOKill stops any tween already running on the transform, so the new DOMove
                    // does not compete with an older one.
                    view.GameObject.transform.DOKill();
                    view.GameObject.transform.DOMove(touchView.Position, 0.2f);
                }
                else
                {
                    view.GameObject.transform.DOKill();
                    view.GameObject.transform.DOMove(touchView.Position, 0.2f);
                    yield return new TaskWait(0.2f);
                    // Only the head survives, so it carries the combined effect.
                    foreach (var entity in _moveList)
                    {
                        if (!entity.powerUpAnimation.IsHead)
                        {
                            entity.isDestroy = true;
                        }
                    }

                    // BigRadialBomb and BigColorCompass only start a collision animation on the
                    // head and raise its sort order. The two color-compass combinations play no
                    // sound here. Any other Combination value does nothing.
                    switch (headEntity.powerUpAnimation.Combination)
                    {
                        case Combination.BigRadialBomb:
                            _services.SoundService.Play(SoundName.RadialPUMergeRadialPU);
                            headEntity.ReplaceCollisionAnimation(TypeCollision.none);
                            _services.ItemViews.Pool.Get(headEntity).SetMultiplyOrder(20);
                            break;
                        case Combination.TwoRocket:
                            _services.SoundService.Play(SoundName.LinePUMergeLinePU);
                            TwoRocket(headEntity);
                            break;
                        case Combination.RadialBombLineRocket:
                            _services.SoundService.Play(SoundName.RadialPUMergeLinePU);
                            _services.Task.TaskScheduler.Execute(RadialBombLineRocket(headEntity), TaskThreadExecute.Main);
                            _services.ItemViews.Pool.Get(headEntity).SetMultiplyOrder(20);
                            break;
                        case Combination.BigColorCompass:
                            _services.SoundService.Play(SoundName.ColorPUMergeColorPU);
                            headEntity.ReplaceCollisionAnimation(TypeCollision.none);
                            _services.ItemViews.Pool.Get(headEntity).SetMultiplyOrder(20);
                            break;
                        case Combination.ColorCompassLineBomb:
                            _services.Task.TaskScheduler.Execute(ColorCompassLineBomb(headEntity),
                                TaskThreadExecute.Main);
                            break;
                        case Combination.ColorCompassRadialBomb:
                            _services.Task.TaskScheduler.Execute(ColorCompassRadialBomb(headEntity),
                                TaskThreadExecute.Main);
                            break;
                    }
                }
            }

            _moveList.Clear();
        }


        /// <summary>
        /// The head's view is cast to LineBombView, so a TwoRocket head must be shown by that view
        /// type. A second line power-up is created on the same cell, using enum value 1 when the
        /// head rocket is Horizontal and 0 otherwise. Both entities then get a collision animation
        /// with TypeCollision.none.
        /// </summary>
        private void TwoRocket(GameEntity headEntity)
        {
            headEntity.ReplaceCollisionAnimation(TypeCollision.none);

            var view = (LineBombView) _services.ItemViews.Pool.Get(headEntity);
            view.Animation = MergeDestroy;

            var linePowerUp = _services.ItemEntity.CreateLinePowerUp(
                headEntity.itemPosition.Value,
                (Direction) (headEntity.rocket.Direction == Direction.Horizontal ? 1 : 0), true);

            linePowerUp.ReplaceCollisionAnimation(TypeCollision.none);
        }

        /// <summary>
        /// A vertical line appears at once with the LineToBombDestroy animation while the head's
        /// view is hidden. After 1.12 seconds, a horizontal line is added at the head, vertical
        /// lines one column to each side, and horizontal lines one row above and below. For a head
        /// at (4,4), vertical lines run at x 3, 4 and 5 and horizontal lines at y 3, 4 and 5. The
        /// head is flagged isDestroy last.
        /// </summary>
        private IEnumerator RadialBombLineRocket(GameEntity headEntity)
        {
            List<GameEntity> destroyEntities = new List<GameEntity>();
            // The head's cell is copied before the wait, and every offset below is computed from
            // this copy.
            var headItemPosition = new Vector2Int(headEntity.itemPosition.Value.x, headEntity.itemPosition.Value.y);
            var linePowerUp = _services.ItemEntity.CreateLinePowerUp(headItemPosition, Direction.Vertical, false);
            var viewAnimation = _services.ItemViews.Pool.Get(linePowerUp);
            viewAnimation.Layer = "PowerUp";
            viewAnimation.SetMultiplyOrder(20);
            viewAnimation.Animation = LineToBombDestroy;
            _services.ItemViews.Pool.Get(headEntity).GameObject.SetActive(false);
            destroyEntities.Add(linePowerUp);
            yield return new TaskWait(1.12f);
            destroyEntities.Add(_services.ItemEntity.CreateLinePowerUp(headItemPosition, Direction.Horizontal, false));

            // Each neighbouring cell first has its gradation lowered and a collision started, and
            // only then gets its line power-up.
            var itemDestroy = _gameContext.GetEntityWithItemPosition(new Vector2Int(headItemPosition.x + 1, headItemPosition.y));
            CheckGradation(itemDestroy);
            destroyEntities.Add(_services.ItemEntity.CreateLinePowerUp(
                new Vector2(headItemPosition.x + 1, headItemPosition.y), Direction.Vertical, false));

            itemDestroy = _gameContext.GetEntityWithItemPosition(new Vector2Int(headItemPosition.x - 1, headItemPosition.y));
            CheckGradation(itemDestroy);
            destroyEntities.Add(_services.ItemEntity.CreateLinePowerUp(
                new Vector2(headItemPosition.x - 1, headItemPosition.y), Direction.Vertical, false));

            itemDestroy = _gameContext.GetEntityWithItemPosition(new Vector2Int(headItemPosition.x, headItemPosition.y + 1));
            CheckGradation(itemDestroy);
            destroyEntities.Add(_services.ItemEntity.CreateLinePowerUp(
                new Vector2(headItemPosition.x, headItemPosition.y + 1), Direction.Horizontal, false));

            itemDestroy = _gameContext.GetEntityWithItemPosition(new Vector2Int(headItemPosition.x, headItemPosition.y - 1));
            CheckGradation(itemDestroy);
            destroyEntities.Add(_services.ItemEntity.CreateLinePowerUp(
                new Vector2(headItemPosition.x, headItemPosition.y - 1), Direction.Horizontal, false));

            foreach (var destroyEntity in destroyEntities)
            {
                destroyEntity.ReplaceCollisionAnimation(TypeCollision.none);
                // Only lines without an existing powerUpAnimation are tagged with this
                // combination.
                if (destroyEntity.hasPowerUpAnimation == false)
                    destroyEntity.AddPowerUpAnimation(Combination.RadialBombLineRocket, false, false);
            }

            headEntity.isDestroy = true;
        }

        /// <summary>
        /// Board touch stays locked from start to finish. The first pass makes every entity of the
        /// compass colour non-interactive. The second pass, for those that also have a position,
        /// force-destroys each one, spawns a lightning clone from the head view to it, waits 0.1
        /// seconds and creates a random-direction line power-up on its cell. With 5 matches that
        /// pass alone takes about 0.5 seconds.
        /// </summary>
        private IEnumerator ColorCompassLineBomb(GameEntity headEntity)
        {
            _services.GameBoard.LockTouch = true;
            var group = _gameContext.GetGroup(GameMatcher.Color);
            List<GameEntity> colorEntites = new List<GameEntity>();
            // GetEntities copies the group into the list, so entities added or removed during the
            // waits do not change this iteration.
            group.GetEntities(colorEntites);
            List<GameObject> temp = new List<GameObject>();
            List<GameEntity> destroyEntities = new List<GameEntity>();
            var view = (ColorItemView) _services.ItemViews.Pool.Get(headEntity);
            for (int i = 0; i < colorEntites.Count; i++)
            {
                if (colorEntites[i].hasColor && colorEntites[i].color.Value == headEntity.colorCompass.Value)
                {
                    colorEntites[i].isInteractive = false;
                }
            }

            for (int i = 0; i < colorEntites.Count; i++)
            {
                if (colorEntites[i].hasColor && colorEntites[i].color.Value == headEntity.colorCompass.Value &&
                    colorEntites[i].hasItemPosition)
                {
                    var viewItem = _services.ItemViews.Pool.Get(colorEntites[i]);
                    colorEntites[i].isForceDestroy = true;
                    Vector2 pos = new Vector2(colorEntites[i].itemPosition.Value.x,
                        colorEntites[i].itemPosition.Value.y);
                    // view.Test is cloned once per matched item, and each clone is kept in temp so
                    // it can be destroyed at the end.
                    GameObject tempLight = UnityEngine.Object.Instantiate(view.Test);
                    tempLight.GetComponent<Lightning>().Init(view, viewItem);
                    tempLight.SetActive(true);
                    temp.Add(tempLight);
                    yield return new TaskWait(0.1f);
                    GameEntity powerUp = _services.ItemEntity.CrateLinePowerUpRandomDirection(pos);
                    powerUp.AddPowerUpAnimation(Combination.ColorCompassLineBomb, false, false);
                    destroyEntities.Add(colorEntites[i]);
                }
            }

            foreach (var entity in destroyEntities)
            {
                if (entity != null)
                {
                    // Matched entities are returned to the pool under the key "cell", after their
                    // replacement power-ups already exist.
                    _services.ItemEntity.PushEntity(entity, ElementTypes.Cell.ToString().ToLower());
                }
            }

            IGroup<GameEntity> groupElement = _gameContext.GetGroup(GameMatcher.ElementType);
            List<GameEntity> el = new List<GameEntity>();
            groupElement.GetEntities(el);
            foreach (var e in el)
            {
                yield return new TaskWait(0.01f);
                if (e.hasCollisionAnimation) continue;
                // temp is passed by ref so the helper can add further lightning objects that the
                // cleanup below then destroys. Entities already in a collision animation are
                // skipped.
                _colorLogicLogic.SetLightning(headEntity, e, view, ref temp);
            }

            yield return new TaskWait(0.2f);
            view.Animation = "Destroy";
            {
                foreach (var t in temp)
                {
                    UnityEngine.Object.Destroy(t);
                }
            }
            temp.Clear();
            // The head's collision is started only after the lightning clones are removed.
            headEntity.ReplaceCollisionAnimation(TypeCollision.none);
            _services.GameBoard.LockTouch = false;
        }

        /// <summary>
        /// Follows the same timing and cleanup as ColorCompassLineBomb but places a radial bomb on
        /// each matched cell. GetEntities fills indexes and returns that same list as colorEntites.
        /// </summary>
        private IEnumerator ColorCompassRadialBomb(GameEntity headEntity)
        {
            _services.GameBoard.LockTouch = true;
            var group = _gameContext.GetGroup(GameMatcher.Color);
            List<GameEntity> indexes = new List<GameEntity>();
            List<GameEntity> colorEntites = group.GetEntities(indexes);
            List<GameEntity> forceDestroy = new List<GameEntity>();
            var view = (ColorItemView) _services.ItemViews.Pool.Get(headEntity);
            List<GameObject> temp = new List<GameObject>();
            for (int i = 0; i < colorEntites.Count; i++)
            {
                if (colorEntites[i].hasColor && colorEntites[i].color.Value == headEntity.colorCompass.Value)
                {
                    colorEntites[i].isInteractive = false;
                }
            }

            for (int i = 0; i < colorEntites.Count; i++)
            {
                if (colorEntites[i].hasColor && colorEntites[i].hasItemPosition &&
                    colorEntites[i].color.Value == headEntity.colorCompass.Value)
                {
                    var viewItem = _services.ItemViews.Pool.Get(colorEntites[i]);
                    colorEntites[i].isForceDestroy = true;
                    Vector2 pos = new Vector2(colorEntites[i].itemPosition.Value.x,
                        colorEntites[i].itemPosition.Value.y);
                    var tempPos = GameObject.Instantiate(view.Test);
                    tempPos.GetComponent<Lightning>().Init(view, viewItem);
                    tempPos.SetActive(true);
                    temp.Add(tempPos);
                    yield return new TaskWait(0.1f);
                    GameEntity powerUp = _services.ItemEntity.CreateRadialBomb(pos);
                    powerUp.AddPowerUpAnimation(Combination.ColorCompassRadialBomb, false, false);
                    forceDestroy.Add(colorEntites[i]);
                }
            }

            foreach (var entity in forceDestroy)
            {
                if (entity != null)
                {
                    _services.ItemEntity.PushEntity(entity, ElementTypes.Cell.ToString().ToLower());
                }
            }

            IGroup<GameEntity> groupElement = _gameContext.GetGroup(GameMatcher.ElementType);
            List<GameEntity> el = new List<GameEntity>();
            groupElement.GetEntities(el);
            foreach (var e in el)
            {
                yield return new TaskWait(0.01f);
                if (e.hasCollisionAnimation) continue;
                _colorLogicLogic.SetLightning(headEntity, e, view, ref temp);
            }

            yield return new TaskWait(0.2f);
            view.Animation = "Destroy";
            {
                foreach (var t in temp)
                {
                    UnityEngine.Object.Destroy(t);
                }
            }
            temp.Clear();
            headEntity.ReplaceCollisionAnimation(TypeCollision.none);
            _services.GameBoard.LockTouch = false;
        }


        /// <summary>
        /// Accepts null, for example when the neighbour cell lies off the board. When the entity
        /// has a gradation, the count is lowered by one on its parent if it has one, otherwise on
        /// itself; for example, 3 becomes 2. A parent must therefore have a gradation component. A
        /// collision animation is started whether or not a gradation exists.
        /// </summary>
        private void CheckGradation(GameEntity itemDestroy)
        {
            if (itemDestroy != null)
            {
                if (itemDestroy.hasGradation)
                {
                    if (itemDestroy.hasParent)
                        itemDestroy.parent.Value.ReplaceGradation(itemDestroy.parent.Value.gradation.RemainingCount - 1);
                    else
                        itemDestroy.ReplaceGradation(itemDestroy.gradation.RemainingCount - 1);
                }

                itemDestroy.ReplaceCollisionAnimation(TypeCollision.none);
            }
        }
    }
}
