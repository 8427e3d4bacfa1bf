/*
 * Marks super cells that currently belong to a cluster big enough to become a power-up. It runs
 * when ItemPosition or GameBoardElement changes on a super cell that has no collision animation.
 * Each run recomputes every live super cell, not just the changed ones. First it resets each cell
 * to its base sprite and the None type. Then it groups the cells into neighbour clusters and picks
 * a tier for each cluster from the board-config thresholds. Every cell in a qualifying cluster
 * gets a prefixed sprite and the matching type. Because of the reset, a cell that drops out of a
 * large cluster loses its highlight on the next run.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using UnityEngine.Serialization;
using Match2.Services;
using Match2.Views;

namespace Match2.System
{
    public class SuperCubePossiblePowerUpsHighlightSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Each prefix is prepended to the asset's ResourceId to form the highlighted sprite name,
        /// for example "line" plus the ResourceId.
        /// </summary>
        private const string ColorCubePrefix = "color";
        private const string LineCubePrefix = "line";
        private const string RangeCubePrefix = "range";
        
        private readonly IGroup<GameEntity> _groupColorEntities;
        
        private List<GameEntity> _bufferSuperEntities;

        /// <summary>
        /// Built on the first GetTrigger call and reused after that.
        /// </summary>
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public SuperCubePossiblePowerUpsHighlightSystem(
            Contexts contexts,
            ServicesContext services)
            : base(contexts.game, services)
        {
            _groupColorEntities = _gameContext.GetGroup(GameMatcher.SuperCell);
            
            _bufferSuperEntities = new List<GameEntity>();
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new[]
                {
                    new TriggerOnEvent<GameEntity>(GameMatcher.ItemPosition, GroupEvent.AddedOrRemoved),
                    new TriggerOnEvent<GameEntity>(GameMatcher.GameBoardElement, GroupEvent.AddedOrRemoved)
                };
            }

            return context.CreateCollector(_triggerOnEvent);
        }

        /// <summary>
        /// The filter only decides whether a batch runs at all; Execute then rebuilds the state of
        /// all live super cells.
        /// </summary>
        protected override bool Filter(GameEntity entity) =>
            entity.hasSuperCell && !entity.hasCollisionAnimation;

        protected override void Execute(List<GameEntity> entities)
        {
            _groupColorEntities.GetEntities(_bufferSuperEntities);
            
            // Cells being destroyed or showing a collision animation are left out, so they are
            // neither reset nor highlighted.
            var colorEntities = _bufferSuperEntities.FindAll(e => !e.isDestroy && !e.hasCollisionAnimation);
            
            ResetAllViewsToBasicSprite(colorEntities);
            
            // A cluster size n gets Line when line ≤ n < range, Range when range ≤ n < color, and
            // Color when n ≥ color. With thresholds of 5, 7 and 9, a cluster of 6 is Line, 8 is
            // Range, 12 is Color, and 4 keeps the base sprite.
            var itemsCountForLineBooster = _services.BoardConfig.GetItemsCountForLineBooster();
            var itemsCountForRangeBooster = _services.BoardConfig.GetItemsCountForRangeBooster();
            var itemsCountForColorBooster = _services.BoardConfig.GetItemsCountForColorBooster();

            // Returns one array per cluster, built from the filtered cells only.
            var finalNeighbors = _services.Match.FindAllNeighbors(colorEntities);
            
            foreach (var neighbors in finalNeighbors)
            {
                var neighborsCount = neighbors.Length;
                
                // Empty clusters are skipped.
                if (neighborsCount == 0)
                {
                    continue;
                }
                
                if (neighborsCount >= itemsCountForLineBooster && neighborsCount < itemsCountForRangeBooster)
                {
                    SetViewsPossibleSprite(neighbors, PossiblePowerUpTypes.Line);
                }
                else if (neighborsCount >= itemsCountForRangeBooster && neighborsCount < itemsCountForColorBooster)
                {
                    SetViewsPossibleSprite(neighbors, PossiblePowerUpTypes.Range);
                }
                else if (neighborsCount >= itemsCountForColorBooster)
                {
                    SetViewsPossibleSprite(neighbors, PossiblePowerUpTypes.Color);
                }
            }
        }
        
        /// <summary>
        /// For SuperCube
        /// </summary>
        /// <param name="entities"></param>
        private void ResetAllViewsToBasicSprite(List<GameEntity> entities)
        {
            for (int i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                // The type is stored on the superCell component as well as shown in the sprite, so
                // other code can read the current tier.
                entity.superCell.SetPossiblePowerUpType(PossiblePowerUpTypes.None);

                var baseItemView = _services.ItemViews.Pool.Get(entity);

                // The cast requires the pooled view to implement IItemSpriteView; otherwise it
                // throws InvalidCastException.
                var itemSpriteView = (IItemSpriteView)baseItemView;
                // The base sprite is looked up by the bare ResourceId, with no prefix.
                var colorCubeSprite = _services.Sprite.GetSprite(entities[i].asset.ResourceId);
                itemSpriteView.Sprite = colorCubeSprite;
            }
        }

        private void SetViewsPossibleSprite(GameEntity[] entities, PossiblePowerUpTypes type)
        {
            for (int i = 0; i < entities.Length; i++)
            {
                GameEntity entity = entities[i];
                var baseItemView = _services.ItemViews.Pool.Get(entity);

                var itemSpriteView = (IItemSpriteView)baseItemView;
                string spritePrefix;
                // Any type other than Line, Range or Color matches no case and leaves the reset
                // sprite in place.
                switch (type)
                {
                    case PossiblePowerUpTypes.Line:
                        spritePrefix = LineCubePrefix;
                        itemSpriteView.Sprite = _services.Sprite.GetSprite(spritePrefix + entity.asset.ResourceId);
                        entity.superCell.SetPossiblePowerUpType(PossiblePowerUpTypes.Line);
                        break;
                    case PossiblePowerUpTypes.Range:
                        spritePrefix = RangeCubePrefix;
                        itemSpriteView.Sprite = _services.Sprite.GetSprite(spritePrefix + entity.asset.ResourceId);
                        entity.superCell.SetPossiblePowerUpType(PossiblePowerUpTypes.Range);
                        break;
                    case PossiblePowerUpTypes.Color:
                        spritePrefix = ColorCubePrefix;
                        itemSpriteView.Sprite = _services.Sprite.GetSprite(spritePrefix + entity.asset.ResourceId);
                        entity.superCell.SetPossiblePowerUpType(PossiblePowerUpTypes.Color);
                        break;
                }
            }
        }
    }
}
