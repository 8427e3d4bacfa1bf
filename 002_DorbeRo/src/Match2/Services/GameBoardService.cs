/*
 * Holds board-wide lock flags and converts grid coordinates to world positions from the game
 * board's item size and top-left field position.
 */
using UnityEngine;
using RSG;

namespace Match2.Services
{
    public class GameBoardService : BaseService
    {
        private bool _lockTouch;

        public GameBoardService()
        {
        }

        public bool LockFallSystem { get; set; }
        
        public bool IsUpdatePositionSystemActive { get; set; }

        public bool LockTouch
        {
            get { return _lockTouch; }
            // Setting the lock also writes its inverse to the input context's isTouchBegan, so
            // locking clears that flag.
            set
            {
                _lockTouch = value;
                _contexts.input.isTouchBegan = !value;
            }
        }

        /// <summary>
        /// The row is negated, so grid rows grow downward from LeftUpPosField.
        /// </summary>
        public Vector3 ConvertGridPosToView(Vector2Int grigPos)
        {
            Vector3 pos =
                new Vector3(grigPos.x * _contexts.game.gameBoard.WidthItem + _contexts.game.gameBoard.LeftUpPosField.x,
                    -grigPos.y * _contexts.game.gameBoard.HeightItem + _contexts.game.gameBoard.LeftUpPosField.y);

            return pos;
        }

        public override void Dispose()
        {
        }
    }
}
