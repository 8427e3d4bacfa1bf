/*
 * Window data naming the tab to open; the tab window rewrites it whenever SetTab switches tabs.
 */
using Base.Managers;

namespace Base.UI.Windows
{
    public class TabWindowData : WindowData
    {
        public int TabId;

        public TabWindowData()
        {
        }

        public TabWindowData(int tabId)
        {
            TabId = tabId;
        }
    }
}
