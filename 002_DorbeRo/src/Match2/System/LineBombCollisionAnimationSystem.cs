/*
 * Runs the rocket (line bomb) effect on the board. When a rocket entity gains a
 * CollisionAnimation, Execute activates it, gathers the board entities along its row or column
 * into _destroyEntety, and starts a MoveRocket for its view. MovePartBomb is registered once on
 * the timer tick through _tick. On each tick it moves the two halves of every rocket view apart,
 * clears or triggers the gathered entities under them, and lowers gradation counts through
 * ReplaceGradation. When both halves have left the board, the rocket's detached entities go back
 * to the pool, and 1.5 s later the rocket itself is pooled; once no rockets remain, the tick
 * handler and _destroyEntety are cleared.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    /// <summary>
    /// MovePartBomb searches for cells only among the entities that Execute gathered into
    /// _destroyEntety, so a cell that was never gathered is not hit by a flying half.
    /// </summary>
    public class LineBombCollisionAnimationSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Multiplied by Time.fixedDeltaTime to form the Lerp factor, which Vector2.Lerp clamps to
        /// 1; with a fixed step of 0.0125 s or more (80 × 0.0125 = 1), each tick moves a half the
        /// full third of a cell toward its target.
        /// </summary>
        private const float SPEED_MOVE_PART_ROCKET = 80f;
        
        /// <summary>
        /// One entry per rocket in flight; AnimateDestroy adds entries and MovePartBomb removes
        /// them once the rocket entity has been pushed to the pool.
        /// </summary>
        List<MoveRocket> _moveRosketViews;
        /// <summary>
        /// Shared by every rocket in flight and cleared in MovePartBomb when the last rocket is
        /// gone.
        /// </summary>
        List<GameEntity> _destroyEntety;
        /// <summary>
        /// Holds MovePartBomb while rockets fly; Execute adds it only when _tick is empty, so it is
        /// not registered twice.
        /// </summary>
        OneListener _tick;

        public LineBombCollisionAnimationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _moveRosketViews = new List<MoveRocket>();
            _destroyEntety = new List<GameEntity>();
            _tick = new OneListener();
        }

        public override void Initialize()
        {
            base.Initialize();
            // The tick event stays subscribed; whether anything runs on a tick depends on what
            // _tick holds at that moment.
            _services.Timer.TickManager.TICK += _tick.Invoke;
        }
        
        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasCollisionAnimation && entity.hasRocket;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // After this, _tick is empty, so the next Execute registers MovePartBomb again.
            _tick.RemoveAll();
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_tick.Count == 0)
                _tick.Add(MovePartBomb);
            // Counted from the whole collected batch, including entities skipped below because
            // their rocket is already active.
            _services.LevelContinuousActivatedPowerUpsService.PlusActivatedPowerUpCount(entities.Count);
            foreach (var entity in entities)
            {
                // IsActive is set below, so a rocket that is collected again does not start a
                // second flight.
                if (entity.hasCollisionAnimation && !entity.rocket.IsActive)
                {
                    _services.SoundService.Play(SoundName.LinePUUse);
                    _services.ItemEntity.DailyTaskEvent(entity, entity.collisionAnimation.TypeCollision);

                    if (entity.hasItemPosition)
                        MVC.Log.Info(Channel.PowerUpSystem, "LineBombCollisionAnimationSystem -> active - " + entity.itemPosition.Value);
                    _services.LevelController.AddCountStars(TypeStar.Rocket, ElementTypes.LineHor);
                    // Together with the CollisionAnimation, these flags keep LineBombMatchSystem
                    // from accepting a click on this rocket, since its Filter rejects active or
                    // animating rockets.
                    entity.isInteractive = false;
                    entity.ReplacePowerUp(true);
                    entity.rocket.IsActive = true;
                    // NowPosition gives the fallback start cell; when the entity has an item
                    // position, that position is used instead.
                    var x = (int)entity.rocket.NowPosition.x;
                    var y = (int)entity.rocket.NowPosition.y;
                    if (entity.hasItemPosition)
                    {
                        x = entity.itemPosition.Value.x;
                        y = entity.itemPosition.Value.y;
                    }
                    // Walks outward from the rocket's cell in both directions and bounds-checks
                    // each side. For example, on 9 rows starting at y = 2, i = 0..8 gathers
                    // indices 2..8 on one side and 2, 1, 0 on the other, so i = 0 visits the start
                    // cell twice.
                    if (entity.rocket.Direction == Direction.Vertical)
                    {
                        for (int i = 0; i < _gameContext.gameBoard.Rows; i++)
                        {
                            if (y + i < _gameContext.gameBoard.Rows)
                                AddDestroyEntety(x, y + i);
                            if(y - i >= 0)
                                AddDestroyEntety(x, y - i);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _gameContext.gameBoard.Columns; i++)
                        {
                            if (x + i < _gameContext.gameBoard.Columns)
                                AddDestroyEntety(x + i, y);
                            if (x - i >= 0)
                                AddDestroyEntety(x - i, y);
                        }
                    }

                    // startPosition is in cell coordinates; MovePartBomb reads it to fix the row
                    // or column that it scans.
                    AnimateDestroy(entity, new Vector2(x, y));
                }
            }
        }

        /// <summary>
        /// Skips empty cells, entities without a GameBoardElement, and entities already running a
        /// collision animation, which excludes the firing rocket itself.
        /// </summary>
        private void AddDestroyEntety(int x, int y)
        {
            var destroyE = _gameContext.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (destroyE != null && destroyE.hasGameBoardElement && !destroyE.hasCollisionAnimation)
            {
                if (destroyE.gameBoardElement.TypeCell != TypeCell.busy ||
                    destroyE.gameBoardElement.TypeCell != TypeCell.notMovable)
                {
                    // This is set before the active power-up check, so an active power-up in the
                    // path becomes non-interactive even though it is not gathered.
                    destroyE.isInteractive = false;
                    if (destroyE.hasPowerUp && destroyE.powerUp.IsActive)
                        return;
                    _destroyEntety.Add(destroyE);
                }
            }
        }
        /// <summary>
        /// Lowers a gradation count by one when a rocket half reaches e. The position of the entity
        /// that owns the gradation is the key, so a blocker whose cells share one parent drops only
        /// once per rocket.
        /// </summary>
        private void ReplaceGradation(GameEntity e, MoveRocket moveRocket)
        {
            if (e.hasElementType && e.elementType.Value == ElementTypes.BigGoal)
            {
                // NotReplaceGradation records blocker positions this rocket has already hit.
                var hitPosition = e.hasParent ? e.parent.Value.itemPosition.Value : e.itemPosition.Value;
                if (!moveRocket.NotReplaceGradation.Contains(hitPosition))
                {
                    moveRocket.NotReplaceGradation.Add(hitPosition);
                    GameEntity gradationEntity = null;
                    if (e.hasParent)
                        gradationEntity = e.parent.Value;
                    else
                        gradationEntity = e;
                    // For example, a BigGoal parent with RemainingCount 3 drops to 2 on this
                    // rocket's first hit; later cells of the same parent find its position already
                    // recorded and leave the count at 2.
                    gradationEntity.ReplaceGradation(gradationEntity.gradation.RemainingCount - 1);

                    // For CrossFireworksAbility, the hit position is also written into each rocket
                    // that FindAll returns, so those rockets skip this blocker.
                    if (moveRocket.Entity.hasPowerUpAnimation && moveRocket.Entity.powerUpAnimation.Combination == Combination.CrossFireworksAbility)
                    {
                        var caseRockets = _moveRosketViews.FindAll(x => x.Entity.hasPowerUpAnimation && moveRocket.Entity.powerUpAnimation.Combination == Combination.CrossFireworksAbility);
                        foreach (var rocket in caseRockets)
                        {
                            if (!rocket.NotReplaceGradation.Contains(hitPosition))
                            {
                                rocket.NotReplaceGradation.Add(hitPosition);
                            }
                        }
                    }
                }
            }
            else
            {
                if (!moveRocket.NotReplaceGradation.Contains(e.itemPosition.Value))
                {
                    // A child whose parent this rocket has already hit is ignored.
                    if (e.hasParent && moveRocket.NotReplaceGradation.Contains(e.parent.Value.itemPosition.Value))
                        return;
                    else if (e.hasParent)
                    {
                        // Outside the two ColorCompass combinations, a position already recorded
                        // by any power-up-animated rocket stops this one, so those rockets lower a
                        // given gradation once between them.
                        if (moveRocket.Entity.hasPowerUpAnimation &&
                            moveRocket.Entity.powerUpAnimation.Combination != Combination.ColorCompassLineBomb &&
                            moveRocket.Entity.powerUpAnimation.Combination != Combination.ColorCompassRadialBomb)
                        {
                            var caseRockets = _moveRosketViews.FindAll(x => x.Entity.hasPowerUpAnimation);
                            foreach (var item in caseRockets)
                            {
                                if (item.NotReplaceGradation.Contains(e.parent.Value.itemPosition.Value))
                                    return;
                            }
                        }
                    }
                    else if(moveRocket.Entity.hasPowerUpAnimation &&
                            moveRocket.Entity.powerUpAnimation.Combination != Combination.ColorCompassLineBomb &&
                            moveRocket.Entity.powerUpAnimation.Combination != Combination.ColorCompassRadialBomb)
                    {
                        var caseRockets = _moveRosketViews.FindAll(x => x.Entity.hasPowerUpAnimation);
                        foreach (var item in caseRockets)
                        {
                            if (item.NotReplaceGradation.Contains(e.itemPosition.Value))
                                return;
                        }
                    }

                    // The position is recorded only when e itself has a gradation; for a parented
                    // e, the decrement below still goes to the parent.
                    if (e.hasGradation && e.hasParent)
                        moveRocket.NotReplaceGradation.Add(e.parent.Value.itemPosition.Value);
                    else if (e.hasGradation)
                        moveRocket.NotReplaceGradation.Add(e.itemPosition.Value);

                    if (e.hasParent)
                        e.parent.Value.ReplaceGradation(e.parent.Value.gradation.RemainingCount - 1);
                    else
                        e.ReplaceGradation(e.gradation.RemainingCount - 1);
                }
            }
        }

        /// <summary>
        /// All rockets in flight are handled in one pass per tick, in list order, and the pass ends
        /// by unregistering itself when the list has emptied.
        /// </summary>
        private void MovePartBomb()
        {
            for (int i = 0; i < _moveRosketViews.Count; i++)
            {
                LineBombView baseItemView = (LineBombView)_moveRosketViews[i].BaseItemView;
                // The clock advances by Time.deltaTime while the halves move by
                // Time.fixedDeltaTime, so the 1.5 s wait follows frame time.
                _moveRosketViews[i].UpdateMoveTime();
                // Vertical exit: PartOne has risen above the board's top edge and PartTwo has
                // dropped below its bottom edge. The hasCollisionAnimation check makes this run
                // once, because PushPoolDestroyedEntity removes that component.
                if (baseItemView.PartOne.transform.position.y > _gameContext.gameBoard.LeftUpPosField.y)
                {
                    if (baseItemView.PartTwo.transform.position.y < _gameContext.gameBoard.RightDownPosField.y 
                        && _moveRosketViews[i].Entity.hasCollisionAnimation)
                    {
                        // Releases the detached entities first, then empties the rocket's own cell
                        // and strips its power-up and position.
                        _moveRosketViews[i].PushPoolDestroyedEntity();
                        _moveRosketViews[i].Entity.ReplaceGameBoardElement(TypeCell.empty);
                        _moveRosketViews[i].Entity.ReplacePowerUp(false);
                        _moveRosketViews[i].Entity.RemovePowerUp();
                        if (_moveRosketViews[i].Entity.hasItemPosition)
                            _moveRosketViews[i].Entity.RemoveItemPosition();
                    }
                }
                // Horizontal exit: PartOne has passed the left edge and PartTwo has passed the
                // right edge.
                if (baseItemView.PartOne.transform.position.x < _gameContext.gameBoard.LeftUpPosField.x)
                {
                    if (baseItemView.PartTwo.transform.position.x > _gameContext.gameBoard.RightDownPosField.x 
                        && _moveRosketViews[i].Entity.hasCollisionAnimation)
                    {
                        _moveRosketViews[i].PushPoolDestroyedEntity();
                        _moveRosketViews[i].Entity.ReplaceGameBoardElement(TypeCell.empty);
                        _moveRosketViews[i].Entity.ReplacePowerUp(false);
                        _moveRosketViews[i].Entity.RemovePowerUp();
                        if (_moveRosketViews[i].Entity.hasItemPosition)
                            _moveRosketViews[i].Entity.RemoveItemPosition();
                    }
                }
                // TimeAnimation was reset to 0 when the rocket finished, so this fires 1.5 s after
                // both halves left the board. Stepping i back lets the loop's i++ land on the
                // entry that slid into this index.
                if (_moveRosketViews[i].TimeAnimation > 1.5f && !_moveRosketViews[i].Entity.hasCollisionAnimation)
                {
                    _services.ItemEntity.PushEntity(_moveRosketViews[i].Entity, PowerUp.LinePowerUp.ToString().ToLower());
                    _moveRosketViews.Remove(_moveRosketViews[i]);
                    --i;
                    continue;
                }
                if (i < 0)
                    return;
                else if (_moveRosketViews[i].Entity.rocket.Direction == Direction.Horizontal)
                {
                    if (!_moveRosketViews[i].Stop)
                    {
                        // Converts each half's world x to a column by adding half a cell and
                        // truncating. For example, with WidthItem 1 and the left edge at -3, x =
                        // 0.4 gives (0.4 + 0.5 + 3) / 1 = 3.9, which is column 3.
                        var firstIndexX = (int)((baseItemView.PartTwo.position.x + _gameContext.gameBoard.WidthItem / 2f 
                                                 - _gameContext.gameBoard.LeftUpPosField.x) / _gameContext.gameBoard.WidthItem);
                        var secondIndexX = (int)((baseItemView.PartOne.position.x + _gameContext.gameBoard.WidthItem / 2f 
                                                  - _gameContext.gameBoard.LeftUpPosField.x) / _gameContext.gameBoard.WidthItem);
                        // The row stays at the start cell, so the scan follows the rocket's line.
                        var y = (int)_moveRosketViews[i].StartPosition.y;

                        // Entities already detached by AddDestroyEntity have no item position, so
                        // these searches do not find them again.
                        var firstItem = _destroyEntety.Find(x => x.hasItemPosition && x.itemPosition.Value.x == firstIndexX && x.itemPosition.Value.y == y);
                        var secondItem = _destroyEntety.Find(x => x.hasItemPosition && x.itemPosition.Value.x == secondIndexX && x.itemPosition.Value.y == y);
                        if (firstItem != null)
                        {
                            // A colored piece is detached into this rocket's destroy list and
                            // flagged ForceDestroy. Anything else (no color, or already animating)
                            // gets a LinePowerUp collision animation at most once per position per
                            // rocket; if it is another rocket, that sends it into Execute.
                            if (firstItem.hasColor && !firstItem.hasCollisionAnimation)
                            {
                                if(!firstItem.isForceDestroy)
                                {
                                    _moveRosketViews[i].AddDestroyEntity(firstItem);
                                    firstItem.isForceDestroy = true;
                                }
                            }
                            else
                            {
                                if(!firstItem.isForceDestroy && !firstItem.hasGradation && !firstItem.hasCollisionAnimation && !_moveRosketViews[i].IsAddedCollision(firstItem.itemPosition.Value))
                                {
                                    _moveRosketViews[i].AddedCollisionPosition(firstItem.itemPosition.Value);
                                    firstItem.ReplaceCollisionAnimation(TypeCollision.LinePowerUp);
                                }
                            }
                            // Gradated entities are lowered whether or not they were detached
                            // above.
                            if (firstItem.hasGradation)
                                ReplaceGradation(firstItem, _moveRosketViews[i]);
                        }
                        if (secondItem != null)
                        {
                            if (secondItem.hasColor && !secondItem.hasCollisionAnimation)
                            {
                                if(!secondItem.isForceDestroy)
                                {
                                    _moveRosketViews[i].AddDestroyEntity(secondItem);
                                    secondItem.isForceDestroy = true;
                                }
                            }
                            else
                            {
                                if(!secondItem.isForceDestroy && !secondItem.hasGradation && !secondItem.hasCollisionAnimation && !_moveRosketViews[i].IsAddedCollision(secondItem.itemPosition.Value))
                                {
                                    _moveRosketViews[i].AddedCollisionPosition(secondItem.itemPosition.Value);
                                    secondItem.ReplaceCollisionAnimation(TypeCollision.LinePowerUp);
                                }
                            }
                            if (secondItem.hasGradation)
                                ReplaceGradation(secondItem, _moveRosketViews[i]);
                        }
                    }
                    // The halves move apart by a third of a cell per tick, scaled by the clamped
                    // Lerp factor. They keep moving after Stop is set, until the rocket is pooled.
                    baseItemView.PartOne.transform.position = Vector2.Lerp(baseItemView.PartOne.transform.position,
                        new Vector2(baseItemView.PartOne.transform.position.x - _gameContext.gameBoard.WidthItem / 3,
                                    baseItemView.PartOne.transform.position.y), Time.fixedDeltaTime * SPEED_MOVE_PART_ROCKET);
                    baseItemView.PartTwo.transform.position = Vector2.Lerp(baseItemView.PartTwo.transform.position,
                        new Vector2(baseItemView.PartTwo.transform.position.x + _gameContext.gameBoard.WidthItem / 3,
                                    baseItemView.PartTwo.transform.position.y), Time.fixedDeltaTime * SPEED_MOVE_PART_ROCKET);
                }
                else
                {
                    if (!_moveRosketViews[i].Stop)
                    {
                        // Computes the row from world y. Rows count downward from the top edge,
                        // which makes the quotient negative, hence Abs. For example, with
                        // HeightItem 1 and the top edge at 4, y = 1.6 gives (1.6 - 0.5 - 4) / 1 =
                        // -2.9, which truncates to -2, so row 2.
                        var firstY = Mathf.Abs((int)((baseItemView.PartOne.position.y - _gameContext.gameBoard.HeightItem / 2 
                                                      - _gameContext.gameBoard.LeftUpPosField.y) / _gameContext.gameBoard.HeightItem));
                        var secondY = Mathf.Abs((int)((baseItemView.PartTwo.position.y - _gameContext.gameBoard.HeightItem / 2  
                                                       - _gameContext.gameBoard.LeftUpPosField.y) / _gameContext.gameBoard.HeightItem));
                        // The column stays at the start cell, so the scan follows the rocket's
                        // line.
                        var x = (int)_moveRosketViews[i].StartPosition.x;

                        var firstItem = _destroyEntety.Find(x1 => x1.hasItemPosition && x1.itemPosition.Value.y == firstY && x1.itemPosition.Value.x == x);
                        var secondItem = _destroyEntety.Find(x1 => x1.hasItemPosition && x1.itemPosition.Value.y == secondY && x1.itemPosition.Value.x == x);
                        if (firstItem != null)
                        {
                            if (firstItem.hasColor && !firstItem.hasCollisionAnimation)
                            {
                                if(!firstItem.isForceDestroy)
                                {
                                    _moveRosketViews[i].AddDestroyEntity(firstItem);
                                    firstItem.isForceDestroy = true;
                                }
                            }
                            else
                            {
                                if(!firstItem.isForceDestroy && !firstItem.hasGradation && !firstItem.hasCollisionAnimation && !_moveRosketViews[i].IsAddedCollision(firstItem.itemPosition.Value))
                                {
                                    _moveRosketViews[i].AddedCollisionPosition(firstItem.itemPosition.Value);
                                    firstItem.ReplaceCollisionAnimation(TypeCollision.LinePowerUp);
                                }
                            }
                            if (firstItem.hasGradation)
                                ReplaceGradation(firstItem, _moveRosketViews[i]);
                        }
                        if (secondItem != null)
                        {
                            if (secondItem.hasColor && !secondItem.hasCollisionAnimation)
                            {
                                if(!secondItem.isForceDestroy)
                                {
                                    _moveRosketViews[i].AddDestroyEntity(secondItem);
                                    secondItem.isForceDestroy = true;
                                }
                            }
                            else
                            {
                                if(!secondItem.isForceDestroy && !secondItem.hasGradation && !secondItem.hasCollisionAnimation && !_moveRosketViews[i].IsAddedCollision(secondItem.itemPosition.Value))
                                {
                                    _moveRosketViews[i].AddedCollisionPosition(secondItem.itemPosition.Value);
                                    secondItem.ReplaceCollisionAnimation(TypeCollision.LinePowerUp);
                                }
                            }
                            if (secondItem.hasGradation)
                                ReplaceGradation(secondItem, _moveRosketViews[i]);
                        }
                    }
                    // PartOne moves up and PartTwo moves down, matching the vertical exit test
                    // above.
                    baseItemView.PartOne.transform.position = Vector2.Lerp(baseItemView.PartOne.transform.position,
                        new Vector2(baseItemView.PartOne.transform.position.x,
                                    baseItemView.PartOne.transform.position.y + _gameContext.gameBoard.HeightItem / 3), Time.fixedDeltaTime * SPEED_MOVE_PART_ROCKET);
                    baseItemView.PartTwo.transform.position = Vector2.Lerp(baseItemView.PartTwo.transform.position,
                        new Vector2(baseItemView.PartTwo.transform.position.x,
                                    baseItemView.PartTwo.transform.position.y - _gameContext.gameBoard.HeightItem / 3), Time.fixedDeltaTime * SPEED_MOVE_PART_ROCKET);
                }
            }

            // With no rockets left, MovePartBomb unregisters itself and drops the gathered
            // entities, so the next activation gathers afresh.
            if (_moveRosketViews.Count == 0)
            {
                _tick.RemoveAll();
                _destroyEntety.Clear();
            }
        }

        /// <summary>
        /// Reuses the entity's pooled view and places the two halves at ±0.25 local y around its
        /// centre. It then switches the view to the Destroy animation and starts tracking the
        /// rocket.
        /// </summary>
        private void AnimateDestroy(GameEntity entity, Vector2 startPosition)
        {
            var bomb = (LineBombView) _services.ItemViews.Pool.Get(entity);
            bomb.Animation = "Idle";
            bomb.PartTwo.localPosition = new Vector3(0, 0.25f, 0);
            bomb.PartOne.localPosition = new Vector3(0, -0.25f, 0);
            bomb.Animation = LineBombAnimation.Destroy.ToString();
            _moveRosketViews.Add(new MoveRocket(entity, bomb, _services, startPosition));
        }
    }


    /// <summary>
    /// Per-rocket state kept between ticks: the elapsed time, the Stop flag, the entities it
    /// detached, and the positions it has already handled for gradation and for collision
    /// triggering.
    /// </summary>
    public class MoveRocket
    {
        readonly ServicesContext _services;
        
        List<Vector2> _notReplaceGradation;
        List<Vector2> _notAddedCollision;
        List<GameEntity> _listDestroy;
        GameEntity _entity;
        BaseItemView _baseItemView;
        float _timeAnimation;
        /// <summary>
        /// Set when both halves leave the board; MovePartBomb then stops scanning cells for this
        /// rocket.
        /// </summary>
        public bool Stop;
        Vector2 _startPosition;

        public MoveRocket(GameEntity entity, BaseItemView baseItemView, ServicesContext services, Vector2 startPosition)
        {
            _entity = entity;
            _baseItemView = baseItemView;
            _listDestroy = new List<GameEntity>();
            _services = services;
            _notReplaceGradation = new List<Vector2>();
            _startPosition = startPosition;
            _notAddedCollision = new List<Vector2>();
        }

        /// <summary>
        /// Moves the current position into ItemPreviousPosition and removes it, so position
        /// searches no longer find the entity until it is pooled.
        /// </summary>
        public void AddDestroyEntity(GameEntity entity)
        {
            entity.ReplaceItemPreviousPosition(entity.itemPosition.Value);
            entity.RemoveItemPosition();
            _listDestroy.Add(entity);
        }

        public void AddedCollisionPosition(Vector2 pos)
        {
            _notAddedCollision.Add(pos);
        }

        /// <summary>
        /// True when this rocket has already given that position a collision animation.
        /// </summary>
        public bool IsAddedCollision(Vector2 pos)
        {
            if (_notAddedCollision.Contains(pos))
                return true;
            return false;
        }

        /// <summary>
        /// Ends a rocket's flight: it restarts the clock for the 1.5 s wait, stops scanning, and
        /// returns each detached non-goal entity to the pool under the lowercased Cell key.
        /// </summary>
        public void PushPoolDestroyedEntity()
        {
            _timeAnimation = 0;
            Stop = true;
            // i-- followed by i++ leaves i at 0, so each pass handles the head entry and Remove
            // takes it out; the loop ends when the list is empty.
            for (int i = 0; i < _listDestroy.Count; i--, i++)
            {
                if (_listDestroy[i] != null && !_listDestroy[i].isGoal)
                    _services.ItemEntity.PushEntity(_listDestroy[i], ElementTypes.Cell.ToString().ToLower());
                _listDestroy.Remove(_listDestroy[i]);
            }
            // Removing the component makes the exit tests skip this rocket and allows the pooling
            // check in MovePartBomb to fire.
            _entity.RemoveCollisionAnimation();
        }

        public void UpdateMoveTime()
        {
            _timeAnimation += Time.deltaTime;
        }

        /// <summary>
        /// Holds the positions whose gradation this rocket has already lowered; ReplaceGradation
        /// reads and writes the lists of other rockets too.
        /// </summary>
        public List<Vector2> NotReplaceGradation{ get{ return _notReplaceGradation;} set{ _notReplaceGradation = value;} }
        public GameEntity Entity {get { return _entity;}}
        public BaseItemView BaseItemView { get { return _baseItemView;}}
        public float TimeAnimation { get { return _timeAnimation;}}
        public Vector2 StartPosition { get { return _startPosition;} }

    }
}
