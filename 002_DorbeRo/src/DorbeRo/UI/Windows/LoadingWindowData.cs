/*
 * Settings the loading mediator reads on show; an empty loadingTip falls back to the rotating
 * tips.
 */
using Base.Managers;
using UnityEngine;

namespace DorbeRo.UI.Windows
{    
    public class LoadingWindowData : WindowData
    {
        public string loadingTip;
        public bool enableDecor;
        public string additionalTip;
    }
}
