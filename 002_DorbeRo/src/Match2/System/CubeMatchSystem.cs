/*
 * Handles a tap on a colored cube. It gathers same-colored candidates, asks the match service for
 * the group around the tapped cube, and either shows a wrong-tap cue or spends a move. Small
 * groups get a match sound and a CollisionAnimation each, which CubeCollisionAnimationSystem then
 * destroys. Groups large enough for a power-up are tweened onto the tapped cube while touch is
 * locked. Each finished tween calls CreatePowerUp, which counts completions in shared fields and,
 * on the last one, spawns the power-up and flags the cubes for destruction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Utilities;
using Match2.Views;
using MVC;
using UnityEngine;

namespace Match2.System
{
    public class CubeMatchSystem : BaseReactiveSystem
    {
        private const string Matching = "Matching";

        /// <summary>
        /// Tapped cube of the current execution; CreatePowerUp reads its position and color after
        /// the tweens end.
        /// </summary>
        private GameEntity _touchEntity;
        /// <summary>
        /// Number of merge tweens finished so far; it is reset at the start of each merge.
        /// </summary>
        private int _indexCompleteMoveAnim;

        private List<GameEntity> _matchEntities;

        private IGroup<GameEntity> _group;
        private List<GameEntity> _bufferColorEntities;

        private readonly List<SoundName> _matchSounds = new List<SoundName>
        {
            SoundName.CubeMatch1,
            SoundName.CubeMatch2,
            SoundName.CubeMatch3
        };

        public CubeMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _group = _gameContext.GetGroup(GameMatcher.Color);
            _bufferColorEntities = new List<GameEntity>();
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasTouchItem && entity.touchItem.IsClicked
                                       && entity.hasColor && entity.isInteractive;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // No match is handled while a power-up is playing, and the tap is dropped without
            // clearing IsClicked.
            if (_services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            _touchEntity = entities.SingleEntity();

            _group.GetEntities(_bufferColorEntities);
            // Candidates exclude cubes already destroyed, animating, locked, bound for a goal or
            // without a board position. FindNeighbors picks the group for the tapped cube from
            // these.
            List<GameEntity> matchEntities = _bufferColorEntities.FindAll(e =>
                !e.isDestroy && !e.hasCollisionAnimation && e.isInteractive &&
                e.color.Value == _touchEntity.color.Value && !e.isGoal && e.hasItemPosition);

            List<GameEntity> neighbors =
                _services.Match.FindNeighbors(_touchEntity, matchEntities);


            // An empty result means the tap matched nothing. The wrong-tap animation and sound are
            // skipped while another animation plays, and IsClicked is reset so the same click is
            // not handled again.
            if (neighbors.Count == 0)
            {
                BaseItemView view = _services.ItemViews.Pool.Get(_touchEntity);
                if (!view.IsAnimationPlay)
                {
                    view.Animation = "WrongTap";
                    _services.SoundService.Play(SoundName.WrongMove);
                }

                _touchEntity.touchItem.IsClicked = false;

                return;
            }

            _services.LevelController.MinusMove();

            _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.Regular, NameMatch.Cube,
                _touchEntity.itemPosition.Value);


            // The group size alone decides whether any power-up can come from this match.
            if (_services.BoardConfig.CanCreateAnyPowerup(neighbors.Count))
            {
                _services.RoteteRocket.Rotate();

                AnimateMatchPowerUp(neighbors);
                foreach (GameEntity cubeColor in neighbors)
                {
                    cubeColor.ReplaceItemPreviousPosition(cubeColor.itemPosition.Value);
                    cubeColor.isInteractive = false;
                }
            }
            else
            {
                // Random.Range with int bounds excludes the upper one, so one of the three sounds
                // is picked.
                if (_matchSounds.Count > 0)
                {
                    _services.SoundService.Play(_matchSounds[Random.Range(0, _matchSounds.Count)]);
                }

                _services.RoteteRocket.Rotate();

                foreach (GameEntity colorCompassView in neighbors)
                {
                    // CollisionAnimation none is the trigger that CubeCollisionAnimationSystem
                    // collects to destroy these cubes.
                    colorCompassView.ReplaceCollisionAnimation(TypeCollision.none);
                    colorCompassView.isInteractive = false;
                    colorCompassView.ReplaceItemPreviousPosition(colorCompassView.itemPosition.Value);
                }
            }
        }

        /// <summary>
        /// Starts one 0.2 second InBack tween per matched cube other than the tapped one. Each
        /// tween moves the cube onto the tapped cube's view and calls CreatePowerUp when done. The
        /// tapped cube's sorting order rises by 200 and the movers sit 20 above it, with their
        /// extra sprites just below it. From order 10, the tapped cube gets 210, the movers 230 and
        /// their extra sprites 208.
        /// </summary>
        private void AnimateMatchPowerUp(List<GameEntity> entities)
        {
            _services.GameBoardEvents.OnMergeCubesForPowerUp(true);
            _services.GameBoard.LockTouch = true;
            ItemView view = _services.ItemViews.Pool.Get(_touchEntity) as ItemView;
            _indexCompleteMoveAnim = 0;
            _matchEntities = entities;
            int viewOrder = view.Order + 200;
            view.Animation = Matching;
            view.Order = viewOrder;
            for (var i = 0; i < entities.Count; i++)
            {
                if (entities[i] != _touchEntity)
                {
                    ItemView itemView = _services.ItemViews.Pool.Get(entities[i]) as ItemView;

                    // Any tween already running on this transform is killed so it cannot fight the
                    // merge move.
                    itemView.gameObject.transform.DOKill();
                    itemView.GameObject.transform.DOMove(view.Position, 0.2f).SetEase(Ease.InBack)
                        .OnComplete(CreatePowerUp);
                    itemView.Animation = Matching;
                    itemView.Order = viewOrder + 20;

                    foreach (SpriteRenderer sprite in itemView.AdditionalSprites)
                    {
                        sprite.sortingOrder = viewOrder - 2;
                    }

                    entities[i].isMovable = false;
                    entities[i].isInteractive = false;
                }
            }
        }

        private void CreatePowerUp()
        {
            _indexCompleteMoveAnim++;
            // The merge finishes when the completion count reaches the group size minus one, which
            // is the number of tweens when the tapped cube is in the group. With 5 cubes, that is
            // the 4th completion.
            if (_indexCompleteMoveAnim == _matchEntities.Count - 1)
            {
                BaseItemView view = null;
                // The power-up type comes from the group size, and the power-up is created at the
                // tapped cube's position; a color compass takes the tapped cube's color.
                switch (_services.BoardConfig.GetPowerup(_matchEntities.Count))
                {
                    case PowerUp.LinePowerUp:
                        view = _services.ItemViews.Pool.Get(
                            _services.ItemEntity.CrateLinePowerUpRandomDirection(_touchEntity.itemPosition.Value));
                        break;
                    case PowerUp.RadialBomb:
                        view = _services.ItemViews.Pool.Get(_services.ItemEntity.CreateRadialBomb(_touchEntity
                            .itemPosition.Value));
                        break;
                    case PowerUp.ColorCompass:
                        view = _services.ItemViews.Pool.Get(_services.ItemEntity.CreateColorPowerUp(PowerUp.ColorCompass,
                            _touchEntity.itemPosition.Value, _touchEntity.color.Value));
                        break;
                }

                Match2Events.GeneratedPowerUps++;
                _services.SoundService.Play(SoundName.PowerUpCreate);
                Match2AnalyticsEvents.OnPowerUpCreate();

                ParticleItemView particle = _services.ParticleViews.Pool.Pop(TypeParticle.PowerUpBornEffect);
                particle.transform.SetParent(view.transform, false);
                particle.transform.position = view.transform.position;
                particle.PlayHead();

                foreach (GameEntity cubeColor in _matchEntities)
                {
                    if (cubeColor.hasItemPositionListener)
                    {
                        cubeColor.RemoveItemPositionListener();
                    }

                    // Each cube gets CollisionAnimation none and an empty board element, and only
                    // then are all of them flagged Destroy in a second pass.
                    cubeColor.ReplaceCollisionAnimation(TypeCollision.none);
                    cubeColor.ReplaceGameBoardElement(TypeCell.empty);
                }

                foreach (GameEntity matchEntity in _matchEntities)
                {
                    matchEntity.isDestroy = true;
                }

                // Touch is unlocked and the merge event cleared only after the power-up exists.
                // The birth particle is pooled again after one play.
                _services.GameBoard.LockTouch = false;
                _services.GameBoardEvents.OnMergeCubesForPowerUp(false);
                _services.Task.TaskScheduler.Execute(PushParticle(particle));
            }
        }

        private IEnumerator PushParticle(ParticleItemView particle)
        {
            yield return new TaskWait(particle.HeadParticleSystem.main.duration);
            _services.ParticleViews.Pool.Push(particle);
        }
    }
}
