/*
 * Gives a meta item settable map bounds.
 */
namespace Traveling.Managers.Map
{
    public interface IMapEpisodeItemMeta
    {
        MapBoundsMeta Bounds { get; set; }
    }
}
