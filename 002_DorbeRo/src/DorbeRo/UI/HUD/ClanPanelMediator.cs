/*
 * In Mediate, after the base has run, the mediator attaches its handler to the clan panel view's
 * click signal. UnMediate detaches the handler, again after the base.
 */
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using Injection;
using Managers;

namespace DorbeRo.UI.HUD
{
    public class ClanPanelMediator : BaseHudMediator<ClanPanelView>
    {
        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.ClickedSignal += OnClanPanelClick;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.ClickedSignal -= OnClanPanelClick;
        }

        private void OnClanPanelClick()
        {
        }
    }
}
