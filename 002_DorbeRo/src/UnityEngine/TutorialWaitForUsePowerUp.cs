/*
 * Completes when the player clicks a position holding a power-up of the given type. Each click
 * rereads all positions of that type and compares both coordinates exactly. A match unsubscribes
 * and completes, while clicks elsewhere leave the action waiting.
 */
using System.Collections.Generic;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    using Match2;

    public class TutorialWaitForUsePowerUp:TutorialAction
    {
        private readonly PowerUp _powerUp;
        
        public TutorialWaitForUsePowerUp(PowerUp powerUp)
        {
            _powerUp = powerUp;
        }

        public override bool Do()
        {
            Match2Events.OnClikPosition += OnClick;
            return false;
        }

        private void OnClick(Vector2 position)
        {
            List<Vector2> items = Match2Events.GetAllMatrixPositionPowerUpByType(_powerUp);

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].x == position.x)
                {
                    if (items[i].y == position.y)
                    {
                        Match2Events.OnClikPosition -= OnClick;
                        Complete(true);
                    }
                }
            }
        }
    }
}
