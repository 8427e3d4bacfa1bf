/*
 * Carries the postcard meta that the details window reads to show, title and share the card.
 */
using Base.Managers;
using DorbeRo.Managers;

namespace Traveling.UI.Windows
{
    public class PostcardDetailsWindowData : WindowData
    {
        public PostcardMeta Meta { get; set; }
    }
}
