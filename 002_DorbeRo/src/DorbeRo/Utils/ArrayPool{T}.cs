using System;
using System.Collections.Generic;

namespace DorbeRo.Utils
{
    /// <summary>
    /// Per-type stack of reusable arrays.
    /// </summary>
    public static class ArrayPool<T>
    {
        private static readonly Stack<T[]> Stack = new Stack<T[]>(8);

        public static T[] Pop()
        {
            return ArrayPool<T>.PopArray();
        }

        /// <summary>
        /// A pooled array of another length is resized, which gives a new array rather than the
        /// pooled one.
        /// </summary>
        public static T[] Pop(int capacity)
        {
            return ArrayPool<T>.PopArray(capacity);
        }

        public static void Push(T[] list)
        {
            if (list == null)
                return;
            ArrayPool<T>.PushArray(list);
        }

        private static T[] PopArray()
        {
            if (ArrayPool<T>.Stack.Count == 0)
                return new T[8];
            return ArrayPool<T>.Stack.Pop();
        }

        private static T[] PopArray(int capacity)
        {
            if (ArrayPool<T>.Stack.Count == 0)
                return new T[capacity];
            var obj = ArrayPool<T>.Stack.Pop();
            if (obj.Length != capacity)
                Array.Resize(ref obj, capacity);
            return obj;
        }

        /// <summary>
        /// Arrays already in the stack are skipped so no array can be handed out twice; the check
        /// scans the whole stack.
        /// </summary>
        private static void PushArray(T[] list)
        {
            if (ArrayPool<T>.Stack.Contains(list))
                return;
            ArrayPool<T>.Stack.Push(list);
        }
    }
}
