/*
 * Handles touches on cells where only a bubble sits. It replaces the base Execute, so the base
 * power-up-playing check and service reset are skipped, and it does nothing while any PowerUp
 * entity is active. A bubble whose position matches the touched cell is used only when no entity
 * holds that ItemPosition. It then either receives the selected ability or is marked as clicked.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using MVC;
using Match2.Services;
using UnityEngine;

namespace Match2.System
{
    public class InputBubbleSystem : BaseInputSystem
    {
        private readonly Contexts _contexts;
        private readonly ServicesContext _services;
        private IGroup<GameEntity> _bubbleGroup;

        public InputBubbleSystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        {
            _contexts = contexts;
            _services = services;
            _bubbleGroup = contexts.game.GetGroup(GameMatcher.Bubble);
        }

        protected override void Execute(List<InputEntity> entities)
        {
            if (_contexts.game
                .GetGroup(GameMatcher.AnyOf(GameMatcher.PowerUp))
                .AsEnumerable()
                .Any(x => x.powerUp.IsActive))
            {
                return;
            }

            var touchField = entities.SingleEntity().touchPositionField;
            var vecPosition = new Vector2Int(touchField.X, touchField.Y);

            // The pooled list only serves as a buffer for GetEntities and is returned right after
            // the search.
            var bubbleItems = ListPool<GameEntity>.Pop();
            var bubbleItem = _bubbleGroup.GetEntities(bubbleItems).FirstOrDefault((x => x.bubble.position == (Vector2)vecPosition));
            ListPool<GameEntity>.Push(bubbleItems);
            var otherItem = _contexts.game.GetEntityWithItemPosition(vecPosition);

            if (bubbleItem != null && otherItem == null)
            {
                if (_services.AbilityService.IsSelected)
                {
                    if (!_services.AbilityService.IsActive)
                    {
                        _services.AbilityService.PlayAbility(bubbleItem);
                    }
                }
                else
                {
                    bubbleItem.ReplaceTouchItem(true);
                }
            }
        }

        /// <summary>
        /// Left empty because the overridden Execute never calls it.
        /// </summary>
        protected override void ClickedGameEntitie(GameEntity entity)
        {
        }
    }
}
