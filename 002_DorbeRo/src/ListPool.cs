/*
 * Recycles List<T> instances through one static stack per element type. Pop hands back a stored
 * list or creates one, and Push clears a list and stores it for reuse. The non-generic ListPool
 * class only forwards to ListPool<T>. A caller must stop using a list once it is pushed, because
 * it is cleared and may be given to another caller.
 */
using System.Collections.Generic;

public class ListPool{
    public static List<T> Pop<T>(){
        return ListPool<T>.Pop();
    }

    public static List<T> Pop<T>(int capacity){
        return ListPool<T>.Pop(capacity);
    }

    public static List<T> Pop<T>(IEnumerable<T> value){
        return ListPool<T>.Pop(value);
    }

    public static void Push<T>(List<T> list){
        ListPool<T>.Push(list);
    }

    public static IEnumerable<T> Enumerable<T>(List<T> list){
        return EnumerableListPool<T>.Pop(list);
    }
}

public class ListPool<T>{
    /// <summary>
    /// One stack exists per closed generic type, so lists of int and lists of string never mix.
    /// </summary>
    private static readonly Stack<List<T>> Stack = new Stack<List<T>>(8);

    public static List<T> Pop(){
        return PopList();
    }

    public static List<T> Pop(int capacity){
        return PopList(capacity);
    }

    public static List<T> Pop(IEnumerable<T> value){
        var list = PopList();
        list.AddRange(value);
        return list;
    }

    public static void Push(List<T> list){
        if (list == null){
            return;
        }

        PushList(list);
    }

    private static List<T> PopList(){
        // An empty pool creates a new list with capacity 8, the same starting size as the stack.
        return Stack.Count == 0 ? new List<T>(8) : Stack.Pop();
    }

    private static List<T> PopList(int capacity){
        if (Stack.Count == 0){
            return new List<T>(capacity);
        }

        var list = Stack.Pop();
        // Capacity only grows: a pooled list of capacity 16 asked for 8 keeps 16, and one of
        // capacity 4 asked for 8 is raised to 8.
        if (list.Capacity < capacity){
            list.Capacity = capacity;
        }

        return list;
    }

    private static void PushList(List<T> list){
        list.Clear();
        // The Contains check keeps a list that is pushed twice from being stored twice and later
        // handed to two callers; it scans the whole stack on each push.
        if (!Stack.Contains(list)){
            Stack.Push(list);
        }
    }
}
