/*
 * Scans one board column toward higher row indices to find where an item can move to, using the
 * game context that BaseService supplies. The single-cell overload starts one row past the given
 * position and steps over runs of fly cells and empty cells. It stops at the first busy or
 * notMovable cell, at a row that holds some other entity, or at the board's last row, and it
 * returns the row just before the stop. The two-cell overload asks the same of two neighbouring
 * columns and keeps the lower answer.
 */
using UnityEngine;

public class FillBoardService : Match2.Services.BaseService
{
    public FillBoardService()
    {
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// The start row itself is never examined, because y is advanced first. Example: from (2,3) on
    /// an 8-row board with no entities in rows 4 to 7, the while loop runs y up to 8 and the method
    /// returns 7.
    /// </summary>
    public int GetNextEmptyCell(Vector2Int position)
    {
        position.y++;

        int cicle = 0;

        var entity = _contexts.game.GetEntityWithItemPosition(position);

        // Steps over a run of fly cells. Rows with no entity inside the run push y past them, and
        // the first other cell ends the scan with entity pointing at that cell.
        if (entity != null && entity.gameBoardElement.TypeCell == TypeCell.fly)
        {
            for (int i = position.y; i < _contexts.game.gameBoard.Rows; i++)
            {
                entity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(position.x, i));
                if (entity != null && entity.hasGameBoardElement && entity.gameBoardElement.TypeCell == TypeCell.fly)
                {
                    continue;
                }
                else if (entity == null || entity.hasGameBoardElement && entity.gameBoardElement.TypeCell == TypeCell.fly)
                {
                    position.y = i + 1;
                    continue;
                }
                else
                {
                    break;
                }
            }
        }

        // Consumes consecutive empty cells, leaving y one past the last of them. If the run
        // reaches the board's end, entity is still non-null, so the walk below is skipped and the
        // last row is returned.
        if (entity != null && entity.gameBoardElement.TypeCell == TypeCell.empty)
        {
            for (int i = position.y; i < _contexts.game.gameBoard.Rows; i++)
            {
                entity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(position.x, i));
                if (entity != null && entity.gameBoardElement.TypeCell == TypeCell.empty)
                {
                    position.y = i + 1;
                    continue;
                }
                else
                {
                    break;
                }
            }
        }
        // The walk continues only while the current row holds no entity. A non-null entity left
        // over from the skips above ends it at once, and the result is the row before y.
        while (position.y < _contexts.game.gameBoard.Rows && entity == null)
        {
            var underCell = _contexts.game.GetEntityWithItemPosition(position);
            if (underCell != null && underCell.hasGameBoardElement)
            {
                // A busy or notMovable cell blocks the column, so the answer is the row just above
                // it.
                if (underCell.gameBoardElement.TypeCell == TypeCell.busy || underCell.gameBoardElement.TypeCell == TypeCell.notMovable)
                {
                    return position.y - 1;
                }
            }

            position.y++;

            // Guards against an endless walk: after roughly 200 passes it logs and leaves the
            // loop.
            if (cicle > 200)
            {
                Debug.Log("break");
                break;
            }

            cicle++;
            entity = _contexts.game.GetEntityWithItemPosition(position);

            // Fly cells met in the middle of the walk are skipped the same way as at the start.
            if (entity != null && entity.gameBoardElement.TypeCell == TypeCell.fly)
            {
                for (int i = position.y; i < _contexts.game.gameBoard.Rows; i++)
                {
                    entity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(position.x, i));
                    if (entity != null && entity.hasGameBoardElement && entity.gameBoardElement.TypeCell == TypeCell.fly)
                    {
                        continue;
                    }
                    else if (entity == null || entity.hasGameBoardElement && entity.gameBoardElement.TypeCell == TypeCell.fly)
                    {
                        position.y = i + 1;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        return position.y - 1;
    }

    /// <summary>
    /// Checks columns x and x+1 from row y+1, and the single-cell method adds one more row. It
    /// returns the smaller result minus one. Example: results of 6 and 4 give 3.
    /// </summary>
    public int GetNextEmptyCell(Vector2Int position, Vector2 size)
    {
        var leftCell = GetNextEmptyCell(new Vector2Int(position.x, position.y + 1));
        var rightCell = GetNextEmptyCell(new Vector2Int(position.x + 1, position.y + 1));

        return (leftCell <= rightCell ? leftCell : rightCell) - 1;
    }
}
