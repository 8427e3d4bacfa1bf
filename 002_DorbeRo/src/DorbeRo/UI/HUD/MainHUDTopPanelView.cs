/*
 * Places each HUD top-panel child by passing it to the base AddToPanel together with its own
 * serialized container, so life, coins and settings each land in a slot set in the Inspector.
 */
namespace DorbeRo.UI.HUD
{
    using UnityEngine;

    public class MainHUDTopPanelView : HUDPanelBaseView
    {
        [SerializeField]
        private Transform _settingsContainer;

        [SerializeField]
        private Transform _lifeContainer;

        [SerializeField]
        private Transform _coinsContainer;

        public void AddSettings(GameObject go)
        {
            AddToPanel(go, _settingsContainer);
        }


        public void AddLife(GameObject go)
        {
            AddToPanel(go, _lifeContainer);
        }

        public void AddCoins(GameObject go)
        {
            AddToPanel(go, _coinsContainer);
        }
    }
}
