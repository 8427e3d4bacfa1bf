/*
 * A serializable float triple that mirrors Unity's Vector3 and converts to and from it one
 * component at a time.
 */
using System;
using UnityEngine;

namespace Traveling.Managers.Map
{
    [Serializable]
    public struct MapVector3Meta
    {
        public MapVector3Meta(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public MapVector3Meta(Vector3 nativeVector3) : this(nativeVector3.x, nativeVector3.y, nativeVector3.z)
        {
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Vector3 ToNativeVector3()
        {
            return new Vector3(X, Y, Z);
        }

        public override string ToString()
        {
            // Prints the components as stored, e.g. [ 1, 2.5, 0 ].
            return $"[ {X}, {Y}, {Z} ]";
        }
    }
}
