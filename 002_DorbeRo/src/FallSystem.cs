/*
 * Drops board pieces into empty cells below them. It runs when a GameBoardElement component is
 * added, and also whenever a power-up finishes playing. Crate walks the board from the highest row
 * index down to zero, and from right to left within each row. For every piece that is not playing
 * a collision animation, Move asks FillBoard for the row it should land on. The piece then takes
 * that row's ItemPosition. A sized piece also shifts its three child cells by the same row offset.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using Match2.Views;
using UnityEngine;
using Match2.System;


public class FallSystem : BaseReactiveSystem
{
    /// <summary>
    /// Built on the first GetTrigger call and reused after that.
    /// </summary>
    private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

    public FallSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
    {
        // Execute returns early while a power-up plays, so Crate is also hooked to the power-up
        // finish event to let pieces fall afterwards.
        _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP += Crate;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        if (_triggerOnEvent == null)
            _triggerOnEvent = new[]
            {
                new TriggerOnEvent<GameEntity>(GameMatcher.GameBoardElement, GroupEvent.Added)
            };

        return context.CreateCollector(_triggerOnEvent);
    }

    protected override bool Filter(GameEntity entity)
    {
        // While the board has teleports, every collected entity passes, not only empty cells.
        if(_services != null && _services.TeleportService != null && _services.TeleportService.HasTeleports)
            return true;

        // Without teleports, only entities whose cell became empty cause a fall pass.
        return entity.gameBoardElement.TypeCell == global::TypeCell.empty;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        if (_services.GameBoardEvents.IsPlayPowerUp)
        {
            return;
        }

        Crate();
    }

    private void Crate()
    {
        GameBoardComponent boardComponent = _gameContext.gameBoard;

        // Higher row indices are handled first, so cells freed by lower pieces are already free
        // when the pieces above them look for a target.
        for (int row = boardComponent.Rows - 1; row >= 0; row--)
        {
            for (int column = boardComponent.Columns; column >= 0; column--)
            {
                Vector2Int position = new Vector2Int(column, row);

                GameEntity gameEntity = _gameContext.GetEntityWithItemPosition(position);

                if (gameEntity != null)
                {
                    // A piece still playing its collision animation keeps its cell in this pass.
                    if (!gameEntity.hasCollisionAnimation)
                        Move(gameEntity, position);
                }
            }
        }
    }

    private void Move(GameEntity e, Vector2Int position)
    {
        int nextRowPos = 0;

        // A piece with a Size component is treated as a multi-cell block, and its size is passed
        // to FillBoard so the whole footprint is checked.
        if (e.hasSize && e.gameBoardElement.TypeCell == TypeCell.busy)
        {
            nextRowPos = _services.FillBoard.GetNextEmptyCell(position, new Vector2(e.size.X, e.size.Y));

            // Nothing moves when the target row equals the current row or is 0.
            if (nextRowPos != position.y)
            {
                if (nextRowPos != 0)
                {
                    if (!e.hasCollisionAnimation)
                    {
                        e.gameBoardElement.TypeCell = TypeCell.busy;
                        
                        // Row offset shared by the block and its children; for example, a block at
                        // row 2 with target row 5 gives 3, so a child at row 3 goes to row 6.
                        int temp = nextRowPos - e.itemPosition.Value.y;
                        
                        // The three children sit below, diagonally below-right and to the right of
                        // the block's own cell, and each must exist for Find to return it.
                        GameEntity entity = e.childs.Childs.Find(x => x.itemPosition.Value.x == e.itemPosition.Value.x && x.itemPosition.Value.y == e.itemPosition.Value.y + 1);
                        entity.ReplaceItemPosition(new Vector2Int(entity.itemPosition.Value.x, temp + entity.itemPosition.Value.y));

                        entity = e.childs.Childs.Find(x => x.itemPosition.Value.x == e.itemPosition.Value.x + 1 && x.itemPosition.Value.y == e.itemPosition.Value.y + 1);
                        entity.ReplaceItemPosition(new Vector2Int(entity.itemPosition.Value.x, temp + entity.itemPosition.Value.y));

                        entity = e.childs.Childs.Find(x => x.itemPosition.Value.x == e.itemPosition.Value.x + 1 && x.itemPosition.Value.y == e.itemPosition.Value.y);
                        entity.ReplaceItemPosition(new Vector2Int(entity.itemPosition.Value.x, temp + entity.itemPosition.Value.y));

                        // The old position is recorded before ItemPosition is replaced.
                        e.ReplaceItemPreviousPosition(e.itemPosition.Value);

                        GameEntity gameEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int(position.x, nextRowPos));

                        // Whatever already holds the target cell loses its ItemPosition, so the
                        // position lookup resolves to the moved piece; the clash is logged as an
                        // error.
                        if (gameEntity != null)
                        {
                            gameEntity.RemoveItemPosition();
                            Debug.LogError("has " + gameEntity);
                        }

                        e.ReplaceItemPosition(new Vector2Int(position.x, nextRowPos));
                    }
                }
            }
        }
        else if (e.hasGameBoardElement && e.gameBoardElement.TypeCell == TypeCell.busy)
        {
            // A single-cell busy piece uses the plain lookup with no size.
            nextRowPos = _services.FillBoard.GetNextEmptyCell(position);

            if (nextRowPos != position.y)
            {
                if (nextRowPos != 0)
                {
                    if (!e.hasCollisionAnimation)
                    {
                        // Only this single-cell path raises the moving-start event before the
                        // piece is moved.
                        _services.GameBoardEvents.OnStartMoving(true);
                        e.ReplaceItemPreviousPosition(e.itemPosition.Value);

                        var temp = _gameContext.GetEntityWithItemPosition(new Vector2Int(position.x, nextRowPos));

                        if (temp != null)
                        {
                            temp.RemoveItemPosition();
                            Debug.LogError("has " + temp);
                        }

                        e.ReplaceItemPosition(new Vector2Int(position.x, nextRowPos));
                    }
                }
            }
        }
    }
}
