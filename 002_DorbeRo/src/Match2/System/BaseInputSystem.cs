/*
 * Shared base for input systems that turn a touch into a click on a board entity. It reacts to
 * TouchPosition, stops while a power-up is playing and resets the continuous power-up service. It
 * then uses the TouchPositionField set earlier in the frame to look up the game entity at that
 * cell and hands it to the subclass.
 */
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using Match2.Data;
using Match2.Services;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Match2.System
{
    public abstract class BaseInputSystem : ReactiveSystem<InputEntity>
    {
        private readonly Contexts _contexts;
        private readonly ServicesContext _services;

        protected BaseInputSystem(Contexts contexts, ServicesContext services) : base(contexts.input)
        {
            _contexts = contexts;
            _services = services;
        }

        protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
        {
            return context.CreateCollector(InputMatcher.TouchPosition);
        }

        protected override bool Filter(InputEntity entity)
        {
            return entity.hasTouchPosition;
        }

        protected override void Execute(List<InputEntity> entities)
        {
            if (_services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            // The reset happens for every touch that gets past the power-up check, even one that
            // hits no entity.
            _services.LevelContinuousActivatedPowerUpsService.Reset();

            var touchEntity = entities.SingleEntity();
            // Only a touch already mapped to a cell carries TouchPositionField; an entity without
            // one is ignored.
            if (touchEntity != null && touchEntity.hasTouchPositionField)
            {
                TouchPositionFieldComponent component = touchEntity.touchPositionField;
                Vector2Int positionField = new Vector2Int(component.X, component.Y);
                GameEntity tempGameEntity = _contexts.game.GetEntityWithItemPosition(positionField);

                if (tempGameEntity != null)
                {
                    ClickedGameEntitie(tempGameEntity);
                }
            }
        }

        protected abstract void ClickedGameEntitie(GameEntity entity);
    }
}
