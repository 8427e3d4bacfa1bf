/*
 * Bottom bar view. It places the team and play button instances into their containers as the last
 * child of each.
 */
using Base.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class MainHUDBottomPanelView : HUDPanelBaseView
    {
        [SerializeField] private Transform _teamContainer;
        [SerializeField] private Transform _playContainer;


        public void AddTeam(GameObject go)
        {
            AddToPanel(go, _teamContainer);
        }

        public void AddPlay(GameObject go)
        {
            AddToPanel(go, _playContainer);
        }
    }
}
