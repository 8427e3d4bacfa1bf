/*
 * Window data naming the map info point the window presents.
 */
using Base.Managers;
using Traveling.Managers.Map;

namespace Traveling.UI.Windows
{
    public class InfoPointWindowData : WindowData
    {
        public MapInfoPoint InfoPoint { get; set; }
    }
}
