/*
 * Stores a bounding box as a serializable center and size pair and converts it to and from Unity's
 * Bounds. ToNativeBounds rebuilds the box from those two vectors, so its extents come out as half
 * the stored size.
 */
using System;
using UnityEngine;

namespace Traveling.Managers.Map
{
    [Serializable]
    public struct MapBoundsMeta
    {
        public MapBoundsMeta(Vector3 center, Vector3 size)
        {
            Center = new MapVector3Meta(center);
            Size = new MapVector3Meta(size);
        }

        public MapBoundsMeta(Bounds nativeBounds) : this(nativeBounds.center, nativeBounds.size)
        {
            
        }

        public MapVector3Meta Center { get; set; }
        public MapVector3Meta Size { get; set; }

        public Bounds ToNativeBounds()
        {
            return new Bounds(Center.ToNativeVector3(), Size.ToNativeVector3());
        }

        public override string ToString()
        {
            // Prints the stored components as they are, e.g. Center [ 0, 5, 0 ] Size [ 2, 10, 2 ].
            return $"Center [ {Center.X}, {Center.Y}, {Center.Z} ] Size [ {Size.X}, {Size.Y}, {Size.Z} ]";
        }
    }
}
