using System;
using Base.Managers;

namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Window data carrying the callback the welcome message window runs when it closes.
    /// </summary>
    public class WelcomeMessageData : WindowData
    {
        public Action doneCallback;
    }
}
