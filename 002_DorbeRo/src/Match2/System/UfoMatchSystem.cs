/*
 * Makes UFOs climb after a move. Each InputMatch subscribes OnCompleteMove to ON_STOP_FIELD, and
 * the handler unsubscribes itself when it runs. When the field stops, a UFO whose position equals
 * its recorded previous one swaps places with the busy cell directly above it (y - 1) and plays
 * "Moving". A UFO that did move just records its new position.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Services;
using UnityEngine;

namespace Match2.System
{
    public class UfoMatchSystem : BaseReactiveSystem
    {
        // Private Fields
        private IGroup<GameEntity> _groupUfo;
        private List<GameEntity> _listUfo;
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        // Constructors
        public UfoMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _listUfo = new List<GameEntity>();
            _groupUfo = _gameContext.GetGroup(GameMatcher.Ufo);
        }
        
        // Protected Methods
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.InputMatch);
        }

        protected override bool Filter(GameEntity entity)
        {
            return true;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            _services.GameBoardEvents.ON_STOP_FIELD += OnCompleteMove;
        }

        private void OnCompleteMove()
        {
            _groupUfo.GetEntities(_listUfo);
            // Ascending y handles upper rows first, so a UFO moves up before the one below it is
            // checked.
            _listUfo = _listUfo.OrderBy(x => x.itemPosition.Value.y).ToList();
            foreach (var item in _listUfo)
            {
                // An unchanged position means the UFO did not move during this turn.
                if (item.itemPosition.Value ==  item.itemPreviousPosition.Value)
                {
                    MoveUp(item);
                }
                else
                {
                    item.ReplaceItemPreviousPosition(item.itemPosition.Value);
                }
            }
            _services.GameBoardEvents.ON_STOP_FIELD -= OnCompleteMove;
        }
        
        private void MoveUp(GameEntity entity)
        {
            var entityTop = _gameContext.GetEntityWithItemPosition(
                new Vector2Int(entity.itemPosition.Value.x, entity.itemPosition.Value.y - 1));

            // The swap needs an occupied board cell above; an empty, missing or non-board cell
            // stops the UFO.
            if (entityTop == null) return;
            if(!entityTop.hasGameBoardElement) return;
            if (entityTop.hasGameBoardElement && entityTop.gameBoardElement.TypeCell != TypeCell.busy) return;
            
            
            var position = entity.itemPosition.Value;
            // Freeing this entity's position first lets the entity above take it without two
            // entities sharing one position.
            entity.RemoveItemPosition();
            var topPosition = new Vector2Int(entityTop.itemPosition.Value.x, entityTop.itemPosition.Value.y);
            entityTop.ReplaceItemPosition(position);
            entity.ReplaceItemPosition(topPosition);
            // Previous position is set to the new cell, so if the UFO stays there it climbs again
            // after the next stop; from (3,5) to (3,4), then (3,3).
            entity.ReplaceItemPreviousPosition(topPosition);
            var view = _services.ItemViews.Pool.Get(entity);
            view.Animation = "Moving";
            // Tells UfoFinalizationSystem to skip "Landing" for this position change.
            entity.ufo.IsMoveUpAnimation = true;
            _services.SoundService.Play(SoundName.UFOFlight);
        }
    }
}
