/*
 * Maps the world-space touch point to a board cell and stores it as TouchPositionField, or as (-1,
 * -1) when the point lies left of or above the board's first cell.
 */
using System.Collections.Generic;
using Entitas;

namespace Match2.System
{
    using UnityEngine;

    public class InputGameFieldSystem : ReactiveSystem<InputEntity>
    {
        private readonly GameContext _contexts;

        public InputGameFieldSystem(Contexts contexts) : base(contexts.input)
        {
            _contexts = contexts.game;
        }

        protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
        {
            return context.CreateCollector(InputMatcher.TouchPosition);
        }

        protected override bool Filter(InputEntity entity)
        {
            return entity.hasTouchPosition;
        }

        protected override void Execute(List<InputEntity> entities)
        {
            // The half-cell margin treats LeftUpPosField as the center of cell (0, 0).
            if (entities[0].touchPosition.position.x >= _contexts.gameBoard.LeftUpPosField.x -
                _contexts.gameBoard.WidthItem / 2 &&
                entities[0].touchPosition.position.y <= _contexts.gameBoard.LeftUpPosField.y +
                _contexts.gameBoard.HeightItem / 2)
            {
                // calc new position in field (cell)
                int posX =
                    (int) ((entities[0].touchPosition.position.x + _contexts.gameBoard.WidthItem / 2 -
                            _contexts.gameBoard.LeftUpPosField.x) / _contexts.gameBoard.WidthItem);
                // Example: with LeftUpPosField (-4, 4), 1x1 cells and a touch at (-1.3, 1.8), posX
                // = (int)(-1.3 + 0.5 + 4) = 3 and posY = (int)|1.8 - 0.5 - 4| = 2.
                int posY = (int) Mathf.Abs((entities[0].touchPosition.position.y - _contexts.gameBoard.HeightItem / 2 -
                                            _contexts.gameBoard.LeftUpPosField.y) /
                                           _contexts.gameBoard.HeightItem);
                // The check accepts values up to and including Config.Columns and Config.Rows.
                if (posX <= Config.Columns && posY <= Config.Rows)
                {

                    entities.SingleEntity().ReplaceTouchPositionField(posX, posY);
                }
                else
                {
                    entities.SingleEntity().ReplaceTouchPositionField(-1, -1);
                }
            }
            else
            {
                entities.SingleEntity().ReplaceTouchPositionField(-1, -1);
            }
        }
    }
}
