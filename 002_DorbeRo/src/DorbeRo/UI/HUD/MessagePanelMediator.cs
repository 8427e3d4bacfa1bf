/*
 * Mediator for the message panel. It only runs the base mediate and unmediate steps and adds no
 * behavior of its own.
 */
using Base.Managers;
using Base.UI;
using Injection;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.UI.Windows.MessageWindow;

namespace DorbeRo.UI.HUD
{
    public class MessagePanelMediator : BaseHudMediator<MessagePanelView>
    {
        public override void Mediate(object value)
        {
            base.Mediate(value);


        }

        public override void UnMediate()
        {
            base.UnMediate();
        }
    }
}
