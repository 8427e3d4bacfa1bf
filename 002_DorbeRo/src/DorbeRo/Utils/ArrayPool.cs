/*
 * Copies a list into an array cached per element type and length, so repeated calls reuse one
 * array.
 */
using System;
using System.Collections.Generic;

namespace DorbeRo.Utils
{
    public static class ArrayPool
    {
        private static readonly Dictionary<string, Array> _arraysMap = new Dictionary<string, Array>();
        public static T[] ToArray<T>(List<T> list)
        {
            // For example, int with 5 elements gives the key "System.Int325".
            var key = typeof(T) + list.Count.ToString();
            if (!_arraysMap.ContainsKey(key))
            {
                _arraysMap.Add(key, new T[list.Count]);
            }

            var array = (T[])_arraysMap[key];
            list.CopyTo(array, 0);
            return array;
        }
    }
}
