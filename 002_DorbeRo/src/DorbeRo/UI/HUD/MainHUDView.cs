/*
 * Main HUD container view that exposes the notch element for the mediator to toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class MainHUDView : BaseHUDContainerView
    {
        [SerializeField]
        private Transform _iphoneX;

        public Transform IphoneX => _iphoneX;
    }
}
