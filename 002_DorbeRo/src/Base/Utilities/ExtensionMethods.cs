/*
 * Adds two LINQ-style helpers: picking a random element and keeping only the last elements of a
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Base.Utilities
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Получить элемент случайно из массива.
        /// </summary>
        /// <param name="collection">массив.</param>
        /// <typeparam name="T">тип элемента.</typeparam>
        /// <returns>случайный элемент.</returns>
        public static T GetRandom<T>(this IEnumerable<T> collection)
        {
            // The sequence is enumerated by Count and again by ElementAt. Random.Range with ints
            // excludes the upper bound, so the index is 0..count-1, and an empty sequence gives
            // default(T).
            var count = collection.Count();
            return count != 0 ? collection.ElementAt(UnityEngine.Random.Range(0, count)) : default(T);
        }

        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, Int32 count)
        {
            if (source == null) 
            {
                throw new ArgumentNullException("source");
            }
 
            // Holds at most count items: for [1,2,3,4] with count 2 the result is [3,4], and a
            // count of 0 or less leaves it empty. The source is read at call time, so a null
            // source throws right away.
            Queue<T> queue = new Queue<T>();

            foreach(var item in source)
            {
                queue.Enqueue(item);
                
                if (queue.Count > count)
                {
                    queue.Dequeue();
                }
            }
            return queue;
        }
    }
}
