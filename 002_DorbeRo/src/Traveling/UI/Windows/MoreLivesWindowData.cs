using Base.Managers;

namespace Traveling.UI.Windows
{
    /// <summary>
    /// Data of the more-lives window: the window that opened it, with its data, to go back to once
    /// there are lives again.
    /// </summary>
    public class MoreLivesWindowData : SequenceWindowData
    {
        public WindowId CallerWindowId { get; set; }
        public WindowData CallerWindowData { get; set; }
    }
}
