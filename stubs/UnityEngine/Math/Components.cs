// Stand-in helper for the Unity math structs (no Unity type): their indexers and their printed form, written once.
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Components
    {
        /// <summary>The index-th of count fields of one type that a struct declares one after another from first (x, y, z, w or r, g, b, a), as its indexer reads and writes them.</summary>
        internal static ref T At<T>(ref T first, int index, int count, string type) where T : unmanaged
        {
            if ((uint)index >= (uint)count) throw new IndexOutOfRangeException("Invalid " + type + " index(" + index + ")!");
            return ref Unsafe.Add(ref first, index);
        }

        /// <summary>"prefix(a, b, ...)", each value in the format given and the invariant culture, as Unity prints its vectors and colours.</summary>
        internal static string Print(string prefix, string format, params IFormattable[] values) =>
            prefix + "(" + string.Join(", ", Array.ConvertAll(values, v => v.ToString(format, CultureInfo.InvariantCulture))) + ")";
    }
}
