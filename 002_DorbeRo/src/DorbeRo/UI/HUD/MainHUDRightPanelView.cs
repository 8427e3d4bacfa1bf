/*
 * Right HUD column view. It places icons first or last under itself and reactivates inactive ones.
 */
using Base.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class MainHUDRightPanelView : HUDPanelBaseView
    {
        

        public void AddIcon(GameObject icon, bool isFirst = false)
        {
            AddToPanel(icon, transform, isFirst);


            // Icons reused after RemoveFromPanel may be inactive, so they are switched back on
            // here.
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
