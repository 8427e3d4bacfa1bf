/*
 * Wraps an array, List<T> or ReadOnlyCollection<T> as an IEnumerable<T>. The wrappers come from a
 * static stack for each type and are reused, so repeated foreach loops need not allocate. Pop
 * takes a wrapper from the stack, or builds one, and points it at the collection with its index
 * reset. Each wrapper owns a single enumerator and returns that same instance on every
 * GetEnumerator call, so a wrapper supports one pass at a time. The enumerator pushes its wrapper
 * back onto the stack when MoveNext runs past the end, so only loops that finish return it for
 * reuse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class EnumerableArrayPool<T>
{
    /// <summary>
    /// The enumerator is created once, here, and lives as long as the wrapper.
    /// </summary>
    public class Enumerable : IEnumerable, IEnumerable<T>
    {
        readonly Enumerator _enumerator;

        public Enumerable()
        {
            _enumerator = new Enumerator(this);
        }

        /// <summary>
        /// Resetting before retargeting makes the next pass start at the first element, even if the
        /// previous pass stopped early.
        /// </summary>
        public Enumerable SetTarget(T[] list)
        {
            _enumerator.Reset();
            _enumerator.SetTarget(list);
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator() => _enumerator;

        public IEnumerator<T> GetEnumerator() => _enumerator;
    }

    /// <summary>
    /// _index counts the elements already yielded, running from 0 to Length, so Current reads one
    /// slot behind it.
    /// </summary>
    public class Enumerator : IEnumerator<T>
    {
        readonly Enumerable _enumerable;
        int _index;
        T[] _list;

        public Enumerator(Enumerable enumerable) =>
            _enumerable = enumerable;

        /// <summary>
        /// For a 3-element array, calls made with _index at 0, 1 and 2 return true and move it to
        /// 1, 2 and 3. The fourth call finds 3 not below 3 and ends the pass. An empty array ends
        /// on the first call.
        /// </summary>
        public bool MoveNext()
        {
            if (_index >= 0 && _index < _list.Length)
            {
                ++_index;
                return true;
            }

            // The wrapper is returned here, not in Dispose, so reuse depends on reaching the end.
            // Dispose then drops the collection reference so the pooled wrapper does not hold on
            // to it.
            Push(_enumerable);
            Dispose();

            return false;
        }

        public void Reset() => _index = 0;

        /// <summary>
        /// Valid only after MoveNext has returned true; with _index at 0 it would read index -1.
        /// </summary>
        public T Current => _list[_index - 1];

        object IEnumerator.Current => _list[_index - 1];

        /// <summary>
        /// foreach also calls this after the loop. It clears the target, which SetTarget restores
        /// on the next Pop.
        /// </summary>
        public void Dispose()
        {
            _list = null;
            _index = 0;
        }

        public void SetTarget(T[] list) => _list = list;

    }

    /// <summary>
    /// The field is static inside a generic class, so each element type T gets its own stack.
    /// </summary>
    readonly static Stack<Enumerable> Stack = new Stack<Enumerable>();

    /// <summary>
    /// Returns the wrapper typed as IEnumerable&lt;T&gt;. Callers just enumerate it, because the
    /// enumerator pushes it back itself.
    /// </summary>
    public static IEnumerable<T> Pop(T[] list)
    {
        if (Stack.Count > 0)
        {
            var enumerable = Stack.Pop();
            enumerable.SetTarget(list);
            return enumerable;
        }
        else
        {
            var enumerable = new Enumerable();
            return enumerable.SetTarget(list);
        }
    }

    static void Push(Enumerable enumerable) =>
        Stack.Push(enumerable);
}

/// <summary>
/// Same scheme as the array pool. MoveNext reads the list's Count each time, so the bound follows
/// the list as it is at that moment.
/// </summary>
public class EnumerableListPool<T>
{
    public class Enumerable : IEnumerable, IEnumerable<T>
    {
        readonly Enumerator _enumerator;

        public Enumerable()
        {
            _enumerator = new Enumerator(this);
        }

        public Enumerable SetTarget(List<T> list)
        {
            _enumerator.Reset();
            _enumerator.SetTarget(list);
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator() => _enumerator;

        public IEnumerator<T> GetEnumerator() => _enumerator;
    }

    public class Enumerator : IEnumerator<T>
    {
        readonly Enumerable _enumerable;
        int _index;
        List<T> _list;

        public Enumerator(Enumerable enumerable) =>
            _enumerable = enumerable;

        public bool MoveNext()
        {
            if (_index >= 0 && _index < _list.Count)
            {
                ++_index;
                return true;
            }

            Push(_enumerable);
            Dispose();

            return false;
        }

        public void Reset() => _index = 0;

        public T Current => _list[_index - 1];

        object IEnumerator.Current => _list[_index - 1];

        public void Dispose()
        {
            _list = null;
            _index = 0;
        }

        public void SetTarget(List<T> list) => _list = list;
    }

    readonly static Stack<Enumerable> Stack = new Stack<Enumerable>();

    public static IEnumerable<T> Pop(List<T> list)
    {
        if (Stack.Count > 0)
        {
            var enumerable = Stack.Pop();
            enumerable.SetTarget(list);
            return enumerable;
        }
        else
        {
            var enumerable = new Enumerable();
            return enumerable.SetTarget(list);
        }
    }

    /// <summary>
    /// Unlike in the other two pools, Push is public here, so outside code can return a wrapper to
    /// this stack.
    /// </summary>
    public static void Push(Enumerable enumerable) =>
        Stack.Push(enumerable);
}

/// <summary>
/// Same scheme again, over a ReadOnlyCollection&lt;T&gt; and bounded by its Count.
/// </summary>
public class EnumerableReadOnlyCollectionPool<T>
{

    public class Enumerable : IEnumerable, IEnumerable<T>
    {
        readonly Enumerator _enumerator;

        public Enumerable()
        {
            _enumerator = new Enumerator(this);
        }

        public Enumerable SetTarget(ReadOnlyCollection<T> list)
        {
            _enumerator.Reset();
            _enumerator.SetTarget(list);
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator() => _enumerator;

        public IEnumerator<T> GetEnumerator() => _enumerator;
    }

    public class Enumerator : IEnumerator<T>
    {
        readonly Enumerable _enumerable;
        int _index;
        ReadOnlyCollection<T> _list;

        public Enumerator(Enumerable enumerable) =>
            _enumerable = enumerable;

        public bool MoveNext()
        {
            if (_index >= 0 && _index < _list.Count)
            {
                ++_index;
                return true;
            }

            Push(_enumerable);
            Dispose();

            return false;
        }

        public void Reset() => _index = 0;

        public T Current => _list[_index - 1];

        object IEnumerator.Current => _list[_index - 1];

        public void Dispose()
        {
            _list = null;
            _index = 0;
        }

        public void SetTarget(ReadOnlyCollection<T> list) => _list = list;
    }

    static readonly Stack<Enumerable> Stack = new Stack<Enumerable>();

    public static IEnumerable<T> Pop(ReadOnlyCollection<T> list)
    {
        if (Stack.Count > 0)
        {
            var enumerable = Stack.Pop();
            enumerable.SetTarget(list);
            return enumerable;
        }
        else
        {
            var enumerable = new Enumerable();
            return enumerable.SetTarget(list);
        }
    }

    static void Push(Enumerable enumerable) =>
        Stack.Push(enumerable);
}
