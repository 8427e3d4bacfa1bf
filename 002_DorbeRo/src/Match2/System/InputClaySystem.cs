/*
 * Marks a clicked Clay or ClayEmpty entity as touched when it is interactive and not already
 * clicked; it reads elementType and touchItem, so any entity it gets must carry both.
 */
using Match2.Data;
using Match2.Services;
using MVC;

namespace Match2.System
{
    public class InputClaySystem : BaseInputSystem
    {
        public InputClaySystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        {
        }

        protected override void ClickedGameEntitie(GameEntity entity)
        {
            if (entity != null)
            {
                if (entity.elementType.Value == ElementTypes.Clay ||
                    entity.elementType.Value == ElementTypes.ClayEmpty)
                {
                    // Repeated taps on an entity already clicked are ignored until its TouchItem
                    // is reset.
                    if (entity.isInteractive && !entity.touchItem.IsClicked)
                    {
                        Log.Info(Channel.InputSystem, "InputClaySystem " + entity.gameBoardElement.TypeCell);
                        entity.ReplaceTouchItem(true);
                    }
                }
            }
        }
    }
}
