using DorbeRo.Managers;

namespace Traveling.UI.Windows
{
    /// <summary>
    /// Carries the postcard that was found to the new-postcard window.
    /// </summary>
    public class NewPostcardWindowData : InfoPointWindowData
    {
        public PostcardMeta Meta { get; set; }
    }
}
