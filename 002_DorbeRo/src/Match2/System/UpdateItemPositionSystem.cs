/*
 * Moves item views to the board cell their entity occupies. Execute registers this system as the
 * position listener on busy cells. On each position change it converts the grid cell to a local
 * position, adds or retargets a pending move, and subscribes UpdatePosition to the timer tick.
 * Each tick moves the views toward their targets with growing speed, keeps moving entities locked,
 * and finishes the entities that have arrived. Finishing re-enables the entity, raises the board
 * event and plays a bounce or landing effect. When no moves remain, the system raises the stop
 * event and unsubscribes from the tick. _moveEntity and _isUpdate are shared by the listener
 * callback and the tick handler.
 */
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using UnityEngine;
using Match2.Data;
using Match2.Event;
using Match2.Services;
using Match2.Views;

namespace Match2.System
{
    /// <summary>
    /// One pending move. Its fields are mutable, so a new position change can retarget the move
    /// already in the list.
    /// </summary>
    public class MoveGameEntity 
    {
        public GameEntity Entity;
        public Vector2 EndPos;
        public BaseItemView ItemView;
        public float Speed;
        public bool isNew;

        public MoveGameEntity(GameEntity _entity, Vector2 _endPos, BaseItemView _itemView, float _speed, bool _isNew)
        {
            Entity = _entity;
            EndPos = _endPos;
            ItemView = _itemView;
            Speed = _speed;
            isNew = _isNew;
        }
    }

    public class UpdateItemPositionSystem : BaseReactiveSystem, IItemPositionListener
    {
        /// <summary>
        /// OnItemPosition retargets an existing entry for the same entity, found through its view's
        /// entity link, instead of adding a second one.
        /// </summary>
        private List<MoveGameEntity> _moveEntity;
        
        /// <summary>
        /// Set when OnItemPosition subscribes UpdatePosition to the tick, and cleared when the list
        /// empties and the handler unsubscribes.
        /// </summary>
        private bool _isUpdate;

        public UpdateItemPositionSystem(
            Contexts contexts,
            ServicesContext services)
            : base(contexts.game, services)
        {
            _moveEntity = new List<MoveGameEntity>();
            
            _services.Timer.TickManager.TICK += UpdatePosition;
        }
        
        private void UpdatePosition()
        {
        
            for (int i = 0; i < _moveEntity.Count; i++)
            {
                // Entries whose entity is disabled or has lost its position are dropped. The index
                // is then stepped back, so removing an entry does not skip the next one.
                if (!_moveEntity[i].Entity.isEnabled || !_moveEntity[i].Entity.hasItemPosition)
                {
                    _moveEntity.Remove(_moveEntity[i]);
                    i--;
                    if (i < 0)
                        continue;
                }
        
                // While an item is moving it can be neither moved nor tapped.
                _moveEntity[i].Entity.isMovable = false;
                _moveEntity[i].Entity.isInteractive = false;
        
                // Arrival is judged on the y coordinate only. Each frame the view moves Speed ×
                // deltaTime toward the target, and Speed grows by SettingSpeed.increment until it
                // reaches maxSpeed, so falls accelerate.
                if (!Mathf.Approximately(_moveEntity[i].EndPos.y, _moveEntity[i].ItemView.Position.y))
                {
                    _moveEntity[i].ItemView.Position = Vector2.MoveTowards(_moveEntity[i].ItemView.Position,
                        _moveEntity[i].EndPos, _moveEntity[i].Speed * Time.deltaTime);
                    if (_moveEntity[i].Speed < SettingSpeed.maxSpeed)
                    {
                        _moveEntity[i].Speed += SettingSpeed.increment;
                    }
                }
                else if (_moveEntity[i] == null)
                {
                    _moveEntity.Remove(_moveEntity[i]);
                    i--;
                }
                else
                {
                    // The entry is finished and removed, and the index is stepped back so the next
                    // entry is not skipped.
                    OnCompleteMoveAnimation(_moveEntity[i].Entity);
                    _moveEntity.Remove(_moveEntity[i]);
                    i--;
                }
            }
        
            // An empty list ends movement: the stop event fires and the tick handler is removed
            // until the next position change.
            if (_moveEntity.Count == 0)
            {
                _services.GameBoardEvents.OnStopMoving(false);
                _services.Timer.TickManager.TICK -= UpdatePosition;
                _isUpdate = false;
            }
            else
            {
                _services.GameBoardEvents.OnStartMoving(true);
            }

            // Tells other code whether any item is still moving.
            _services.GameBoard.IsUpdatePositionSystemActive = _moveEntity.Count > 0;
        }

