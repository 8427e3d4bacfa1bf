/*
 * Holds the serializable description of one map episode: ids, open order, level points, info
 * points and bounds. The copy constructor gives a separate instance whose point and info-point
 * lists hold newly built copies of each element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Traveling.Managers.Map
{
    [Serializable]
    public class MapEpisodeMeta : IMapEpisodeItemMeta
    {
        public MapEpisodeMeta()
        {
        }

        public MapEpisodeMeta(MapEpisodeMeta other)
        {
            Id = other.Id;
            AssetName = other.AssetName;
            OpenOrder = other.OpenOrder;
            // Select throws if the source Points or InfoPoints list is null.
            Points = other.Points.Select(p => new MapPointMeta(p)).ToList();
            InfoPoints = other.InfoPoints.Select(i => new MapInfoPointMeta(i)).ToList();
            Bounds = other.Bounds;
            CactusPostfix = other.CactusPostfix;
        }

        public string Id { get; set; }
        public string AssetName { get; set; }
        public int OpenOrder { get; set; }
        public string CactusPostfix { get; set; }
        public List<MapPointMeta> Points { get; set; }
        public List<MapInfoPointMeta> InfoPoints { get; set; }
        public MapBoundsMeta Bounds { get; set; }
    }
}
