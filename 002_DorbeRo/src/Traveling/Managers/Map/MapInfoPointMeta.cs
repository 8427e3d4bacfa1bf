/*
 * Describes one info point: the level number that opens it, its fact strings, its bounds and its
 * collision outline points. The copy constructor builds a new Facts list holding the same strings,
 * and Bounds, a struct, is copied by value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traveling.Managers.Map
{
    [Serializable]
    public class MapInfoPointMeta : IMapEpisodeItemMeta
    {
        public MapInfoPointMeta()
        {
        }

        public MapInfoPointMeta(MapInfoPointMeta other)
        {
            Id = other.Id;
            OpenLevelNumber = other.OpenLevelNumber;
            Facts = new List<string>(other.Facts);
            Bounds = other.Bounds;
            CollisionShapePoints = other.CollisionShapePoints;
        }

        public string Id { get; set; }
        public int OpenLevelNumber { get; set; }
        public List<string> Facts { get; set; }
        public MapBoundsMeta Bounds { get; set; }
        public List<MapVector3Meta> CollisionShapePoints { get; set; }
    }
}