        public void OnItemPosition(GameEntity entity, Vector2Int Value)
        {
            // Changes are ignored while the possible-matches service is active, or when the entity
            // has no position.
            if (!entity.hasItemPosition || _services.CubePossibleMatchesService.Active)
            {
                return;
            }

            var baseItemView = _services.ItemViews.Pool.Get(entity);

            // Grid cell (x, y) becomes local (x·WidthItem + LeftUp.x, −y·HeightItem + LeftUp.y),
            // so rows grow downward. With cell (2, 3), a width and height of 1 and a left-up
            // corner at (−3, 4), the result is (−1, 1).
            var localPosition = new Vector2(Value.x * _gameContext.gameBoard.WidthItem + _gameContext.gameBoard.LeftUpPosField.x,
                -Value.y * _gameContext.gameBoard.HeightItem + _gameContext.gameBoard.LeftUpPosField.y);

            entity.ReplaceItemLocalPosition(localPosition);

            // An entity that is already moving is retargeted, and its speed starts again from the
            // base value.
            var moveEntity = _moveEntity.Find(x => x.ItemView.EntityLink.entity == entity);
            
            if (moveEntity == null)
            {
                var moveEntityEndPos = new MoveGameEntity(entity, localPosition, baseItemView, SettingSpeed.speed, true);
                _moveEntity.Add(moveEntityEndPos);
            }
            else
            {
                moveEntity.EndPos = localPosition;
                moveEntity.Speed = SettingSpeed.speed;
            }

            var itemSpriteView = (IItemSpriteView) baseItemView;
            // The sort order is the negated row: row 0 gets 0 and row 3 gets −3.
            itemSpriteView.Order = - Value.y;
            
            if (!_isUpdate)
            {
                _services.Timer.TickManager.TICK += UpdatePosition;
                _isUpdate = true;
            }
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) =>
            context.CreateCollector(GameMatcher.ItemPosition);

        /// <summary>
        /// Entities that already have this listener, or are being destroyed, are filtered out, so
        /// an entity is registered at most once while it keeps the listener.
        /// </summary>
        protected override bool Filter(GameEntity entity) => !entity.hasItemPositionListener && !entity.isDestroy;

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // Only busy cells are tracked. This line reads gameBoardElement, so the entity
                // must have that component.
                if (entity.gameBoardElement.TypeCell == TypeCell.busy)
                {
                    entity.AddItemPositionListener(this);
                    
                    if (entity.hasItemPosition)
                    {
                        // The entity's current position is fed through the same path that later
                        // position changes take.
                        OnItemPosition(entity, entity.itemPosition.Value);
                    }
                }
            }
        }
        
        private void OnCompleteMoveAnimation(GameEntity entity)
        {
            entity.isInteractive = true;
            entity.isMovable = true;

            // Reads itemPosition before the try block, so the entity must still have a position
            // here.
            _services.GameBoardEvents.OnCompaleMovingItem(entity.itemPosition.Value);

            try
            {
                if (!entity.hasCollisionAnimation)
                {
                    // Power-ups with a combination animation pending get no landing effect.
                    if (entity.hasPowerUpAnimation && entity.powerUpAnimation.Combination != Combination.None)
                    {
                        return;
                    }

                    var itemView = _services.ItemViews.Pool.Get(entity);

                    // Colored items that are not on an active teleport bounce 0.1 units up and
                    // back down, 0.1 s each way.
                    if (entity.hasColor && entity.hasItemPosition &&
                        !_services.TeleportService.ActiveTeleportForPosition(entity.itemPosition.Value))
                    {
                        itemView.gameObject.transform
                            .DOMoveY(itemView.gameObject.transform.position.y + .1f, .1f)
                            .SetEase(Ease.InOutSine)
                            .OnComplete(() =>
                            {
                                itemView.gameObject.transform.DOMoveY(itemView.gameObject.transform.position.y - .1f, .1f)
                                    .SetEase(Ease.InOutSine);
                            });
                    }
                    else
                    {
                        // Uncolored items play "Landing" unless an animation is playing or they
                        // are in a destroy animation.
                        if (!entity.hasColor)
                        {
                            var baseItemView = _services.ItemViews.Pool.Get(entity);

                            if (!baseItemView.IsAnimationPlay && baseItemView.Animation != "Destroy" &&
                                baseItemView.Animation != "MergeDestroy" && baseItemView.Animation != "LineToBombDestroy")
                            {
                                baseItemView.Animation = "Landing";
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception from the landing effects is caught and only logged. The entity has
                // already been re-enabled before the try block.
                Debug.LogError("--");
            }
        }
    }
}
