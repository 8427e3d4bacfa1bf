/*
 * Spawns bubbles on free board cells when a generator bubble is hit, capped by the level's bubble
 * goal. A GeneratorBubble gains CollisionAnimation when a match lands next to it (set by
 * GeneratorBubbleMatchSystem), and that triggers Execute. Execute then does one of three things:
 * it shuts every generator off, it parks the triggered entities while a BigColorCompass power-up
 * animation plays, or it generates one bubble per triggered entity at once. Parked entities wait
 * in _pausedList until the power-up event reports false, when OnPowerUpActive generates for them
 * and unsubscribes. After each pass, every generator's CollisionAnimation is cleared so the next
 * hit can trigger again.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using UnityEngine;
using System.Linq;

namespace Match2.System.Generator
{
    public class GeneratorBubbleCollizionSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Triggered generator entities held back while a BigColorCompass power-up plays; Execute
        /// fills it and OnPowerUpActive drains it.
        /// </summary>
        private readonly List<GameEntity> _pausedList = new List<GameEntity>();


        /// <summary>
        /// Groups are fetched once in the constructor; Entitas groups stay current as entities
        /// change, so later reads see the live board.
        /// </summary>
        private IGroup<GameEntity> _bubbleGroup;

        private IGroup<GameEntity> _elementTypeGroup;

        private IGroup<GameEntity> _itemPositionGroup;

        private IGroup<GameEntity> _itemLocalPositionGroup;

        private IGroup<GameEntity> _powerUps;


        public GeneratorBubbleCollizionSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _bubbleGroup = contexts.game.GetGroup(GameMatcher.Bubble);
            _elementTypeGroup = contexts.game.GetGroup(GameMatcher.ElementType);
            _itemPositionGroup = contexts.game.GetGroup(GameMatcher.ItemPosition);
            _itemLocalPositionGroup = contexts.game.GetGroup(GameMatcher.ItemLocalPosition);
            _powerUps = contexts.game.GetGroup(GameMatcher.PowerUp);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            // Only live GeneratorBubble entities that still carry CollisionAnimation pass, since a
            // collected entity may have lost the component or been destroyed since it was
            // collected.
            return entity.hasElementType && entity.elementType.Value == ElementTypes.GeneratorBubble &&
                   !entity.isDestroy && entity.hasCollisionAnimation;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // Every GeneratorBubble on the board is gathered, not just the triggered ones, so the
            // reset below re-arms or disables all generators together.
            var groupEntity = _elementTypeGroup.GetEntities(ListPool<GameEntity>.Pop());
            var targetEntities = ListPool<GameEntity>.Pop();

            foreach (var item in groupEntity)
                if (item.elementType.Value == ElementTypes.GeneratorBubble)
                    targetEntities.Add(item);

            // Generation stops when the round is finishing, the bubble goal is already met, or
            // enough bubbles exist to meet it; each generator then loses its CollisionAnimation
            // and stops being interactive.
            if (_services.Match2Finalization.Finish || IsBubbleGoalComplete ||
                IsBubbleCountEnoughForCompleteGoal)
            {
                foreach (var generator in targetEntities)
                {
                    if (generator.hasCollisionAnimation) generator.RemoveCollisionAnimation();
                    generator.isInteractive = false;
                }

                return;
            }

            var powerUpEntity = _powerUps.GetEntities(ListPool<GameEntity>.Pop());
            // Generation is deferred while a power-up plays and a power-up entity is animating the
            // BigColorCompass combination: the triggered entities are parked and the handler is
            // subscribed, so their bubbles appear only after that play ends.
            if (_services.GameBoardEvents.IsPlayPowerUp &&
                powerUpEntity.Any(x => x.hasPowerUpAnimation &&
                                       x.powerUpAnimation.Combination == Combination.BigColorCompass))
            {
                foreach (var newInteractive in entities)
                    _pausedList.Add(newInteractive);

                _services.GameBoardEvents.ON_ACTIVE_PLAY_POWER_UP += OnPowerUpActive;
            }
            else
            {
                GenerateBubbles(entities);
            }

            foreach (var generator in targetEntities)
            {
                if (generator.hasCollisionAnimation) generator.RemoveCollisionAnimation();
                // Generators stay interactive only while the bubble count is below the goal; with
                // a goal of 5 and 4 bubbles they stay on, and at 5 they turn off.
                generator.isInteractive = !IsBubbleCountEnoughForCompleteGoal;
            }

            ListPool<GameEntity>.Push(targetEntities);
            ListPool<GameEntity>.Push(powerUpEntity);
            ListPool<GameEntity>.Push(groupEntity);
        }

        private void GenerateBubbles(List<GameEntity> entities)
        {
            // The cap is re-read before each bubble, so one pass creates at most one bubble per
            // triggered entity and stops as soon as the count reaches the goal.
            foreach (var entity in entities)
                if (!IsBubbleCountEnoughForCompleteGoal)
                    GenerateBubble();
        }

        private void GenerateBubble()
        {
            var bubblePos = Vector2.zero;
            // When no free cell is found, nothing is created and no sound plays.
            if (GetAvailableBubblePos(ref bubblePos))
            {
                _services.ItemEntity.CreateBubble(bubblePos , Vector2.zero);
                _services.SoundService.Play(SoundName.BubbleCreate);
            }
        }

        private bool GetAvailableBubblePos(ref Vector2 bubblePos)
        {
            var bubbleEntities = ListPool<GameEntity>.Pop();
            var bubblePositions = ListPool<GameEntity>.Pop();
            var availablePosition = ListPool<Vector2>.Pop();
            var bubbleItemPositions = ListPool<GameEntity>.Pop();
            var bubbleItemLocalPositions = ListPool<GameEntity>.Pop();

            _bubbleGroup.GetEntities(bubbleEntities);
            _elementTypeGroup.GetEntities(bubblePositions);
            _itemPositionGroup.GetEntities(bubbleItemPositions);
            _itemLocalPositionGroup.GetEntities(bubbleItemLocalPositions);

            // First source of candidates: live, single-cell, unparented items whose type is not
            // one of the blocking or bubble-related types listed, at a position no bubble already
            // occupies.
            foreach (var itemPosition in bubblePositions)
                if (!itemPosition.isDestroy
                    && !itemPosition.isForceDestroy
                    && itemPosition.hasItemPosition
                    && !itemPosition.hasSize
                    && !itemPosition.hasParent
                    && itemPosition.elementType.Value != ElementTypes.Cage
                    && itemPosition.elementType.Value != ElementTypes.Clay
                    && itemPosition.elementType.Value != ElementTypes.ClayEmpty
                    && itemPosition.elementType.Value != ElementTypes.ClayAim
                    && itemPosition.elementType.Value != ElementTypes.Generator
                    && itemPosition.elementType.Value != ElementTypes.GeneratorBubble
                    && itemPosition.elementType.Value != ElementTypes.Bubble
                    && bubbleEntities.FirstOrDefault(x => x.bubble.position == (Vector2)itemPosition.itemPosition.Value) == null)
                    availablePosition.Add((Vector2)itemPosition.itemPosition.Value);

            // Second source: empty cells from the EmptyCell service. The Contains check keeps a
            // cell that is both an item and empty from being listed twice, which would double its
            // chance of being picked.
            var positions = ListPool<Vector2>.Pop();
            _services.EmptyCell.GetEmptyPositions(ref positions);
            foreach (var emptyPos in positions)
                if (!availablePosition.Contains(emptyPos) &&
                    bubbleEntities.FirstOrDefault(x => x.bubble.position == emptyPos) == null)
                    availablePosition.Add(emptyPos);

            var total = availablePosition.Count;
            if (total > 0)
                bubblePos = availablePosition[Random.Range(0, total)];

            ListPool<GameEntity>.Push(bubbleEntities);
            ListPool<GameEntity>.Push(bubblePositions);
            ListPool<Vector2>.Push(availablePosition);
            ListPool<GameEntity>.Push(bubbleItemPositions);
            ListPool<GameEntity>.Push(bubbleItemLocalPositions);
            ListPool<Vector2>.Push(positions);

            return total > 0;
        }

        /// <summary>
        /// True when the level has a Bubble goal entry whose remaining CountGoal is zero or below.
        /// </summary>
        private bool IsBubbleGoalComplete
        {
            get
            {
                var goal = _services.LevelController.LevelGoal;
                foreach (var itemInfo in goal)
                    if (itemInfo.Type == ElementTypes.Bubble)
                        if (itemInfo.CountGoal <= 0)
                            return true;
                return false;
            }
        }

        /// <summary>
        /// Remaining count of the first Bubble goal entry, or -1 when the level has none.
        /// </summary>
        private int GetBubbleGoalCount
        {
            get
            {
                var goal = _services.LevelController.LevelGoal;
                foreach (var itemInfo in goal)
                    if (itemInfo.Type == ElementTypes.Bubble)
                        return itemInfo.CountGoal;
                return -1;
            }
        }

        /// <summary>
        /// With no Bubble goal, the -1 makes this true for any bubble count, so generators on such
        /// a level never spawn and are made non-interactive.
        /// </summary>
        private bool IsBubbleCountEnoughForCompleteGoal => _bubbleGroup.count >= GetBubbleGoalCount;

        private void OnPowerUpActive(bool value)
        {
            // Only the event with false releases the parked entities; the handler then
            // unsubscribes itself.
            if (!value)
            {
                GenerateBubbles(_pausedList);
                _pausedList.Clear();
                _services.GameBoardEvents.ON_ACTIVE_PLAY_POWER_UP -= OnPowerUpActive;
            }
        }
        
    }
}
