/*
 * Supplies a TravelingBlastContext to the base start behaviour and installs the
 * TravelingBlastUILayers component from the same GameObject under IUILayers.
 */
using Dorbero.Commands.Initialization.Stages;
using MVC;
using UnityEngine;
using UnityEngine.PostProcessing;
using Base.UI;

using MVC.Managers;
using Traveling;
using TravelingBlast;
using DorbeRo.QuickTips;
using Dorbero.Managers;

namespace DorbeRo.UI
{
    public class TravelingBlastStartBehaviour : BaseStartBehaviour
    {
        protected override BaseGameContext ContextFactory()
        {
            return new TravelingBlastContext();
        }

        protected override void PreinitializeContext()
        {
            var uiLayers = base.GetComponent<DorbeRo.Components.TravelingBlastUILayers>();
            // This runs before base.PreinitializeContext, so the layers are already in the context
            // by then.
            Context.Install(new global::Context.Link(uiLayers, typeof(MVC.Unity.IUILayers), "uiLayers"));

            base.PreinitializeContext();
        }

    }
}
