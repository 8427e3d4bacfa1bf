/*
 * Handles clicks on bubbles: an entity qualifies when it has a Bubble and a clicked TouchItem, and
 * the trigger and handling come from BaseTouchSystem.
 */
using Entitas;
using Match2.Services;
using UnityEngine.PlayerLoop;

namespace Match2.System
{
    public class BubbleTouchSystem : BaseTouchSystem
    {
        public BubbleTouchSystem(Contexts contexts, ServicesContext services)
            : base(contexts, services)
        {
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasBubble && entity.hasTouchItem && entity.touchItem.IsClicked;
        }
    }
}
