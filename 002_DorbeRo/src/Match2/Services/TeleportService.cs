/*
 * Moves items through paired teleports: an item on an enter cell shrinks, sinks out of view and
 * reappears above the exit with the same TeleportIndex, landing in the next empty cell of that
 * column. InitSettingsTeleports rebuilds all lookups from the Teleport entity group and hooks two
 * handlers to the timer tick. Both handlers first mark which exits have a free cell and then start
 * any enter whose item may go through. The per-index flags in _activeEnters and _activeExits block
 * a second transfer while one runs, and Dispose unhooks the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using Match2.Data;
using Match2.Tasks;
using Match2.Views;

using UnityEngine;

namespace Match2.Services {
    public class TeleportService : BaseService {
        /// <summary>
        /// Maps keyed by TeleportIndex are filled from exits only, so every enter index needs an
        /// exit with the same index or lookups for it throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, bool> _activeEnters = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> _activeExits = new Dictionary<int, bool>();
        /// <summary>
        /// Per index, 1 when the exit cell is empty and no exit is running, else 0; entering
        /// requires 1.
        /// </summary>
        private readonly Dictionary<int, int> _destroyOrder = new Dictionary<int, int>();

        private readonly Dictionary<int, Vector2Int> _enterIndexPosMap = new Dictionary<int, Vector2Int>();

        private readonly Dictionary<GameEntity, Vector2Int> _enterTargets = new Dictionary<GameEntity, Vector2Int>();
        /// <summary>
        /// Seconds used for both the shrink on entry and the regrow on exit.
        /// </summary>
        private float _animDuration = .1f;
        private readonly Dictionary<int, Vector2Int> _exitIndexPosMap = new Dictionary<int, Vector2Int>();

        private readonly Dictionary<GameEntity, Vector2Int> _exitTargets = new Dictionary<GameEntity, Vector2Int>();
        private readonly List<GameEntity> _enters = new List<GameEntity>();
        private readonly List<GameEntity> _exits = new List<GameEntity>();

        public TeleportService() { }

        public bool HasTeleports {
            get; private set;
        }

        /// <summary>
        /// True when some exit's cell is empty and its paired enter is either mid-transfer or holds
        /// a movable item. An exit without a paired enter ends the scan with false, even if a later
        /// exit would qualify.
        /// </summary>
        public bool IsActiveTelepotrs {
            get {
                if (_enterTargets.Count <= 0) {
                    return false;
                }
                foreach (var keyPare in _exitTargets) {
                    var pos = keyPare.Value;
                    var enter = _enters.FirstOrDefault(x => x.hasTeleport && keyPare.Key.hasTeleport && x.teleport.TeleportIndex == keyPare.Key.teleport.TeleportIndex);
                    if (enter == null) {
                        return false;
                    }
                    GameEntity targetItem = _contexts.game.GetEntityWithItemPosition(pos);
                    if (targetItem == null) {
                        if (_activeEnters[keyPare.Key.teleport.TeleportIndex] || ValidTeleportEnter(enter)) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// Only consulted when the level has exits; then any enter or exit position matches.
        /// </summary>
        public bool IsPositionContainsTeleport(Vector2Int pos) {
            if (_exits.Count > 0) {
                foreach (var item in _exitTargets) {
                    if (item.Value == pos) {
                        return true;
                    }
                }
                foreach (var item in _enterTargets) {
                    if (item.Value == pos) {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Если итем находится перед телепортом то телепорт активен
        /// </summary>
        public bool ActiveTeleportForPosition(Vector2Int itemPos) {
            if (_enterTargets.Count <= 0) {
                return false;
            }
            // Only the first enter found in the item's column whose y is at least the item's y
            // decides: with an enter at (2,5), an item at (2,3) gets true if that teleport is
            // mid-transfer or its exit cell is empty.
            foreach (var data in _enterTargets) {
                var dataValue = data.Value;
                if (dataValue.x == itemPos.x) {
                    if (itemPos.y <= dataValue.y) {
                        int index = data.Key.teleport.TeleportIndex;
                        bool activeEnter = _activeEnters[index];
                        Vector2Int targetExitPosition = _exitIndexPosMap[index];
                        GameEntity targetItem = _contexts.game.GetEntityWithItemPosition(targetExitPosition);
                        return (activeEnter || targetItem == null);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reinit settings
        /// </summary>
        public void InitSettingsTeleports() {
            // Every map is cleared first so the method can rerun after the board changes;
            // WallService calls Dispose before it, so the tick handlers are not attached twice.
            _enters.Clear();
            _exits.Clear();
            _destroyOrder.Clear();

            _enterTargets.Clear();
            _exitTargets.Clear();

            _activeEnters.Clear();
            _activeExits.Clear();

            _enterIndexPosMap.Clear();
            _exitIndexPosMap.Clear();

            var teleports = _contexts.game.GetGroup(GameMatcher.Teleport).GetEntities().ToList();

            foreach (var item in teleports) {
                // Any type other than Enter counts as an exit.
                if (item.teleport.Type == TeleportType.Enter) {
                    _enters.Add(item);
                } else {
                    _exits.Add(item);
                }
            }
            foreach (var exit in _exits) {
                _exitTargets.Add(exit, new Vector2Int(exit.teleport.Position.x, exit.teleport.Position.y));
                // Two exits sharing an index make these Add calls throw.
                _destroyOrder.Add(exit.teleport.TeleportIndex, 0);
                _activeEnters.Add(exit.teleport.TeleportIndex, false);
                _activeExits.Add(exit.teleport.TeleportIndex, false);
                _exitIndexPosMap.Add(exit.teleport.TeleportIndex, exit.teleport.Position);
            }
            foreach (var enter in _enters) {
                _enterTargets.Add(enter, new Vector2Int(enter.teleport.Position.x, enter.teleport.Position.y));
                _enterIndexPosMap.Add(enter.teleport.TeleportIndex, enter.teleport.Position);
            }
            // Without exits no tick handlers are attached, so enters alone never move items.
            HasTeleports = _exits.Count > 0;

            if (HasTeleports) {
                _services.Timer.TickManager.TICK += OnUpdateGameBoardElement;
                _services.Timer.TickManager.TICK += OnUpdatePosition;
            }
        }
        /// <summary>
        /// Runs every tick: refreshes each exit's free-cell flag, then starts a transfer for each
        /// enter that passes IsValidTeleportEnter.
        /// </summary>
        private void OnUpdateGameBoardElement() {
            foreach (var exit in _exits) {
                ValidateTeleportExitColumn(exit);
            }
            foreach (var enter in _enters) {
                if (IsValidTeleportEnter(enter)) {
                    StartEnterToTeleport(enter);
                }
            }
        }

        /// <summary>
        /// Does the same work paired per exit; an enter already started in this tick is flagged
        /// active and is skipped.
        /// </summary>
        private void OnUpdatePosition() {
            foreach (var exitTarget in _exitTargets) {
                ValidateTeleportExitColumn(exitTarget.Key);
                GameEntity enter = _enters.FirstOrDefault(x => x.teleport.TeleportIndex == exitTarget.Key.teleport.TeleportIndex);
                if (enter != null && IsValidTeleportEnter(enter)) {
                    StartEnterToTeleport(enter);
                }
            }
        }
        /// <summary>
        /// Adds board-wide blocks to the cell check: no ability, power-up or finalization in
        /// progress, the paired exit cell free, and no transfer on this index.
        /// </summary>
        private bool IsValidTeleportEnter(GameEntity enter) {
            int indexTp = enter.teleport.TeleportIndex;
            return ValidTeleportEnter(enter) && !_services.AbilityService.IsActive && !_services.GameBoardEvents.IsPlayPowerUp && 
                !_services.Match2Finalization.IsActiveFinalization && _destroyOrder[indexTp] > 0 && !_activeEnters[indexTp];
        }
        /// <summary>
        /// The item on the enter cell must be movable; an item placed by StartExitFromTeleport has
        /// isMovable false and is rejected while that flag stays false.
        /// </summary>
        private bool ValidTeleportEnter(GameEntity enter) {
            Vector2Int position = enter.teleport.Position;
            GameEntity teleportTarget = _contexts.game.GetEntityWithItemPosition(new Vector2Int(position.x, position.y));
            return teleportTarget != null && teleportTarget.isMovable && !_activeEnters[enter.teleport.TeleportIndex];
        }
        private void ValidateTeleportExitColumn(GameEntity teleport) {
            Vector2Int position = teleport.teleport.Position;
            GameEntity teleportTarget = _contexts.game.GetEntityWithItemPosition(new Vector2Int(position.x, position.y));
            // An empty exit cell counts as free only while no exit holds the index.
            if (teleportTarget == null && !_activeExits[teleport.teleport.TeleportIndex]) {
                _destroyOrder[teleport.teleport.TeleportIndex] = 1;
            } else {
                _destroyOrder[teleport.teleport.TeleportIndex] = 0;
            }
        }

        /// <summary>
        /// The item is taken off the board before any animation: its cell is marked empty and its
        /// position components are removed, so position lookups at the enter cell no longer find
        /// it.
        /// </summary>
        private void StartEnterToTeleport(GameEntity teleportEnter) {
            var teleportView = _services.ItemViews.Pool.Get(teleportEnter);
            if (teleportView == null) {
                throw new ArgumentNullException("teleportView");
            }
            teleportView.Animation = "TeleportIn_Activate";
            _activeEnters[teleportEnter.teleport.TeleportIndex] = true;
            GameEntity targetEntity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(teleportEnter.teleport.Position.x, teleportEnter.teleport.Position.y));
            var targetView = _services.ItemViews.Pool.Get(targetEntity);
            targetEntity.ReplaceGameBoardElement(TypeCell.empty);
            targetEntity.RemoveItemPosition();
            targetEntity.RemoveItemLocalPosition();

            // Running tweens are killed so an earlier move or scale on this view cannot fight the
            // teleport tween.
            targetView.gameObject.transform.DOKill(false);
            targetView.transform.DOKill(false);
            targetView.DOKill(false);

            targetView.transform.DOScaleX(0.3f, _animDuration);
            targetView.transform.DOScaleY(0.3f, _animDuration);
            Vector3 targetPosition = targetView.transform.position;

            // The view sinks 0.7 units while shrinking to 0.3 scale; when the move ends, the enter
            // flag is cleared and the exit half runs with the same entity and view.
            Vector3 endValue = new Vector3(targetPosition.x, targetPosition.y - 0.7f, targetPosition.z);
            targetView.transform.DOMove(endValue, _animDuration).OnComplete(() => {
                _activeEnters[teleportEnter.teleport.TeleportIndex] = false;
                GameEntity exit = _exits.FirstOrDefault(x => x.teleport.TeleportIndex == teleportEnter.teleport.TeleportIndex);
                StartExitFromTeleport(exit, targetEntity, targetView);
            });
        }

        private void StartExitFromTeleport(GameEntity teleportExit, GameEntity targetEntity,  BaseItemView targetView) {
            _services.SoundService.Play(SoundName.TeleportOut, 1f, false);
            _activeExits[teleportExit.teleport.TeleportIndex] = true;
            var teleportView = _services.ItemViews.Pool.Get(teleportExit);
            teleportView.Animation = "TeleportIn_Activate";

            targetView.gameObject.transform.DOKill(false);
            targetView.transform.DOKill(false);
            targetView.DOKill(false);

            // The view reappears 0.7 units above the exit view, mirroring the entry drop, and
            // regrows to scale 1.
            Vector3 pos = teleportView.transform.position;
            Vector3 targetPosition = new Vector3(pos.x, pos.y + 0.7f, pos.z);
            targetView.Position = targetPosition;
            targetView.transform.DOScaleX(1f, _animDuration);
            targetView.transform.DOScaleY(1f, _animDuration);
            if (targetEntity.hasClayNeighborsModel) {
                var tView = _services.ItemViews.Pool.Get(targetEntity) as ClayView;
                tView.DisableTile();
            }
            // The landing row comes from the fill service rather than the exit row itself; board
            // position, local position and busy cell state are all set there.
            int finalPosition = _services.FillBoard.GetNextEmptyCell(teleportExit.teleport.Position);
            targetEntity.ReplaceItemLocalPosition(targetPosition);
            targetEntity.ReplaceItemPosition(new Vector2Int(teleportExit.teleport.Position.x, finalPosition));
            targetEntity.ReplaceGameBoardElement(TypeCell.busy);
            targetEntity.isMovable = false;
            _activeExits[teleportExit.teleport.TeleportIndex] = false;
            (targetView as IItemSpriteView).Order = -targetEntity.itemPosition.Value.y;
        }

        /// <summary>
        /// Removing handlers that were never added has no effect, so this also works before
        /// InitSettingsTeleports or when there were no exits.
        /// </summary>
        public override void Dispose() {
            _services.Timer.TickManager.TICK -= OnUpdateGameBoardElement;
            _services.Timer.TickManager.TICK -= OnUpdatePosition;
        }
    }
}
