using System;
using System.Collections;
using System.Collections.Generic;


    /// <summary>
    /// Handler list where removal leaves a null slot instead of shifting items. The list can
    /// therefore change while Invoke walks it by index. _count is the number of live entries.
    /// </summary>
    public abstract class BaseOneListener<T> : IEnumerable<T> where T : class
    {
        protected int _count = 0;
        protected readonly List<T> _list = new List<T>();

        public void Add(T action)
        {
            int index = _list.IndexOf(action);

            // add item
            if (index == -1)
            {
                _list.Add(action);
                ++_count;
            }
            // update item, move it to the end
            else if (_count != 1)
            {
                // The old slot is nulled and the handler is appended; _count stays unchanged.
                _list[index] = null;
                _list.Add(action);
            }
        }

        public void Remove(T action)
        {
            int index = _list.IndexOf(action);

            if (index != -1)
            {
                // Nulled, not removed, so indices stay valid during an Invoke in progress.
                // Removing a handler that is not present does nothing.
                _list[index] = null;
                --_count;
            }
        }

        public void RemoveAll()
        {
            _list.Clear();
            _count = 0;
        }

        /// <summary>
        /// Looks at the raw list, which may include null slots.
        /// </summary>
        public bool Contains(T action)
        {
            return _list.Contains(action);
        }

        public int Count
        {
            get { return _count; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Yields the raw list, including null slots left by Remove.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>
    /// Класс <see cref="OneListener"/> реализует функциональность подписки и отписки на <see cref="Action"/>, без параметров.
    /// </summary>
    public sealed class OneListener : BaseOneListener<Action>
    {
        /// <summary>
        /// Запуск события.
        /// </summary>
        public void Invoke()
        {
            if (_count == 0)
                return;

            // The bound is the count taken at the start, so handlers added during the call wait
            // until the next Invoke. Min stops the loop if RemoveAll empties the list mid-call.
            for (int i = _list.Count, d = 0; d < Math.Min(i, _list.Count); d++)
            {
                var action = _list[d];
                if (action != null)
                    action();
            }

            // Equal counts mean there are no null slots to clear.
            if (_count == _list.Count)
                return;

            // Null slots are cleared back to front, so the indices still to visit stay valid. For
            // example, [A, null, B] with a count of 2 becomes [A, B].
            for (int i = _list.Count - 1; i >= 0; i--)
            {
                if (_list[i] == null)
                    _list.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Класс <see cref="OneListener{T}"/> реализует функциональность подписки и отписки на <see cref="Action{T}"/>, с параметрами <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">Параметр, передаваемый обработчику события при вызове события.</typeparam>
    public sealed class OneListener<T> : BaseOneListener<Action<T>>
    {
        /// <summary>
        /// Запуск события.
        /// </summary>
        /// <param name="value">Передаваемый параметр.</param>
        public void Invoke(T value)
        {
            if (_count == 0)
                return;

            for (int i = _list.Count, d = 0; d < Math.Min(i, _list.Count); d++)
            {
                var action = _list[d];
                if (action != null)
                    action(value);
            }

            if (_count == _list.Count)
                return;

            for (int i = _list.Count - 1; i >= 0; i--)
            {
                if (_list[i] == null)
                    _list.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Класс <see cref="OneListener{T1, T2}"/> реализует функциональность подписки и отписки на <see cref="Action{T1, T2}"/>, с параметрами <typeparamref name="T1"/> и <typeparamref name="T2"/>.
    /// </summary>
    /// <typeparam name="T1">Первый параметр, передаваемый обработчику события при вызове события.</typeparam>
    /// <typeparam name="T2">Второй параметр, передаваемый обработчику события при вызове события.</typeparam>
    public sealed class OneListener<T1, T2> : BaseOneListener<Action<T1, T2>>
    {
        /// <summary>
        /// Запуск события.
        /// </summary>
        /// <param name="value1">Первый передаваемый параметр.</param>
        /// <param name="value2">Второй передаваемый параметр.</param>
        public void Invoke(T1 value1, T2 value2)
        {
            if (_count == 0)
                return;

            for (int i = _list.Count, d = 0; d < Math.Min(i, _list.Count); d++)
            {
                var action = _list[d];
                if (action != null)
                    action(value1, value2);
            }

            if (_count == _list.Count)
                return;

            for (int i = _list.Count - 1; i >= 0; i--)
            {
                if (_list[i] == null)
                    _list.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Класс <see cref="OneListener{T1, T2, T3}"/> реализует функциональность подписки и отписки на <see cref="Action{T1, T2, T3}"/>, с параметрами <typeparamref name="T1"/>, <typeparamref name="T2"/>, <typeparamref name="T3"/>.
    /// </summary>
    /// <typeparam name="T1">Первый параметр, передаваемый обработчику события при вызове события.</typeparam>
    /// <typeparam name="T2">Второй параметр, передаваемый обработчику события при вызове события.</typeparam>
    /// <typeparam name="T3">Третий параметр, передаваемый обработчику события при вызове события.</typeparam>
    public sealed class OneListener<T1, T2, T3> : BaseOneListener<Action<T1, T2, T3>>
    {
        /// <summary>
        /// Запуск события.
        /// </summary>
        /// <param name="value1">Первый передаваемый параметр.</param>
        /// <param name="value2">Второй передаваемый параметр.</param>
        /// <param name="value3">Третий передаваемый параметр.</param>
        public void Invoke(T1 value1, T2 value2, T3 value3)
        {
            if (_count == 0)
                return;

            for (int i = _list.Count, d = 0; d < Math.Min(i, _list.Count); d++)
            {
                var action = _list[d];
                if (action != null)
                    action(value1, value2, value3);
            }

            if (_count == _list.Count)
                return;

            for (int i = _list.Count - 1; i >= 0; i--)
            {
                if (_list[i] == null)
                    _list.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Класс <see cref="OneListener{T1, T2, T3, T4}"/> реализует функциональность подписки и отписки на <see cref="Action{T1, T2, T3, T4}"/>, с параметрами <typeparamref name="T1"/>, <typeparamref name="T2"/>, <typeparamref name="T3"/>, <typeparamref name="T4"/>.
    /// </summary>
    /// <typeparam name="T1">Первый параметр, передаваемый обработчику события при вызове события.</typeparam>
    /// <typeparam name="T2">Второй параметр, передаваемый обработчику события при вызове события.</typeparam>
    /// <typeparam name="T3">Третий параметр, передаваемый обработчику события при вызове события.</typeparam>
    /// <typeparam name="T4">Четвертый параметр, передаваемый обработчику события при вызове события.</typeparam>
    public sealed class OneListener<T1, T2, T3, T4> : BaseOneListener<Action<T1, T2, T3, T4>>
    {
        /// <summary>
        /// Запуск события.
        /// </summary>
        /// <param name="value1">Первый передаваемый параметр.</param>
        /// <param name="value2">Второй передаваемый параметр.</param>
        /// <param name="value3">Третий передаваемый параметр.</param>
        /// <param name="value4">Чеуртый передаваемый параметр.</param>
        public void Invoke(T1 value1, T2 value2, T3 value3, T4 value4)
        {
            if (_count == 0)
                return;

            for (int i = _list.Count, d = 0; d < Math.Min(i, _list.Count); d++)
            {
                var action = _list[d];
                if (action != null)
                    action(value1, value2, value3, value4);
            }

            if (_count == _list.Count)
                return;

            for (int i = _list.Count - 1; i >= 0; i--)
            {
                if (_list[i] == null)
                    _list.RemoveAt(i);
            }
        }
    }
