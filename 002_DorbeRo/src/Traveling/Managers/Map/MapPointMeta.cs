/*
 * Serializable description of a level point, whose copy constructor copies the level number and
 * the struct bounds by value.
 */
using System;

namespace Traveling.Managers.Map
{
    [Serializable]
    public class MapPointMeta : IMapEpisodeItemMeta
    {
        public MapPointMeta()
        {
        }

        public MapPointMeta(int levelNumber)
        {
            LevelNumber = levelNumber;
        }

        public MapPointMeta(MapPointMeta other) : this(other.LevelNumber)
        {
            Bounds = other.Bounds;
        }

        public int LevelNumber { get; set; }
        public MapBoundsMeta Bounds { get; set; }
    }
}
