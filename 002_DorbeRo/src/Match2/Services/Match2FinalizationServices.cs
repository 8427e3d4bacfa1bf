/*
 * Ends a Match2 level by one of two paths. When every goal is done, FinishLevel locks touch and,
 * with auto finalization on, raises Match2Events.FinishedMoveField once teleports and board motion
 * settle. When moves reach zero first, a chain of waits ends in EndedMoves. ManualFinalization
 * turns each leftover move into a flying effect that replaces a random movable colored item with a
 * line power-up or radial bomb, spends the move and adds a star. DestroyPowerUp then sets the
 * power-ups off one by one, and OpenWindowFinishLevel closes the level on the next field stop.
 * ForceDestroy sets them all off at once instead.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Match2.Tasks;
using Match2.Utilities;
using System.Linq;
using Match2.Views;
using DG.Tweening;
using MVC;
using ITask = Tasks.ITask;

namespace Match2.Services
{
    using Data;
    public class Match2FinalizationServices : BaseService
    {
        private ViewHud _viewHud;
        /// <summary>
        /// Set once by ForceDestroy. It stops the finalization coroutine, blocks a second
        /// ForceDestroy and turns a later ManualFinalization into a skip report.
        /// </summary>
        private bool _finishFinalization = false;
        /// <summary>
        /// Task handles kept so that ForceDestroy can abort them.
        /// </summary>
        private ITask _iDestroy = null;
        private ITask _startFinalizationSystem = null;
        /// <summary>
        /// Wait passed to TaskWait after the move count hits zero and systems have updated, before
        /// the board is checked.
        /// </summary>
        private float DelayBeforeCheckField = 0.7f;

        public ViewHud ViewHud => _viewHud;

        /// <summary>
        /// Finish turns true when all goals are done and stops the no-moves path.
        /// IsActiveFinalization stays true from ManualFinalization until DestroyPowerUp finishes or
        /// ForceDestroy runs.
        /// </summary>
        public bool Finish { get; private set; }
        public bool IsActiveFinalization { get; private set; }

        /// <summary>
        /// Subscribes to goal completion and move-count changes; Dispose removes these and the
        /// other handlers this service may add.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            IsActiveFinalization = false;

            _services.LevelController.OnCompleteGoal += FinishLevel;
            _services.LevelController.OnEditCountMoves += OnEditCountMoves;
            Finish = false;
            _finishFinalization = false;
        }

        public override void Dispose()
        {
            _services.LevelController.OnEditCountMoves -= OnEditCountMoves;
            _services.GameBoardEvents.ON_STOP_FIELD -= _services.LevelController.FinishLevel;
            _services.GameBoardEvents.ON_STOP_FIELD -= OnStopField;
            _services.LevelController.OnCompleteGoal -= FinishLevel;
            _services.GoalService.OnFinishMovingGoals -= TryOpenNoMoves;
        }

        public void SetView(ViewHud viewHud)
        {
            _viewHud = viewHud;
        }        

        /// <summary>
        /// Unsubscribes itself from OnCompleteGoal, so it runs once per subscription. With
        /// teleports active it waits for ON_STOP_FIELD and runs again. Otherwise, with auto
        /// finalization on, it raises FinishedMoveField once power-ups and moving items stop,
        /// either by polling in a coroutine or on the next field stop.
        /// </summary>
        private void FinishLevel()
        {
            Finish = true;
            _services.GameBoard.LockTouch = true;
            _services.LevelController.OnCompleteGoal -= FinishLevel;
            if (_services.TeleportService.IsActiveTelepotrs)
            {
                _services.GameBoardEvents.ON_STOP_FIELD += OnStopField;
            }
            else if (Config.IsAvtoFinalization)            
            {
                if (!_services.GameBoardEvents.IsPlayPowerUp && !_services.GameBoardEvents.IsMovingItems)
                {
                    _services.Task.TaskScheduler.Execute(ManualDelayStartFinalizationSystem());
                }
                else
                {
                    _services.GameBoardEvents.ON_STOP_FIELD += ManualStartFinalizationSystem;
                }
            }
            else
            {
                Log.Info(Channel.Match2Services,"Match2Finalization -> FinishLevel");
            }
        }

        /// <summary>
        /// Keeps waiting through field stops while teleports remain active, then detaches and
        /// retries FinishLevel.
        /// </summary>
        private void OnStopField()
        {
            if (_services.TeleportService.IsActiveTelepotrs == false)
            {
                _services.GameBoardEvents.ON_STOP_FIELD -= OnStopField;
                FinishLevel();
            }
        }

        /// <summary>
        /// Detaches StartFinalizationSystem from field-stop events, then calls it after a TaskWait
        /// of 1.
        /// </summary>
        private IEnumerator DelayStartFinalizationSystem()
        {
            _services.GameBoardEvents.ON_STOP_FIELD -= StartFinalizationSystem;
            yield return new TaskWait(1f);
            StartFinalizationSystem();
        }

        /// <summary>
        /// Spends leftover moves through the finalization coroutine, or finishes the level at once
        /// when none remain.
        /// </summary>
        private void StartFinalizationSystem()
        {
            _services.GameBoardEvents.ON_STOP_FIELD -= StartFinalizationSystem;

            if (_services.LevelController.CountMove > 0)
            {
                _services.Task.TaskScheduler.Execute(IStartFinalizationSystem());
            }
            else
            {
                _services.LevelController.FinishLevel();
            }
        }

        /// <summary>
        /// A count of zero or less defers the no-moves check to the next systems update.
        /// </summary>
        private void OnEditCountMoves(int count)
        {
            if (count <= 0)
            {
                _services.GameBoardEvents.ON_SYSTEMS_UPDATED += OnSystemsUpdated;
            }
        }

        /// <summary>
        /// Detaches itself, so one systems update starts one delayed check.
        /// </summary>
        private void OnSystemsUpdated()
        {
            _services.GameBoardEvents.ON_SYSTEMS_UPDATED -= OnSystemsUpdated;
            _services.Task.TaskScheduler.Execute(StartDelay());
        }

        /// <summary>
        /// After the delay, a finished level skips the check. If power-ups, moving items or cube
        /// merges are still running, the check waits for the next field stop.
        /// </summary>
        private IEnumerator StartDelay()
        {
            yield return new TaskWait(DelayBeforeCheckField);
            if (!Finish)
            {
                if (_services.GameBoardEvents.IsPlayPowerUp || _services.GameBoardEvents.IsMovingItems ||
                    _services.GameBoardEvents.IsMergeCubesForPowerUp)
                {
                    _services.GameBoardEvents.ON_STOP_FIELD += OpenWindowNoMoves;
                }
                else
                {
                    OpenWindowNoMoves();
                }
            }
        }

        /// <summary>
        /// Detaches itself, so it runs once per field-stop subscription, then schedules the delayed
        /// open.
        /// </summary>
        private void OpenWindowNoMoves()
        {
            _services.GameBoardEvents.ON_STOP_FIELD -= OpenWindowNoMoves;
            _services.Task.TaskScheduler.Execute(DelayedOpenNoMoves());
        }

        /// <summary>
        /// After a short wait, it opens at once unless goal objects are still flying; in that case
        /// it waits for OnFinishMovingGoals.
        /// </summary>
        private IEnumerator DelayedOpenNoMoves()
        {
            yield return new TaskWait(.5f);
            if (!_services.GoalService.HasFlyingObjects)
            {
                TryOpenNoMoves();
            }
            else
            {
                _services.GoalService.OnFinishMovingGoals += TryOpenNoMoves;
            }
        }

        /// <summary>
        /// Rechecks Finish because goals can complete during the waits, and only then does
        /// EndedMoves fire OnEndedMoves. It also drops any pending field-stop subscription.
        /// </summary>
        private void TryOpenNoMoves()
        {
            _services.GoalService.OnFinishMovingGoals -= TryOpenNoMoves;
            if (!Finish)
            {
                Log.Info(Channel.Match2Services, "Match2Finalization > OnEditCountMoves");
                _services.GameBoardEvents.ON_STOP_FIELD -= OpenWindowNoMoves;
                _services.LevelController.EndedMoves();
            }
        }

        /// <summary>
        /// Once ForceDestroy has run, a call only reports an animation skip. With moves left it
        /// schedules the finalization coroutine with a delay of 1 and keeps the task so
        /// ForceDestroy can abort it. With no moves left it finishes the level directly.
        /// </summary>
        public void ManualFinalization()
        {
            if (_finishFinalization)
            {
                Match2AnalyticsEvents.OnAnimationSkip();
                return;
            }
            Log.Info(Channel.Match2Services,"ManualFinalization ");

            IsActiveFinalization = true;
            if (_services.LevelController.CountMove > 0)
            {
                _startFinalizationSystem = _services.Task.TaskScheduler.Execute(IStartFinalizationSystem(1));
            }
            else
            {
                _services.LevelController.FinishLevel();
            }
        }

        /// <summary>
        /// One-shot field-stop handler that signals FinishedMoveField.
        /// </summary>
        private void ManualStartFinalizationSystem()
        {
            _services.GameBoardEvents.ON_STOP_FIELD -= ManualStartFinalizationSystem;
            Match2Events.FinishedMoveField();
        }

        /// <summary>
        /// Polls in steps of 0.1 until no power-up plays and no item moves, then signals
        /// FinishedMoveField.
        /// </summary>
        private IEnumerator ManualDelayStartFinalizationSystem()
        {
            _services.GameBoardEvents.ON_STOP_FIELD -= StartFinalizationSystem;
            while (_services.GameBoardEvents.IsPlayPowerUp || _services.GameBoardEvents.IsMovingItems)
            {
                yield return new TaskWait(.1f);
            }

            Match2Events.FinishedMoveField();
        }

        private IEnumerator IStartFinalizationSystem(float delay = 0)
        {
            if (_finishFinalization)
            {
                yield break;
            }
            else
            {
                if (delay > 0)
                {
                    yield return new TaskWait(delay);
                }               

                // Moves are checked again after the delay, since they may have reached zero in the
                // meantime.
                if (_services.LevelController.CountMove == 0)
                {
                    _services.LevelController.FinishLevel();
                    Log.Info(Channel.Match2Services, "Match2FinalizationServices CountMove == 0");                    
                    yield break;
                }
                
                Log.Info(Channel.Match2Services,"Match2FinalizationServices");

                List<GameEntity> colorEntities = new List<GameEntity>();
                List<GameEntity> buffer = new List<GameEntity>();
                IGroup<GameEntity> group = _contexts.game.GetGroup(GameMatcher.Color);
                group.GetEntities(buffer);
                // Only items that have a position, are not animating, are not marked for
                // destruction and are both interactive and movable can receive a power-up.
                foreach (var entity in buffer)
                {
                    if (entity.hasItemPosition && entity.hasCollisionAnimation == false && entity.isDestroy == false && entity.isForceDestroy == false &&
                        entity.isInteractive && entity.isMovable)
                    {
                        colorEntities.Add(entity);
                    }
                }

                // Draws distinct random indexes until there is one per leftover move or every
                // eligible item is taken. For example, 5 moves and 3 items give 3 indexes, and 0
                // items break out at once.
                var randomList = new List<int>();

                while (randomList.Count != _services.LevelController.CountMove)
                {
                    if (colorEntities.Count == randomList.Count)
                    {
                        break;
                    }

                    int rnd = UnityEngine.Random.Range(0, colorEntities.Count);

                    if (!randomList.Contains(rnd))
                    {
                        randomList.Add(rnd);
                    }
                }

                for (int i = 0; i < randomList.Count; i++)
                {
                    // Checked on each pass so that ForceDestroy halts further launches.
                    if (_finishFinalization)
                    {
                        yield break;
                    }

                    // Yields 0 or 1. It picks the side the path bends toward and, on landing, a
                    // vertical line power-up for 0 or a radial bomb for 1.
                    int rnd = UnityEngine.Random.Range(0, 2);

                    if (colorEntities[randomList[i]].hasItemPosition)
                    {
                        List<GameObject> temp = new List<GameObject>();
                        var bonusEffect = UnityEngine.Object.Instantiate(_viewHud.StepBonusEffect, _viewHud.transform.parent, false);
                        temp.Add(bonusEffect);

                        bonusEffect.transform.position = _viewHud.TransformTargetCreateEffect.transform.position;
                        Vector3 movepPos = CameraHelper.ConvertLocationObjectPosition(colorEntities[randomList[i]].itemLocalPosition.Value);
                        // The bend point is this midpoint pushed against a perpendicular of the
                        // target direction, scaled by a random 1 to 4 on both axes. This gives a
                        // Catmull-Rom curve from the HUD spot through the bend point to the item.
                        Vector3 mediana =
                            (movepPos + bonusEffect.transform.position) / 2;

                        Vector3 norma = movepPos.normalized;

                        Vector3 perpendicular = new Vector3(norma.y, -(norma.x), 1);
                        Vector2 dist = Vector2.one;
                        int rnd_x = UnityEngine.Random.Range(1, 5);
                        dist = new Vector3(rnd_x, rnd_x, 10f);

                        if (rnd == 1)
                            perpendicular = new Vector3(-(norma.y), norma.x, 1);
                        else
                            perpendicular = new Vector3(norma.y, -(norma.x), 1);

                        // Position and index are copied now so the completion callback uses this
                        // iteration's values.
                        Vector2 pos = colorEntities[randomList[i]].itemPosition.Value;
                        int index = i;

                        Vector3[] path = new[]
                        {
                            bonusEffect.transform.position,
                            mediana  - new Vector3(dist.x * perpendicular.x, dist.y * perpendicular.y, 0),
                            movepPos,
                        };
                        _services.SoundService.Play(SoundName.PowerUpFlight);

                        // On landing, the item is force-destroyed and pushed back under the cell
                        // key, and a power-up is created at its old position. A star is added, a
                        // move is spent, and the particle is returned after its duration. The last
                        // landing schedules DestroyPowerUp, and after ForceDestroy each new
                        // power-up is set off at once.
                        bonusEffect.transform.DOPath(path, Config.BonusParticleFlyTime, PathType.CatmullRom, PathMode.Full3D)
                            .SetEase(Ease.Unset).OnComplete(() =>
                            {
                                _services.SoundService.Play(SoundName.PowerUpCreate);
                                colorEntities[randomList[index]].isForceDestroy = true;
                                _services.ItemEntity.PushEntity(colorEntities[randomList[index]], ElementTypes.Cell.ToString().ToLower());
                                BaseItemView itemView = null;
                                if (rnd == 0)
                                {
                                    itemView = _services.ItemViews.Pool.Get(_services.ItemEntity.CreateLinePowerUp(pos, Direction.Vertical));
                                }
                                else
                                {
                                    itemView = _services.ItemViews.Pool.Get(_services.ItemEntity.CreateRadialBomb(pos));
                                }

                                _services.LevelController.AddCountStars(TypeStar.DropElement, ElementTypes.None);

                                ParticleItemView particle =
                                    _services.ParticleViews.Pool.Pop(TypeParticle.PowerUpBornEffect);
                                particle.transform.position = itemView.transform.position;
                                particle.PlayHead();

                                _services.LevelController.MinusMove();
                                _services.Task.TaskScheduler.Execute(PushParticle(particle));
                                UnityEngine.Object.Destroy(bonusEffect);

                                if (index == randomList.Count - 1)
                                {
                                    temp.Clear();
                                    _iDestroy = _services.Task.TaskScheduler.Execute(DestroyPowerUp());
                                }

                                if (_finishFinalization)
                                {
                                    itemView.Entity.ReplaceCollisionAnimation(TypeCollision.none);
                                }
                            });

                        // Staggers launches so the effects leave the HUD one after another.
                        yield return new TaskWait(0.07f);
                    }
                    else
                    {
                        // An item that lost its position ends the launches and goes straight to
                        // DestroyPowerUp.
                        Log.Error($"colorEntities[v] {colorEntities[randomList[i]]}");
                        _iDestroy = _services.Task.TaskScheduler.Execute(DestroyPowerUp());
                        break;
                    }
                }

                yield break;
            }
        }

        /// <summary>
        /// Returns the particle to its pool once its head system's main duration has passed.
        /// </summary>
        private IEnumerator PushParticle(ParticleItemView particle)
        {
            yield return new TaskWait(particle.HeadParticleSystem.main.duration);
            _services.ParticleViews.Pool.Push(particle);
        }

        /// <summary>
        /// Sets off each eligible power-up and waits until its collision animation ends before the
        /// next. Afterwards the fall system is unlocked and a green cell with grid indexes -1,-1 is
        /// created and triggered. The finish window then waits for the next field stop.
        /// </summary>
        private IEnumerator DestroyPowerUp()
        {
            yield return new TaskWait(1f);

            List<GameEntity> entityBuffer = new List<GameEntity>();
            IGroup<GameEntity> entity = _contexts.game.GetGroup(GameMatcher.PowerUp);
            entity.GetEntities(entityBuffer);
            entityBuffer = entityBuffer.FindAll(x => x.hasItemPosition);
            // Sorting by x and then by y leaves the power-ups ordered by y with x breaking ties,
            // because OrderBy keeps equal keys in their earlier order.
            entityBuffer = entityBuffer.OrderBy(x => x.itemPosition.Value.x).ToList();
            entityBuffer = entityBuffer.OrderBy(x => x.itemPosition.Value.y).ToList();

            for (int i = 0; i < entityBuffer.Count; i++)
            {
                if (entityBuffer[i].hasCollisionAnimation)
                {
                    continue;
                }

                if (entityBuffer[i].isEnabled && entityBuffer[i].hasCollisionAnimation == false &&
                    entityBuffer[i].isDestroy == false && entityBuffer[i].hasGameBoardElement &&
                    entityBuffer[i].gameBoardElement.TypeCell != TypeCell.empty)
                {
                    entityBuffer[i].ReplaceCollisionAnimation(TypeCollision.none);
                }

                while (entityBuffer[i].hasCollisionAnimation)
                {
                    yield return null;
                }
            }

            _services.GameBoard.LockFallSystem = false;
            GameEntity endCountMovesEntity = _services.ItemEntity.CreateColorItem(-1, -1, new Element(ElementTypes.Cell, ElementColors.Green), false, new Vector2(-100f, -100f));
            endCountMovesEntity.ReplaceCollisionAnimation(TypeCollision.none);            
            IsActiveFinalization = false;
            yield return new WaitForEndOfFrame();
            _services.GameBoardEvents.ON_STOP_FIELD += OpenWindowFinishLevel;
        }

        /// <summary>
        /// Runs only once. It aborts both scheduled tasks, then sets off every eligible power-up
        /// without waiting between them. With no power-ups at all it finishes the level at once.
        /// Otherwise it creates the same -1,-1 green cell as DestroyPowerUp and waits for the next
        /// field stop.
        /// </summary>
        public void ForceDestroy()
        {
            if (_finishFinalization)
            {
                return;
            }

            _finishFinalization = true;

            if (_startFinalizationSystem != null)
            {
                _startFinalizationSystem.Abort();
            }

            IsActiveFinalization = false;

            if (_iDestroy != null)
            {
                _iDestroy.Abort();
            }

            List<GameEntity> entityBuffer = new List<GameEntity>();

            IGroup<GameEntity> entity = _contexts.game.GetGroup(GameMatcher.PowerUp);
            entity.GetEntities(entityBuffer);

            if (entityBuffer.Count == 0)
            {
                OpenWindowFinishLevel();
                _services.GameBoard.LockFallSystem = false;
                return;
            }

            for (int i = 0; i < entityBuffer.Count; i++)
            {
                if (entityBuffer[i].hasCollisionAnimation)
                {
                    continue;
                }

                if (entityBuffer[i].isEnabled && entityBuffer[i].hasCollisionAnimation == false &&
                    entityBuffer[i].isDestroy == false && entityBuffer[i].hasGameBoardElement &&
                    entityBuffer[i].gameBoardElement.TypeCell != TypeCell.empty)
                {
                    entityBuffer[i].ReplaceCollisionAnimation(TypeCollision.none);
                }
            }

            GameEntity endCountMovesEntity = _services.ItemEntity.CreateColorItem(-1, -1, new Element(ElementTypes.Cell, ElementColors.Green), false, new Vector2(-100f, -100f));
            endCountMovesEntity.ReplaceCollisionAnimation(TypeCollision.none);            
            _services.GameBoardEvents.ON_STOP_FIELD += OpenWindowFinishLevel;
        }

        /// <summary>
        /// Adds one star per move still left, so moves the animation did not spend still count; 2
        /// moves left add two TypeStar.DropElement awards. It then detaches itself and finishes the
        /// level.
        /// </summary>
        private void OpenWindowFinishLevel()
        {
            for (int i = 0; i < _services.LevelController.CountMove; i++)
            {
                _services.LevelController.AddCountStars(TypeStar.DropElement, ElementTypes.None); 
            }
            
            Log.Info(Channel.Match2Services,"OpenWindowFinishLevel");
            _services.GameBoard.LockFallSystem = false;
            _services.GameBoardEvents.ON_STOP_FIELD -= OpenWindowFinishLevel;
            _services.LevelController.FinishLevel();
            Match2AnalyticsEvents.OnLevelEnd(TypeFinishMatch2.Complete);
        }
    }
}
