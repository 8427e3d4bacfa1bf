/*
 * Spawns new random elements above the board to refill empty cells. It reacts to the same trigger
 * as falling, but only for empty cells, and it also runs when a power-up finishes. Move scans each
 * column downward from row 0 to the first blocking piece and requests fills for the free cells
 * above it. The random service then fills the requests. Spawn positions are stacked per column,
 * and each request is turned into an element.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Services;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public sealed class FillSystem : BaseReactiveSystem
    {
        private List<RandomElementInfo> _randomElementInfo;
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public FillSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _randomElementInfo = new List<RandomElementInfo>();
            // The random service is set up with the level's color options before any request is
            // made.
            _services.RandomService.SetRandomConfig(_services.LevelConfig.LevelOptions().ColorOption);

            // Hooked to the power-up finish event because Execute skips its pass while a power-up
            // plays.
            _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP += Move;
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
            return entity.gameBoardElement.TypeCell == TypeCell.empty;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            Move();
        }

        public void Move()
        {
            GameBoardComponent boardComponent = _gameContext.gameBoard;

            for (int column = 0; column < boardComponent.Columns; column++)
            {
                for (int row = 0; row < boardComponent.Rows; row++)
                {
                    Vector2Int position = new Vector2Int(column, row);
                    GameEntity entity = _gameContext.GetEntityWithItemPosition(position);

                    // A not-movable piece or a teleport at this cell stops the scan. Fill requests
                    // start from the row above it, and for row 0 that is row -1, so nothing is
                    // requested.
                    if (entity != null && entity.gameBoardElement.TypeCell == TypeCell.notMovable
                        || _services.TeleportService.HasTeleports && _services.TeleportService.IsPositionContainsTeleport(position))
                    {
                        AddNewItem(column, row - 1);
                        break;
                    }

                    // A busy piece also blocks the column; the cells above it are requested.
                    if (entity != null && entity.gameBoardElement.TypeCell == TypeCell.busy)
                    {
                        AddNewItem(column, row - 1);
                        break;
                    }
                    
                    // A column with no blocking piece down to the last row gets fill requests,
                    // starting from the bottom row.
                    if (row == Config.Rows -1)
                    {
                        AddNewItem(column, row);
                        break; 
                    }
                }
            }

            // The request list is handed to the random service, which gets each request ready for
            // CreateElement to read its Element.
            _services.RandomService.Getements(ref _randomElementInfo);

            // REARRANGE POSITIONS BY COLUMN
            for (int i = 0; i < boardComponent.Columns; i++)
            {
                List<RandomElementInfo> infos = _randomElementInfo.FindAll(x => x.Colum == i);

                if (infos != null)
                {
                    // Requests are ordered by descending row, so the lowest cell in the column
                    // comes first.
                    infos = infos.OrderBy(x => x.Row).Reverse().ToList();

                    for (int l = 0; l < infos.Count; l++)
                    {
                        if (l == 0)
                        {
                            GameEntity entity = _gameContext.GetEntityWithItemPosition(new Vector2Int(i, infos[l].Row + 1));

                            if (entity != null)
                            {
                                if (entity.gameBoardElement.TypeCell == TypeCell.busy)
                                {
                                    BaseItemView view = _services.ItemViews.Pool.Get(entity);
                                    Vector3 pos = view.gameObject.transform.position;

                                    // When the piece just below the lowest request is still above
                                    // the field's top edge, that request starts one item height
                                    // plus 0.2 above the piece's view.
                                    if (pos.y > _gameContext.gameBoard.LeftUpPosField.y)
                                        infos[l].Position = new Vector2(pos.x, pos.y + _gameContext.gameBoard.HeightItem + 0.2f);
                                }
                            }
                        }
                        else if (l > 0)
                        {
                            // Each further request sits one item height plus 0.2 above the
                            // previous one; for example, with height 1, positions 5, 6.2 and 7.4.
                            infos[l].Position = new Vector2(infos[l - 1].Position.x, infos[l - 1].Position.y + _gameContext.gameBoard.HeightItem + 0.2f);
                        }
                    }
                }
            }

            // CREATE CUBES IN POSITION
            for (int i = 0; i < _randomElementInfo.Count; i--, i++)
            {
                CreateElement(_randomElementInfo[i]);
                _randomElementInfo.RemoveAt(i);
            }
        }

        private void AddNewItem(int column, int row)
        {
            GameBoardComponent boardComponent = _gameContext.gameBoard;

            for (int i = row; i >= 0; i--)
            {
                int nextRowPos = i;

                GameEntity entity = _gameContext.GetEntityWithItemPosition(new Vector2Int(column, nextRowPos));

                // Cells holding a live, non-empty entity are skipped; missing, destroyed or empty
                // cells get a request.
                if(entity != null && !entity.isDestroy && entity.gameBoardElement.TypeCell != TypeCell.empty)
                    continue;

                RandomElementInfo info = _randomElementInfo.Find(x => x.Colum == column && x.Row == nextRowPos);

                // A cell already requested earlier in this pass is not added twice.
                if (info != null)
                    continue;

                // Default spawn point: the column's x on the board, 3 units above the field's top
                // edge; for example, column 2 with width 1 and left edge -3 gives x = -1.
                Vector3 pos = new Vector3(column * boardComponent.WidthItem + boardComponent.LeftUpPosField.x, boardComponent.LeftUpPosField.y + 3);

                _randomElementInfo.Add(new RandomElementInfo(column, nextRowPos, pos));
            }
        }

        private void CreateElement(RandomElementInfo info)
        {
            // The moving-start event is raised for each element created.
            _services.GameBoardEvents.OnStartMoving(true);
            _services.ItemEntity.CreateElement(info.Element, info.Colum, info.Row, info.Position);
        }
    }
}
