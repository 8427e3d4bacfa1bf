namespace Traveling.UI.Map.Core
{
    /// <summary>
    /// A node view that a click on the map can hit.
    /// </summary>
    public interface IClickableMapNodeView : IMapNodeView
    {
    }
}
