/*
 * Runs colour detonators that open walls: each matched cube counts down the lowest-index active
 * detonator of its colour, and a detonator at its last cube is destroyed together with every wall
 * sharing its index. Destruction is a scheduled coroutine that locks touch, plays the detonator
 * animation, spawns the elements stored under the detonator and its walls, returns the entities to
 * the pool and then rebuilds the teleport service for the changed board. A detonator finishing
 * during a power-up or while items move waits for the board to settle through OnGameBoardChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using Entitas;

using Match2.Data;
using Match2.Tasks;
using Match2.Views;

using UnityEngine;
using UnityEngine.UI;

namespace Match2.Services {
    public class WallService : BaseService {
        /// <summary>
        /// Detonators grouped by colour; an entry stays listed after being marked inactive until
        /// its destruction is scheduled.
        /// </summary>
        private readonly Dictionary<ElementColors, List<GameEntity>> _detonators = new Dictionary<ElementColors, List<GameEntity>>();
        private readonly Dictionary<GameEntity, bool> _activeDetonators = new Dictionary<GameEntity, bool>();
        /// <summary>
        /// Extra elements to spawn when a detonator is destroyed, keyed by board cell; a second
        /// child at the same cell makes Add throw.
        /// </summary>
        private readonly Dictionary<Vector2, Element> _detonatorChilds = new Dictionary<Vector2, Element>();
        private IGroup<GameEntity> _wallGroup;

        public WallService() { }

        protected override void Initialize() {
            base.Initialize();
            _detonators.Clear();
            _detonatorChilds.Clear();
            _wallGroup = _contexts.game.GetGroup(GameMatcher.Wall);
            // Pre-creates 20 wall-destroy particles so DestroyWalls can pop them.
            _services.ParticleViews.Pool.Create(TypeParticle.WallDestroy, 20);
        }

        public void AddDetonatorChild(Element element, int x, int y) {
            Vector2 pos = new Vector2(x, y);
            _detonatorChilds.Add(pos, element);
        }

        public void AddDetonator(GameEntity detonator) {
            if (!_detonators.ContainsKey(detonator.detonator.Color)) {
                _detonators.Add(detonator.detonator.Color, new List<GameEntity>(){detonator});
            } else {
                _detonators[detonator.detonator.Color].Add(detonator);
            }
            // Adding the same detonator twice throws here.
            _activeDetonators.Add(detonator, true);
        }

        public void MatchCubes(List<GameEntity> entities) {
            foreach (var entity in entities) {
                MatchCube(entity);
            }
        }

        public void MatchCube(GameEntity cube) {
            // Once finalization has finished, cubes no longer count toward detonators.
            if (_services.Match2Finalization.Finish) {
                return;
            }
            GameEntity curDet = GetTargetDetonator(cube.color.Value);
            if (curDet != null) {
                var detonatorView = _services.ItemViews.Pool.Get(curDet) as DetonatorView;
                // A counter of 3 drops to 2 and shows 2; at 1 the detonator is marked inactive
                // instead, so later cubes of this colour go to the next active one.
                if (curDet.detonator.RemainingCubes > 1) {
                    curDet.ReplaceDetonator(curDet.detonator.Index, curDet.detonator.Color, curDet.detonator.RemainingCubes - 1);
                    detonatorView.SetMatchCounterValue(curDet.detonator.RemainingCubes.ToString());
                    detonatorView.Animation = "Collect";
                } else if (IsDetonatorActive(curDet)) {
                    detonatorView.SetMatchCounterValue(0.ToString());
                    _activeDetonators[curDet] = false;
                    // Destruction during a power-up or item movement is deferred; the inactive
                    // flag keeps the detonator out of GetTargetDetonator meanwhile.
                    if (!_services.GameBoardEvents.IsPlayPowerUp && !_services.GameBoardEvents.IsMovingItems) {
                        _detonators[curDet.detonator.Color].Remove(curDet);
                        _services.Task.TaskScheduler.Execute(DestroyDetonator(curDet), TaskThreadExecute.Main);
                    } else {
                        _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP += OnGameBoardChange;
                        _services.GameBoardEvents.ON_STOP_FIELD += OnGameBoardChange;
                    }
                }
            }
        }
        private void OnGameBoardChange() {
            // Finished detonators are collected into a pooled list and removed from the colour
            // lists after the loops, because removing inside foreach would invalidate the
            // enumerator.
            if (!_services.GameBoardEvents.IsPlayPowerUp && !_services.GameBoardEvents.IsMovingItems) {
                List<GameEntity> tmpList = ListPool<GameEntity>.Pop();
                foreach (var details in _detonators.Values) {
                    foreach (var detail in details) {
                        if (!IsDetonatorActive(detail)) {
                            _services.GameBoard.LockTouch = true;
                            tmpList.Add(detail);
                            _services.Task.TaskScheduler.Execute(DestroyDetonator(detail), TaskThreadExecute.Main);
                        }
                    }
                }
                foreach (var destroy in tmpList) {
                    _detonators[destroy.detonator.Color].Remove(destroy);
                }
                ListPool<GameEntity>.Push(tmpList);
            }
        }

        /// <summary>
        /// Picks the smallest Index among active detonators of the colour: with indices 2
        /// (inactive), 3 and 5, it returns 3. With none active the search value stays int.MaxValue,
        /// so null comes back unless an index equals it.
        /// </summary>
        private GameEntity GetTargetDetonator(ElementColors color) {
            if (_detonators.ContainsKey(color)) {
                int requiredIndex = int.MaxValue;
                foreach (var item in _detonators[color]) {
                    if (requiredIndex > item.detonator.Index && IsDetonatorActive(item)) {
                        requiredIndex = item.detonator.Index;
                    }
                }
                return _detonators[color].FirstOrDefault(x => x.detonator.Index == requiredIndex);
            }
            return null;
        }

        private IEnumerator DestroyDetonator(GameEntity detonator) {
            // Touch stays locked from here until no pending inactive detonator is left in the
            // lists.
            _services.GameBoard.LockTouch = true;
            int targetIndex = detonator.detonator.Index;
            Vector2Int position = detonator.itemPosition.Value;
            var detonatorView = _services.ItemViews.Pool.Get(detonator);
            detonatorView.Animation = "Activate";
            yield return new TaskWait(detonatorView.AnimationLength);
            // The detonator's own child element spawns at its cell, and a bubble child also spawns
            // the element it wraps.
            _services.ItemEntity.CreateElement(detonator.child.Value.ChildElement, position.x, position.y, new Vector2());
            if (detonator.child.Value.ChildElement.Type == ElementTypes.Bubble) {
                var bubbleChild = detonator.child.Value.ChildElement.ChildElement;
                if (bubbleChild != null && bubbleChild.Type != ElementTypes.None) {
                    _services.ItemEntity.CreateElement(bubbleChild, position.x, position.y, new Vector2());
                }
            }
            foreach (var item in _detonatorChilds) {
                // Stored children are linked by comparing their TeleportIndex with this
                // detonator's Index; on a match, the element nested under their child spawns at
                // the stored cell.
                if (item.Value.TeleportIndex == detonator.detonator.Index) {
                    if (item.Value.ChildElement.ChildElement.Type != ElementTypes.None) {
                        _services.ItemEntity.CreateElement(item.Value.ChildElement.ChildElement, (int)item.Key.x, (int)item.Key.y, new Vector2());
                        if (item.Value.ChildElement.ChildElement.Type == ElementTypes.Bubble) {
                            var bubbleChild = item.Value.ChildElement.ChildElement.ChildElement;
                            if (bubbleChild != null && bubbleChild.Type !=ElementTypes.None) {
                                _services.ItemEntity.CreateElement(bubbleChild, (int)item.Key.x, (int)item.Key.y, new Vector2());
                            }
                        }
                    }
                }
            }
            // Child entities and the detonator are stripped and their cells marked empty before
            // walls with the same index are destroyed.
            detonator.childs.Childs.ForEach(x => { x.RemoveAllComponents(); });
            detonator.childs.Childs.ForEach(x => { x.ReplaceGameBoardElement(TypeCell.empty); });
            detonator.RemoveAllComponents();
            detonator.ReplaceGameBoardElement(TypeCell.empty);
            _services.ItemEntity.PushEntity(detonator, ElementTypes.Detonator.ToString().ToLower());
            DestroyWalls(targetIndex);

            // An inactive detonator still listed is awaiting destruction, so touch stays locked
            // for it; the one handled here is removed from its list by the code that schedules it.
            bool hasUncompleteDetonators = false;

            foreach (var details in _detonators.Values) {
                foreach (var detail in details) {
                    if (!IsDetonatorActive(detail)) {
                        hasUncompleteDetonators = true;
                    }
                }
            }
            if (!hasUncompleteDetonators) {
                _services.GameBoard.LockTouch = false;
            }
            // Removed walls and detonators leave empty cells, so teleport lookups are rebuilt;
            // Dispose first drops the old tick handlers so they are not attached twice.
            _services.TeleportService.Dispose();
            _services.TeleportService.InitSettingsTeleports();
        }

        private void DestroyWalls(int targetIndex) {
            var entities = ListPool<GameEntity>.Pop();
            var tmp = ListPool<GameEntity>.Pop();
            // Walls are collected by index first and destroyed in a second pass.
            _wallGroup.GetEntities(entities);
            foreach (var entity in entities) {
                if (entity.wall.Index == targetIndex) {
                    tmp.Add(entity);
                }
            }
            foreach (var wall in tmp) {
                // A wall with a position and a real child spawns that child in its place, plus the
                // element a bubble child wraps.
                if (wall.hasItemPosition && wall.child.Value != null && wall.child.Value.Type != ElementTypes.None) {
                    Vector2Int pos = wall.itemPosition.Value;
                    _services.ItemEntity.CreateElement(wall.child.Value, pos.x, pos.y, new Vector2());
                    if (wall.child.Value.Type == ElementTypes.Bubble) {
                        var bubbleChild = wall.child.Value.ChildElement;
                        if (bubbleChild != null && bubbleChild.Type != ElementTypes.None) {
                            _services.ItemEntity.CreateElement(bubbleChild, pos.x, pos.y, new Vector2());
                        }
                    }
                }
                var wallView = _services.ItemViews.Pool.Get(wall);
                // The particle is placed at the wall's view and returned to its pool by
                // PushParticle after its main duration.
                var particle = _services.ParticleViews.Pool.Pop(TypeParticle.WallDestroy);
                particle.transform.position = wallView.transform.position;
                particle.Play();
                _services.Task.TaskScheduler.Execute(PushParticle(particle), TaskThreadExecute.Main);
                wall.RemoveAllComponents();
                wall.ReplaceGameBoardElement(TypeCell.empty);
                _services.ItemEntity.PushEntity(wall, ElementTypes.Wall.ToString().ToLower());
            }
            ListPool<GameEntity>.Push(entities);
            ListPool<GameEntity>.Push(tmp);
        }

        private IEnumerator PushParticle(ParticleItemView particle) {
            yield return new TaskWait(particle.HeadParticleSystem.main.duration);
            _services.ParticleViews.Pool.Push(particle);
        }

        private bool IsDetonatorActive(GameEntity detonator) {
            // Throws KeyNotFoundException for a detonator never passed to AddDetonator.
            return _activeDetonators[detonator];
        }

        public override void Dispose() { }
    }
}
