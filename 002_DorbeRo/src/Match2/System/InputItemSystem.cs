/*
 * Turns a clicked board entity into either an ability use or a click. If an ability is selected
 * and not already running, it plays on the entity's parent when there is one, and the entity's
 * TouchItem is cleared; otherwise TouchItem is set to clicked.
 */
using Match2.Services;

namespace Match2.System
{
    public class InputItemSystem : BaseInputSystem
    {
        private ServicesContext _services;

        public InputItemSystem(Contexts contexts, ServicesContext services) : base(contexts, services)
        {
            _services = services;
        }

        protected override void ClickedGameEntitie(GameEntity clickedGameEntity)
        {
            if (clickedGameEntity != null)
            {
                if (_services.AbilityService.IsSelected)
                {
                    // While a selected ability is still active, the click is ignored entirely.
                    if (!_services.AbilityService.IsActive)
                    {
                        GameEntity entity = clickedGameEntity;
                        if (clickedGameEntity.hasParent)
                        {
                            entity = clickedGameEntity.parent.Value;
                        }

                        _services.AbilityService.PlayAbility(entity);
                        clickedGameEntity.ReplaceTouchItem(false);
                    }
                }
                else
                {
                    clickedGameEntity.ReplaceTouchItem(true);
                }
            }
        }
    }
}
