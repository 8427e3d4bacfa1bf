/*
 * Keeps a per-type stack of arrays for reuse. Pop hands out a pooled array or a new one, and Push
 * returns an array unless it is null or already pooled; contents are never cleared.
 */
using System;
using System.Collections.Generic;

namespace DorbeRo.Utils
{
    public static class ArrayPool<T>
    {
        private static readonly Stack<T[]> Stack = new Stack<T[]>(8);

        public static T[] Pop()
        {
            return PopArray();
        }

        public static T[] Pop(int capacity)
        {
            return PopArray(capacity);
        }

        public static void Push(T[] list)
        {
            if (list == null)
                return;
            PushArray(list);
        }

        private static T[] PopArray()
        {
            // With an empty pool, the parameterless Pop returns a new 8-element array.
            if (Stack.Count == 0)
                return new T[8];
            return Stack.Pop();
        }

        private static T[] PopArray(int capacity)
        {
            if (Stack.Count == 0)
                return new T[capacity];
            var array = Stack.Pop();
            // Array.Resize copies into a new array of the requested length, so when lengths differ
            // the pooled instance is replaced rather than reused.
            if (array.Length != capacity)
                Array.Resize(ref array, capacity);
            return array;
        }

        private static void PushArray(T[] list)
        {
            if (Stack.Contains(list))
                return;
            Stack.Push(list);
        }
    }
}
