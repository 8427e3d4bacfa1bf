/*
 * Watches the board for a group of same-coloured cubes that can be played, and after a delay
 * highlights the largest such group as a move tip; when no group exists it rearranges the cubes
 * instead. Check is the entry point. It schedules StartCheck, which waits MOVE_TIP_DELAY seconds
 * and then calls Check again if the level is still running and Match2Events.IsRehafl holds, so the
 * check repeats in a loop. FindMergeCombnation returns -1 when the board can't be judged, 1 when a
 * tip is shown and 0 when there is no group. Only 0 leads to Reshafl, and not while finalization,
 * a power-up or an ability is active. Reshafl swaps cube positions in pairs, animates the views,
 * and calls Check again when the last move ends.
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
using ITask = Tasks.ITask;


namespace Match2.Services
{
    public class CubePossibleMatchesService : BaseService
    {
        /// <summary>
        /// Seconds that StartCheck waits before each re-check, so a tip appears only after this
        /// long without the timer being restarted.
        /// </summary>
        public const float MOVE_TIP_DELAY = 5f;

        /// <summary>
        /// The one pending delayed check. Check and StartCheckRehafl replace it, and Dispose,
        /// StopRehafl and a Check that finds no group abort it.
        /// </summary>
        private ITask _task;
        private IGroup<GameEntity> _groupColorEntities;
        /// <summary>
        /// Reused list that GetEntities refills on each use. Reshafl removes items from it, so its
        /// contents are only valid right after a refill.
        /// </summary>
        private List<GameEntity> _bufferColorEntities;
        /// <summary>
        /// Set at the start of Reshafl. It is cleared on the power-up early return and when the
        /// final move tween completes.
        /// </summary>
        private bool _active;

        public CubePossibleMatchesService()
        {
        }

        public override void Dispose()
        {
            // Relies on _task having been set by the Check call in Initialize.
            _task.Abort();
        }

        public bool Active
        {
            get { return _active; }
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The group is live, so each GetEntities call sees the current set of entities that
            // have Color.
            _groupColorEntities = _contexts.game.GetGroup(GameMatcher.Color);
            _bufferColorEntities = new List<GameEntity>();

            // Starts the delayed-check loop as soon as the service initializes.
            Check();
        }

        /// <summary>
        /// Aborting the previous task makes the tip timer count again from zero, for example after
        /// a player action.
        /// </summary>
        public void StartCheckRehafl()
        {
            if (_task != null)
            {
                _task.Abort();
            }

            _task = _services.Task.TaskScheduler.Execute(StartCheck(), TaskThreadExecute.Main);
        }

        public void StopRehafl()
        {
            if (_task != null)
            {
                _task.Abort();
            }
        }

        private IEnumerator StartCheck()
        {
            yield return new TaskWait(MOVE_TIP_DELAY);

            // Ends the loop without rescheduling. No further check runs until Check or
            // StartCheckRehafl is called again.
            if (_services.LevelController.IsFinishLevel || (!Match2Events.IsRehafl))
            {
                yield break;
            }

            Check();
        }


        /// <summary>
        /// Returns -1 if any coloured cube is non-interactive or there are 2 or fewer candidates, 1
        /// if a group of two or more neighbours was found and highlighted, and 0 otherwise. When
        /// enable is false a group can still be found, but 0 is returned. A supplied buffer skips
        /// the interactivity test.
        /// </summary>
        private int FindMergeCombnation(bool enable = true, List<GameEntity> buffer = null)
        {
            var entities = new List<GameEntity>();

            if (buffer == null)
            {
                _groupColorEntities.GetEntities(_bufferColorEntities);

                var entitiesDontInteract = _bufferColorEntities.FindAll(e => !e.isInteractive);

                if (entitiesDontInteract.Count != 0)
                {
                    // Because of this early return, Check neither highlights nor shuffles while
                    // any coloured cube is non-interactive.
                    return -1;
                }

                entities = _bufferColorEntities.FindAll(e => !e.isDestroy && e.isInteractive && e.hasColor && e.hasItemPosition);
            }
            else
            {
                entities = buffer;
            }

            if (entities.Count <= 2)
            {
                return -1;
            }

            GameEntity[] longestGroup = new GameEntity[0];

            // FindAllNeighbors splits each colour's cubes into groups. The strict comparison keeps
            // the first longest group on ties: with red groups of 3 and 2 and a blue group of 3,
            // the first group of 3 found is kept.
            foreach (Data.ElementColors color in global::System.Enum.GetValues(typeof(Data.ElementColors)))
            {
                List<GameEntity[]> entitiesGroup =
                    _services.Match.FindAllNeighbors(
                        entities.FindAll(x => x.color.Value == color)
                    );

                foreach (var entityGroup in entitiesGroup)
                {
                    if (entityGroup.Length > 1 && entityGroup.Length > longestGroup.Length)
                    {
                        longestGroup = entityGroup;
                    }
                }
            }

            if (longestGroup.Length != 0 && enable)
            {
                HighlightViews(longestGroup);
                return 1;
            }

            return 0;
        }

        private int Reshafl()
        {
            _active = true;
            _services.GameBoard.LockTouch = true;

            _groupColorEntities.GetEntities(_bufferColorEntities);

            int count = 0;
            var shuffledEntities = new List<GameEntity>();

            // Drops cubes flagged Destroy or ForceDestroy. The i-- re-checks the index that the
            // next element shifted into.
            for (int i = 0; i < _bufferColorEntities.Count; i++)
            {
                if (_bufferColorEntities[i].isDestroy || _bufferColorEntities[i].isForceDestroy)
                {
                    _bufferColorEntities.RemoveAt(i);
                    i--;
                }
            }

            bool hasEntitiesForRehafl = false;

            // The shuffle goes ahead only if some cube shares its colour with another cube and
            // passes IsHasNeighborsEntity.
            foreach (var ge in _bufferColorEntities)
            {
                var foundEntities = _bufferColorEntities.FindAll(x => x.color.Value == ge.color.Value);

                if (foundEntities.Count > 1 && _services.Match.IsHasNeighborsEntity(ge))
                {
                    hasEntitiesForRehafl = true;
                    break;
                }
            }

            // If a power-up is still on the board, the delayed check is rescheduled, touch is
            // unlocked and 1 is returned. Otherwise NoMoves is raised and 0 is returned, with
            // _active and LockTouch left as set above.
            if (!hasEntitiesForRehafl)
            {
                IGroup<GameEntity> gr = _contexts.game.GetGroup(GameMatcher.AnyOf(GameMatcher.PowerUp));

                if (gr.count > 0)
                {
                    _task = _services.Task.TaskScheduler.Execute(StartCheck(), TaskThreadExecute.Main);

                    _active = false;
                    _services.GameBoard.LockTouch = false;

                    return 1;
                }
                else
                {
                    Match2Events.NoMoves();
                }

                return 0;
            }

            // Each pass swaps the first remaining cube with a random one and takes two entries off
            // the buffer. With 5 cubes this gives 2 swaps, and the < 2 break leaves the fifth cube
            // where it is.
            while (_bufferColorEntities.Count > 0)
            {
                if (_bufferColorEntities.Count < 2)
                {
                    break;
                }

                int randomIndex = Random.Range(0, _bufferColorEntities.Count);

                Vector2 prevLocalPosition = new Vector2(
                    _bufferColorEntities[0].itemLocalPosition.Value.x,
                    _bufferColorEntities[0].itemLocalPosition.Value.y);

                Vector2Int prevPosition = new Vector2Int(
                    _bufferColorEntities[0].itemPosition.Value.x,
                    _bufferColorEntities[0].itemPosition.Value.y);

                Vector2Int position = new Vector2Int(
                    _bufferColorEntities[randomIndex].itemPosition.Value.x,
                    _bufferColorEntities[randomIndex].itemPosition.Value.y);

                // Removes ItemPosition from whichever entity is indexed at the target cell before
                // assigning that cell. This keeps the GetEntityWithItemPosition lookup to at most
                // one entity per position during the swap.
                GameEntity entity = _contexts.game.GetEntityWithItemPosition(_bufferColorEntities[randomIndex].itemPosition.Value);

                if (entity != null)
                {
                    entity.RemoveItemPosition();
                }

                _bufferColorEntities[0].ReplaceItemLocalPosition(_bufferColorEntities[randomIndex].itemLocalPosition.Value);
                _bufferColorEntities[0].ReplaceItemPosition(position);

                // The same clearing step for the cell the first cube has just left.
                entity = _contexts.game.GetEntityWithItemPosition(prevPosition);

                if (entity != null)
                {
                    entity.RemoveItemPosition();
                }

                _bufferColorEntities[randomIndex].ReplaceItemLocalPosition(prevLocalPosition);
                _bufferColorEntities[randomIndex].ReplaceItemPosition(prevPosition);

                shuffledEntities.Add(_bufferColorEntities[0]);
                shuffledEntities.Add(_bufferColorEntities[randomIndex]);

                _services.ItemViews.Pool.Get(_bufferColorEntities[0]).Order = -_bufferColorEntities[0].itemPosition.Value.y;
                _services.ItemViews.Pool.Get(_bufferColorEntities[0]).Order = -_bufferColorEntities[randomIndex].itemPosition.Value.y;
                
                _bufferColorEntities.Remove(_bufferColorEntities[randomIndex]);
                _bufferColorEntities.Remove(_bufferColorEntities[0]);

                count++;

                if (count > 100)
                {
                    Debug.LogError("breake");
                }
            }

            // Moves every swapped view to its new cell at x = col*WidthItem + LeftUpPosField.x and
            // y = -row*HeightItem + LeftUpPosField.y. With item size 1 and LeftUpPosField (-3,4),
            // cell (2,1) maps to (-1,3).
            for (int i = 0; i < shuffledEntities.Count; i++)
            {
                BaseItemView itemView = _services.ItemViews.Pool.Get(shuffledEntities[i]);

                Vector2Int pos = shuffledEntities[i].itemPosition.Value;

                Vector2 worldPos = new Vector2(
                        pos.x * _contexts.game.gameBoard.WidthItem + _contexts.game.gameBoard.LeftUpPosField.x,
                        -pos.y * _contexts.game.gameBoard.HeightItem + _contexts.game.gameBoard.LeftUpPosField.y);

                // Stops any running tween on the transform so the new move starts clean.
                itemView.gameObject.transform.DOKill();
                itemView.gameObject.transform.DOMove(worldPos, 0.5f);
                itemView.Order = -pos.y;

                // The last view gets a second 0.5 s tween with OnComplete. That callback unlocks
                // touch, clears _active and runs Check on the new layout.
                if (i == shuffledEntities.Count - 1)
                {
                    itemView.gameObject.transform.DOMove(worldPos, 0.5f).OnComplete(() =>
                    {
                        _services.GameBoard.LockTouch = false;
                        _active = false;
                        Check();
                    });
                }
            }

            return 1;
        }

        /// <summary>
        /// Schedules the next delayed check before evaluating the board, so early returns keep the
        /// loop alive. On a result of 0 it aborts that timer and shuffles instead.
        /// </summary>
        public void Check()
        {
            _task = _services.Task.TaskScheduler.Execute(StartCheck(), TaskThreadExecute.Main);

            int val = FindMergeCombnation(buffer: null);
            if (val == -1 || val == 1)
            {
                return;
            }

            if (_services.Match2Finalization.Finish)
            {
                return;
            }

            if ((_services.GameBoardEvents.IsPlayPowerUp || _services.AbilityService.IsActive))
            {
                return;
            }

            if (val == 0)
            {
                _task.Abort();
            }

            Reshafl();
        }

        /// <summary>
        /// Plays ParticleMoveTip on each view after casting it to ItemView. Nothing plays while a
        /// power-up is running.
        /// </summary>
        private void HighlightViews(GameEntity[] entitiesToHighlight)
        {
            if (!_services.GameBoardEvents.IsPlayPowerUp)
            {
                for (int i = 0; i < entitiesToHighlight.Length; i++)
                {
                    GameEntity entity = entitiesToHighlight[i];
                    var view = (ItemView)_services.ItemViews.Pool.Get(entity);

                    view.ParticleMoveTip.Play();
                }
            }
        }
    }
}
