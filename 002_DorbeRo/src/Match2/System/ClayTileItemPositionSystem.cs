/*
 * When ItemPreviousPosition is removed from clay tiles, this repairs their shapes. The order is
 * fixed. First it clears the flags that other clays held towards the vacated cells. Then it
 * rebuilds the moved clays' own models against the moved batch.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.System;
using UnityEngine;

namespace Match2.System
{
    public class ClayTileItemPositionSystem : BaseReactiveSystem
    {
        private ClayLogicSystem _clayLogic;

        public ClayTileItemPositionSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _clayLogic = new ClayLogicSystem();
            _clayLogic.InitializeSystem(contexts, services);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            // Fires when the previous position is removed. Filter keeps only Clay or ClayEmpty
            // entities that still have a current position.
            return context.CreateCollector(GameMatcher.ItemPreviousPosition.Removed());
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.hasItemPosition &&
                   (entity.elementType.Value == ElementTypes.Clay || entity.elementType.Value == ElementTypes.ClayEmpty);
        }

        protected override void Execute(List<GameEntity> entities)
        {
            _clayLogic.RemoveNeighborsTileForGroup(entities);
            // The models are rebuilt only against this batch, so a neighbour that did not move
            // counts as absent here.
            _clayLogic.ValidateClayTilesGroup(entities);
        }
    }
}
