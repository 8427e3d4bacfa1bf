/*
 * Marks a clicked Bomb entity as touched only when it is interactive, movable and not already
 * clicked; it reads touchItem, so the entity must already carry that component.
 */
using MVC;
using Match2.Services;

namespace Match2.System
{
    public class InputBigGoalSystem : BaseInputSystem
    {
        public InputBigGoalSystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        {
        }

        protected override void ClickedGameEntitie(GameEntity entity)
        {
            if (entity != null && entity.hasBomb && entity.isInteractive && !entity.touchItem.IsClicked && entity.isMovable)
            {
                Log.Info(Channel.InputSystem, "InputBigGoalSystem " + entity.gameBoardElement.TypeCell);
                entity.ReplaceTouchItem(true);
            }
        }
    }
}
