/*
 * Left HUD column view. It parents icons under itself, reactivates them if needed, and removes
 * them through the base helper.
 */
using Base.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class MainHUDLeftPanelView : HUDPanelBaseView
    {



        public void AddIcon(GameObject icon)
        {
            AddToPanel(icon, transform);

            // Icons coming back from the pool may be inactive after RemoveFromPanel, so they are
            // switched on again.
            if (!icon.activeSelf)
            {
                icon.SetActive(true);
            }
        }

        public void RemoveIcon(GameObject icon)
        {
            RemoveFromPanel(icon, transform);
        }
    }
}
