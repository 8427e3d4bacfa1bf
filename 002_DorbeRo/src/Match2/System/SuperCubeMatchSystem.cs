/*
 * Handles a tap on an interactive super cell. It finds the cell's matching neighbours among all
 * super cells. With no match, it plays a wrong-tap animation and clears the click. With a match,
 * it spends a move, records the match on the board entity, rotates the rocket, and then acts by
 * match size. Matches of five or more tween every other cube into the tapped one; each tween's
 * completion calls CreatePowerUp, which builds the power-up after the last tween. Smaller matches
 * get a collision animation instead. The fields _touchEntity, _matchEntities and
 * _indexCompleteMoveAnim carry state from Execute into those later callbacks. Touch stays locked
 * from the start of the merge until the power-up exists.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;
using UnityEngine.Serialization;
using Combination = Match2.Services.Combination;

namespace Match2.System
{
    public class SuperCubeMatchSystem : BaseReactiveSystem
    {
        private const string Matching = "Matching";
        
        /// <summary>
        /// Kept as a field because the tween callbacks in CreatePowerUp read it after Execute has
        /// returned.
        /// </summary>
        private GameEntity _touchEntity;
        /// <summary>
        /// Counts finished merge tweens. It is reset to zero each time a merge starts.
        /// </summary>
        private int _indexCompleteMoveAnim;
        
        private List<GameEntity> _matchEntities;
        private IGroup<GameEntity> _group;
        private List<GameEntity> _bufferEntities;

        public SuperCubeMatchSystem(
            Contexts contexts, 
            ServicesContext services)
            : base(contexts.game, services)
        {
            _group = _gameContext.GetGroup(GameMatcher.SuperCell);
            _bufferEntities = new List<GameEntity>();
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) =>
            context.CreateCollector(GameMatcher.TouchItem);

        protected override bool Filter(GameEntity entity) =>
            entity.hasTouchItem && entity.touchItem.IsClicked && entity.hasSuperCell && entity.isInteractive;

        protected override void Execute(List<GameEntity> entities)
        {
            // Handles one tapped entity per batch.
            _touchEntity = entities.SingleEntity();

            // The reused buffer is refilled with every current super cell, which serves as the
            // candidate set for the neighbour search.
            _group.GetEntities(_bufferEntities);
            
            // The tapped cube must be in the returned list: the merge loop skips it, and
            // CreatePowerUp waits for Count - 1 tween completions.
            var matchEntities = _services.Match.FindNeighbors(_touchEntity, _bufferEntities);

            //Notify NoMatch
            if (matchEntities.Count == 0)
            {
                var baseItemView = _services.ItemViews.Pool.Get(_touchEntity);
                // The wrong-tap animation only starts when no other animation is playing, so a
                // running animation is not cut short.
                if (!baseItemView.IsAnimationPlay)
                    baseItemView.Animation = "WrongTap";

                // Clearing IsClicked stops the same tap from being handled again.
                _touchEntity.touchItem.IsClicked = false;
                return;
            }

            // A move is spent only when the tap produced a match.
            _services.LevelController.MinusMove();

            _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.Regular, NameMatch.Cube, _touchEntity.itemPosition.Value);

            _services.RoteteRocket.Rotate();

            // For example, a match of 4 cubes gets the collision animation below, while a match of
            // 5 starts the merge.
            if (matchEntities.Count >= 5)
            {
                AnimateMatchPowerUp(matchEntities);
            }
            else
            {
                foreach (var gameEntity in matchEntities)
                {
                    gameEntity.ReplaceCollisionAnimation(TypeCollision.none);
                    gameEntity.isInteractive = false;
                }
            }
        }
        
        private void AnimateMatchPowerUp(List<GameEntity> entities)
        {
            // LockTouch stays set until CreatePowerUp clears it once the last tween has finished.
            _services.GameBoard.LockTouch = true;
            var touchItemView = _services.ItemViews.Pool.Get(_touchEntity);
            _indexCompleteMoveAnim = 0;
            _matchEntities = entities;
            touchItemView.Animation = Matching;
            // Raises the tapped cube's order by 20. The other cubes then get that new order plus
            // 20, so they end up 40 above the tapped cube's old order and draw over it as they fly
            // in.
            touchItemView.Order = touchItemView.Order + 20;
            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i] != _touchEntity)
                {
                    var baseItemView = _services.ItemViews.Pool.Get(entities[i]);

                    // Stops any tween already running on the transform so it does not fight the
                    // 0.2 s move.
                    baseItemView.gameObject.transform.DOKill();
                    // The tweens target the tapped cube's view position. Each completion calls
                    // CreatePowerUp once.
                    baseItemView.GameObject.transform.DOMove(touchItemView.Position, 0.2f)
                        .SetEase(Ease.InBack).OnComplete(CreatePowerUp);

                    baseItemView.Animation = Matching;
                    baseItemView.Order = touchItemView.Order + 20;
                    // Clearing isMovable and isInteractive keeps the flying cubes from being moved
                    // or tapped again before they are destroyed.
                    entities[i].isMovable = false;
                    entities[i].isInteractive = false;
                }
            }
        }

        private void CreatePowerUp()
        {
            _indexCompleteMoveAnim++;

            // With 7 matches, 6 tweens run, so only the 6th completion builds the power-up;
            // earlier calls just increase the count.
            if (_indexCompleteMoveAnim == (_matchEntities.Count - 1))
            {
                BaseItemView baseItemView = null;
                // Tiers by match size: 5 or 6 cubes make a line power-up, 7 or 8 a radial bomb,
                // and 9 or more a blue color compass. This method only runs for matches of at
                // least 5, so one branch always assigns baseItemView.
                if (_matchEntities.Count == 5 || _matchEntities.Count == 6)
                {
                    var linePowerUp = _services.ItemEntity.CreateLinePowerUp(_touchEntity.itemPosition.Value);
                    baseItemView = _services.ItemViews.Pool.Get(linePowerUp);
                }

                if (_matchEntities.Count == 8 || _matchEntities.Count == 7)
                {
                    var radialBomb = _services.ItemEntity.CreateRadialBomb(_touchEntity.itemPosition.Value);
                    baseItemView = _services.ItemViews.Pool.Get(radialBomb);
                }

                if (_matchEntities.Count >= 9)
                {
                    var colorCompass =
                        _services.ItemEntity.CreateColorPowerUp(PowerUp.ColorCompass,
                            _touchEntity.itemPosition.Value, ElementColors.Blue);
                    baseItemView = _services.ItemViews.Pool.Get(colorCompass);
                    
                    colorCompass.ReplacePowerUpAnimation(Combination.BigColorCompass, true, false);
                }

                // The birth effect is placed at the new power-up's view, and PushParticle returns
                // it to the pool afterwards.
                var particle = _services.ParticleViews.Pool.Pop(TypeParticle.PowerUpBornEffect);
                particle.transform.position = baseItemView.transform.position;
                particle.PlayHead();

                foreach (var gameEntity in _matchEntities)
                {
                    if (gameEntity.hasItemPositionListener)
                    {
                        gameEntity.RemoveItemPositionListener();
                    }

                    // Keeps the last grid position in itemLocalPosition, because itemPosition is
                    // removed on the next line; the tapped cube's went to the new power-up.
                    if (gameEntity.hasItemPosition)
                    {
                        gameEntity.itemLocalPosition.Value = gameEntity.itemPosition.Value;
                        gameEntity.RemoveItemPosition();
                    }
                    // Each matched cube's board slot becomes empty before any of them is flagged
                    // for destruction.
                    gameEntity.ReplaceGameBoardElement(TypeCell.empty);
                }

                // Destruction is flagged in a second pass, after all matched entities have left
                // the board.
                foreach (var gameEntity in _matchEntities)
                {
                    gameEntity.isDestroy = true;
                }

                _services.GameBoard.LockTouch = false;
                // The coroutine runs through the task scheduler on the main thread.
                _services.Task.TaskScheduler.Execute(PushParticle(particle), TaskThreadExecute.Main);
            }
        }
        
        private IEnumerator PushParticle(ParticleItemView particle)
        {
            // Waits for the particle system's main duration, then pushes the particle back to its
            // pool.
            yield return new TaskWait(particle.HeadParticleSystem.main.duration);
            _services.ParticleViews.Pool.Push(particle);
        }
    }
}
