/*
 * Activates bombs once they receive a collision animation. Each bomb that is not yet active is
 * scored, flagged as a power-up, made non-interactive, marked IsActive and handed to a coroutine.
 * A merge head gets the big 7x7 blast: it collects its targets, plays MergeDestroy, waits, and
 * then hits them. Any other bomb hits its 3x3 area at once. Both paths end by emptying the head
 * cell and flagging it isDestroy. Setting CollisionAnimation on a neighbouring bomb brings that
 * bomb back through this system's collector, which gives chain explosions.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using MVC;
using UnityEngine;
using ITask = Tasks.ITask;

namespace Match2.System
{
    public class RadialBombCollisionAnimationSystem : ReactiveSystem<GameEntity>
    {
        private readonly GameContext _gameContext;
        private readonly Services.ServicesContext _services;
        private IGroup<GameEntity> _bombs;
        /// <summary>
        /// Running tasks are kept here and removed by OnITaskComplete when they finish.
        /// </summary>
        private List<ITask> _tasks;

        /// <summary>
        /// The side length is halved with integer division before offsetting from the centre: 3/2 =
        /// 1 covers x-1 to x+1, and 7/2 = 3 covers x-3 to x+3.
        /// </summary>
        private readonly Vector2 _radiusLitleBomb = new Vector2(3, 3);
        private readonly Vector2 _radiusBigBomb = new Vector2(7, 7);

        private const float DELAY_TIME_FOR_DESTROY_L_BOMB = 0.3f;
        /// <summary>
        /// This delay is used for the wait between the big bomb's MergeDestroy animation and its
        /// hit.
        /// </summary>
        private const float DELAY_TIME_FOR_DESTROY_CUBE = 2.5f;
        private const float DELAY_TIME_FOR_DESTROY_BIG_BOMB = 0.1f;
        
        
        /// <summary>
        /// Only the name of this enum value is used, as an animation string.
        /// </summary>
        private enum BombAnimation
        {
            MergeDestroy
        }

        public RadialBombCollisionAnimationSystem(Contexts contexts, Services.ServicesContext services) : base(
            contexts.game)
        {
            _gameContext = contexts.game;
            _services = services;
            _tasks = new List<ITask>();
            _bombs = contexts.game.GetGroup(GameMatcher.Bomb);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasCollisionAnimation && entity.hasBomb;
        }


        private void OnITaskComplete(ITask task)
        {
            _tasks.Remove(task);
        }


        protected override void Execute(List<GameEntity> entities)
        {
            // Adds the full collected count, including bombs that the IsActive check below skips.
            _services.LevelContinuousActivatedPowerUpsService.PlusActivatedPowerUpCount(entities.Count);
            foreach (var entity in entities)
            {
                // IsActive makes activation happen only once per bomb, even if its collision
                // animation is replaced again.
                if (entity.hasCollisionAnimation && entity.bomb.IsActive == false)
                {
                    _services.ItemEntity.DailyTaskEvent(entity, entity.collisionAnimation.TypeCollision);
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Bomb);
                    entity.ReplacePowerUp(true);
                    entity.isInteractive = false;
                    entity.bomb.IsActive = true;
                    if (entity.hasPowerUpAnimation && entity.powerUpAnimation.IsHead)
                    {
                        var task = _services.Task.TaskScheduler.Execute(StartBigBombDestroy(entity), TaskThreadExecute.Main);
                        _tasks.Add(task);
                        task.Complete += OnITaskComplete;
                        Log.Info(Channel.PowerUpSystem,
                            "RadialBombCollisionAnimationSystem -> active big bomb - " + entity.itemPosition.Value);
                    }
                    else
                    {
                        _services.SoundService.Play(SoundName.RadialPUUse);
                        var task = _services.Task.TaskScheduler.Execute(StartDestroyLitleBomb(entity), TaskThreadExecute.Main);
                        _tasks.Add(task);
                        task.Complete += OnITaskComplete;
                    }
                }
            }
        }


        /// <summary>
        /// A BigGoal is always lowered by one and is not recorded. For other entities, if their own
        /// position or their parent's position is already recorded, nothing happens. Otherwise the
        /// parent's position is recorded when there is a parent, or the entity's own position when
        /// there is none, and then the count is lowered. For example, two cells of one parent
        /// inside a blast lower the parent only once. Callers pass only entities that have a
        /// gradation.
        /// </summary>
        private void ReplaceGradation(GameEntity e, DestroyHead bomb)
        {
            if (e.hasElementType && e.elementType.Value == ElementTypes.BigGoal)
            {
                if (e.hasParent)
                    e.parent.Value.ReplaceGradation(e.parent.Value.gradation.RemainingCount - 1);
                else
                    e.ReplaceGradation(e.gradation.RemainingCount - 1);
                return;
            }

            if (bomb.NotReplaceGradation.Contains(e.itemPosition.Value) == false)
            {
                if (e.hasParent && bomb.NotReplaceGradation.Contains(e.parent.Value.itemPosition.Value))
                {
                    return;
                }

                if (e.hasGradation && e.hasParent)
                {
                    bomb.NotReplaceGradation.Add(e.parent.Value.itemPosition.Value);
                }
                else if (e.hasGradation)
                {
                    bomb.NotReplaceGradation.Add(e.itemPosition.Value);
                }

                if (e.hasParent)
                    e.parent.Value.ReplaceGradation(e.parent.Value.gradation.RemainingCount - 1);
                else
                    e.ReplaceGradation(e.gradation.RemainingCount - 1);
            }
        }


        IEnumerator StartDestroyLitleBomb(GameEntity headEntity)
        {
            DestroyHead headDestroy = new DestroyHead();
            // For a bomb at (5,5), x and y start at 4 and the loops cover columns and rows 4 to 6.
            // Cells with no entity return null and are skipped.
            var x = headEntity.itemPosition.Value.x - ((int) _radiusLitleBomb.x / 2);
            var y = headEntity.itemPosition.Value.y - ((int) _radiusLitleBomb.y / 2);
            for (var i = y; i < y + _radiusLitleBomb.y; i++)
            {
                for (var j = x; j < x + _radiusLitleBomb.x; j++)
                {
                    var e = _gameContext.GetEntityWithItemPosition(new Vector2Int(j, i));
                    // The gradation is lowered even for entities that are already being destroyed.
                    if (e != null && e.hasGradation)
                    {
                        ReplaceGradation(e, headDestroy);
                    }

                    // The bomb itself already has a collision animation, so it is excluded here,
                    // as is anything already colliding.
                    if (e != null && e.isDestroy == false && e.hasCollisionAnimation == false)
                    {
                        e.isInteractive = false;
                        e.ReplaceCollisionAnimation(TypeCollision.RadialPowerUp);
                    }
                }
            }

            var view = _services.ItemViews.Pool.Get(headEntity);
            view.Animation = "Destroy";
            yield return new TaskWait(DELAY_TIME_FOR_DESTROY_L_BOMB);
            FinishLitleBombDestroy(headEntity);
        }


        /// <summary>
        /// Clears the power-up flag, empties the board cell and flags isDestroy, which leads
        /// RadialBombDestroySystem to pool the bomb.
        /// </summary>
        private void FinishLitleBombDestroy(GameEntity headEntity)
        {
            headEntity.ReplacePowerUp(false);
            headEntity.ReplaceGameBoardElement(TypeCell.empty);
            headEntity.isDestroy = true;
        }


        IEnumerator StartBigBombDestroy(GameEntity headEntity)
        {
            var x = headEntity.itemPosition.Value.x - ((int) _radiusBigBomb.x / 2);
            var y = headEntity.itemPosition.Value.y - ((int) _radiusBigBomb.y / 2);
            List<GameEntity> destroyEntity = new List<GameEntity>();
            for (var i = y; i < y + _radiusBigBomb.y; i++)
            {
                for (var j = x; j < x + _radiusBigBomb.x; j++)
                {
                    var entit = _gameContext.GetEntityWithItemPosition(new Vector2Int(j, i));
                    if (entit != null && entit.isDestroy == false)
                    {
                        // Entities with a powerUpAnimation, such as the merge head itself, are
                        // left out of the blast.
                        if (entit.hasPowerUpAnimation)
                            continue;
                        destroyEntity.Add(entit);
                        entit.isInteractive = false;
                    }
                }
            }

            var headView = _services.ItemViews.Pool.Get(headEntity);
            headView.Animation = BombAnimation.MergeDestroy.ToString();
            yield return new TaskWait(DELAY_TIME_FOR_DESTROY_CUBE);
            // The finishing coroutine runs as its own task and is not added to _tasks.
            _services.Task.TaskScheduler.Execute(FinishBigBombDestroy(headEntity, destroyEntity),
                TaskThreadExecute.Main);
        }


        /// <summary>
        /// Each entry is removed right after it is handled and i steps back, so the index stays at
        /// 0 and the list ends empty. Entities with a gradation only have it lowered; all others
        /// start a RadialPowerUp collision.
        /// </summary>
        IEnumerator FinishBigBombDestroy(GameEntity headEntity, List<GameEntity> destroyEntity)
        {
            DestroyHead headDestroy = new DestroyHead();
            for (var i = 0; i < destroyEntity.Count; i++)
            {
                var e = destroyEntity[i];
                if (e == null)
                {
                    destroyEntity.RemoveAt(i);
                    i--;
                    continue;
                }

                if (e != null && e.hasGradation)
                {
                    ReplaceGradation(e, headDestroy);
                    destroyEntity.RemoveAt(i);
                    i--;
                    continue;
                }

                e.ReplaceCollisionAnimation(TypeCollision.RadialPowerUp);

                destroyEntity.RemoveAt(i);
                i--;
            }

            yield return new TaskWait(DELAY_TIME_FOR_DESTROY_BIG_BOMB);
            DestroyHeadBigBomb(headEntity);
        }


        /// <summary>
        /// Does the same three steps as FinishLitleBombDestroy, with the board element emptied
        /// before the power-up flag is cleared.
        /// </summary>
        void DestroyHeadBigBomb(GameEntity headEntity)
        {
            headEntity.ReplaceGameBoardElement(TypeCell.empty);
            headEntity.ReplacePowerUp(false);
            headEntity.isDestroy = true;
        }
    }
}
