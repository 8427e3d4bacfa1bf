/*
 * Wraps a value that already exists as a result that is finished from the start. The constructor
 * sets IsCompleted to true, and the COMPLETE accessors ignore any handler, so subscribers are
 * never stored or called. The generic class also implements the non-generic interface explicitly
 * and hands out its typed Result as an object.
 */
using System;

namespace Match2.Async
{
    using global::Async;
    public class AsyncResult : IAsyncResult
    {
        public AsyncResult(object result, bool isError = false)
        {
            Result = result;
            // Completion is fixed at construction, which is why the COMPLETE accessors below can
            // discard handlers.
            IsCompleted = true;
            IsError = isError;
        }

        public virtual event Action<IAsyncResult> COMPLETE
        {
            add { }
            remove { }
        }

        public virtual object Result { get; private set; }

        public virtual bool IsCompleted { get; private set; }

        public virtual bool IsError { get; private set; }
    }

    public class AsyncResult<T> : IAsyncResult<T>
    {
        public AsyncResult(T result, bool isError = false)
        {
            Result = result;
            IsCompleted = true;
            IsError = isError;
        }

        event Action<IAsyncResult> IAsyncResult.COMPLETE
        {
            add { }
            remove { }
        }

        public virtual event Action<IAsyncResult<T>> COMPLETE
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The explicit implementation returns the typed Result boxed as object, so non-generic
        /// callers see the same value.
        /// </summary>
        object IAsyncResult.Result
        {
            get
            {
                return Result;
            }
        }

        public virtual T Result { get; private set; }

        public virtual bool IsCompleted { get; private set; }

        public virtual bool IsError { get; private set; }
    }
}
