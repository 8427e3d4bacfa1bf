using System;
using Context;

namespace Base.Extensions
{
    /// <summary>
    /// Sets up the framework's log for the game: its header and the channels that are written.
    /// </summary>
    public sealed class BaseLoggerExtension : IExtension
    {
        public static void Init()
        {
            MVC.Log.Header = "Base";
            MVC.Log.Channels.Clear();
            foreach (Channel channel in Enum.GetValues(typeof (Channel)))
                MVC.Log.Channels.Add(channel);
            foreach (MVC.MVCContext.Game.Channel channel in Enum.GetValues(typeof (MVC.MVCContext.Game.Channel)))
                MVC.Log.Channels.Add(channel);
        }

        public void Extend(IContext context)
        {
            if (MVC.Log.Channels.Count == 0)
                Init();
        }
    }
}
