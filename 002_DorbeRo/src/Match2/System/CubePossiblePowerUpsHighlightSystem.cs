/*
 * Marks colour cubes whose connected same-colour group is big enough to create a power-up: it
 * swaps their sprites for a line, range or colour variant and resets every other cube to its plain
 * sprite. UpdateIcon runs when an entity loses ItemPosition, unless items are moving or a power-up
 * is playing. It also runs on ON_MOVING_ITEMS_COMPLETE, which Cleanup unsubscribes. The chosen
 * type is also stored on the colour component through SetPossiblePowerUpType.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Views;


namespace Match2.System
{
    public class CubePossiblePowerUpsHighlightSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Each prefix is put in front of an entity's asset ResourceId to build the variant sprite
        /// name, for example "line" followed by the id.
        /// </summary>
        private const string ColorCubePrefix = "color";
        private const string LineCubePrefix = "line";
        private const string RangeCubePrefix = "range";

        private IGroup<GameEntity> _groupColorEntities;
        private List<GameEntity> _bufferColorEntities;
        /// <summary>
        /// Built once on the first GetTrigger call and reused for every collector created after
        /// that.
        /// </summary>
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public CubePossiblePowerUpsHighlightSystem(Contexts contexts, Services.ServicesContext services) : base(contexts.game, services)
        {
            _groupColorEntities = _gameContext.GetGroup(GameMatcher.Color);
            _bufferColorEntities = new List<GameEntity>();

            // Subscribed in the constructor, so Cleanup must run to remove the handler.
            _services.GameBoardEvents.ON_MOVING_ITEMS_COMPLETE += UpdateIcon;
        }

        public override void Cleanup()
        {
            base.Cleanup();

            _services.GameBoardEvents.ON_MOVING_ITEMS_COMPLETE -= UpdateIcon;

        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[1];
                // Fires whenever ItemPosition is removed, including the removals
                // CubePossibleMatchesService.Reshafl makes while swapping cubes.
                _triggerOnEvent[0] = new TriggerOnEvent<GameEntity>(GameMatcher.ItemPosition, GroupEvent.Removed);
            }

            return context.CreateCollector(_triggerOnEvent);
        }

        /// <summary>
        /// Every collected entity passes because Execute ignores the list and rescans the whole
        /// board.
        /// </summary>
        protected override bool Filter(GameEntity entity)
        {
            return true;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_services.GameBoardEvents.IsMovingItems ||
                _services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            UpdateIcon();
        }

        private void UpdateIcon()
        {
            // Sprites are left as they are during finalization, after it finishes, or while a
            // power-up plays.
            if (_services.Match2Finalization.IsActiveFinalization || _services.Match2Finalization.Finish || _services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            _groupColorEntities.GetEntities(_bufferColorEntities);

            // Starts with every cube that can be marked. Cubes placed in a group are removed from
            // the list, so the ones left at the end get reset.
            var entities = _bufferColorEntities.FindAll(e => !e.isDestroy && !e.hasCollisionAnimation);

            // Only colours in ColorInLevel are scanned. Cubes of other colours, or cubes without
            // ItemPosition, stay in the list and are reset.
            for (int i = 0; i < _services.RandomService.ColorInLevel.Count; i++)
            {
                var findedEntities = _services.Match.FindAllNeighbors(
                       entities.FindAll(x => x.color.Value == _services.RandomService.ColorInLevel[i] && x.hasItemPosition));

                for (var j = 0; j < findedEntities.Count; j++)
                {
                    GameEntity[] neighbors = findedEntities[j];

                    int groupSize = neighbors.Length;
                    if (groupSize == 0)
                    {
                        continue;
                    }

                    // Line, RadialBomb and ColorCompass are tested in that order and each match
                    // overwrites the last. If a size passes all three tests, the group gets Color.
                    // If it passes none, the group gets None, which sets the plain sprite.
                    var possiblePowerUpType = PossiblePowerUpTypes.None;

                    if (_services.BoardConfig.CanCretePowerup(PowerUp.LinePowerUp, groupSize))
                    {
                        possiblePowerUpType = PossiblePowerUpTypes.Line;
                    }

                    if (_services.BoardConfig.CanCretePowerup(PowerUp.RadialBomb, groupSize))
                    {
                        possiblePowerUpType = PossiblePowerUpTypes.Range;
                    }

                    if (_services.BoardConfig.CanCretePowerup(PowerUp.ColorCompass, groupSize))
                    {
                        possiblePowerUpType = PossiblePowerUpTypes.Color;
                    }

                    SetViewsPossibleSprite(neighbors, possiblePowerUpType);

                    // Removing the grouped cubes keeps ResetAllViewsToBasicSprite from undoing the
                    // marks just set.
                    for (int l = 0; l < neighbors.Length; l++)
                    {
                        entities.Remove(neighbors[l]);
                    }

                }
            }
            ResetAllViewsToBasicSprite(entities);
        }

        private void ResetAllViewsToBasicSprite(List<GameEntity> entities)
        {
            for (var i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                // Clears the stored type and loads the base sprite named by ResourceId alone.
                entity.color.SetPossiblePowerUpType(PossiblePowerUpTypes.None);
                IItemSpriteView itemView = _services.ItemViews.Pool.Get(entity);
                itemView.Sprite = _services.Sprite.GetSprite(entities[i].asset.ResourceId);
            }
        }

        private void SetViewsPossibleSprite(GameEntity[] entities, PossiblePowerUpTypes type)
        {
            for (var i = 0; i < entities.Length; i++)
            {
                var entity = entities[i];
                IItemSpriteView itemView = _services.ItemViews.Pool.Get(entity);

                switch (type)
                {
                    case PossiblePowerUpTypes.Line:
                        itemView.Sprite = _services.Sprite.GetSprite(LineCubePrefix + entity.asset.ResourceId);
                        entity.color.SetPossiblePowerUpType(PossiblePowerUpTypes.Line);
                        break;
                    case PossiblePowerUpTypes.Range:
                        itemView.Sprite = _services.Sprite.GetSprite(RangeCubePrefix + entity.asset.ResourceId);
                        entity.color.SetPossiblePowerUpType(PossiblePowerUpTypes.Range);
                        break;
                    case PossiblePowerUpTypes.Color:
                        itemView.Sprite = _services.Sprite.GetSprite(ColorCubePrefix + entity.asset.ResourceId);
                        entity.color.SetPossiblePowerUpType(PossiblePowerUpTypes.Color);
                        break;
                    // Does the same as ResetAllViewsToBasicSprite for a group too small for any
                    // power-up.
                    case PossiblePowerUpTypes.None:
                        entity.color.SetPossiblePowerUpType(PossiblePowerUpTypes.None);
                        itemView = _services.ItemViews.Pool.Get(entity);
                        itemView.Sprite = _services.Sprite.GetSprite(entities[i].asset.ResourceId);
                        break;
                }
            }
        }
    }
}
