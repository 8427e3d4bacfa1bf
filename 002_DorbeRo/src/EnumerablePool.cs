/*
 * Static entry points that hand out pooled enumerable wrappers for arrays, lists and read-only
 * collections by forwarding to per-type generic pools.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class EnumerablePool{
    public static void Process(object item){
    }

    public static IEnumerable<T> Enumerator<T>(T[] list){
        return EnumerableArrayPool<T>.Pop(list);
    }

    public static IEnumerable<T> Enumerator<T>(List<T> list){
        return EnumerableListPool<T>.Pop(list);
    }

    public static IEnumerable<T> Enumerator<T>(ReadOnlyCollection<T> list){
        return EnumerableReadOnlyCollectionPool<T>.Pop(list);
    }

    /// <summary>
    /// The argument must be a wrapper from the List overload of Enumerator, because it is cast to
    /// that pool's Enumerable type and any other object makes the cast throw.
    /// </summary>
    public static void PushList<T>(IEnumerable list){
        EnumerableListPool<T>.Push((EnumerableListPool<T>.Enumerable)list);
    }
}
