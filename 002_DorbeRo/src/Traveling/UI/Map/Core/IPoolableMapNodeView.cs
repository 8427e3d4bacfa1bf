namespace Traveling.UI.Map.Core
{
    /// <summary>
    /// A node view the map pool parks and hands out again.
    /// </summary>
    public interface IPoolableMapNodeView : IMapNodeView
    {
    }
}
