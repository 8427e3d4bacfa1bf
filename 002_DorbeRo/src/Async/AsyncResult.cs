using MVC.Extensions;
using System;
using Injection;
using MVC;

namespace Async
{
	/// <summary>
	/// <para>
	/// Результат асинхронного задания, не возвращающего значение.
	/// </para>
	/// </summary>
	/// <seealso cref="IAsyncResult" />
    public class AsyncResult : IAsyncResult
    {
        #region Constructors

        /// <summary>
        /// The result is complete as soon as it is built, so there is never anything to wait for.
        /// </summary>
        public AsyncResult (object result, bool isError = false)
        {
            Result = result;
            IsCompleted = true;
            IsError = isError;
        }

        #endregion Constructors

        #region Properties

        //---------------------------------------------------------------------

        /// <summary>
        /// <para>
        /// Событие, которое сработает, когда задание будет завершено.
        /// </para>
        /// </summary>
        public virtual event Action<IAsyncResult> COMPLETE 
        { 
            // Subscribing is ignored, so handlers are never called. Callers must check IsCompleted
            // instead of waiting for the event.
            add { } 
            remove { } 
        }

        /// <summary>
        /// <para>
        /// Результат асинхронного задания.
        /// </para>
        /// </summary>
        public virtual object Result { get; private set; }

        /// <summary>
        /// <para>
        /// Завершенно ли асинхронное задание.
        /// </para>
        /// </summary>
        public virtual bool IsCompleted { get; private set; }

        /// <summary>
        /// <para>
        /// Было ли асинхронное задание завершенно с ошибкой.
        /// </para>
        /// </summary>
        public virtual bool IsError { get; private set; }

        #endregion Properties
    }

    //---------------------------------------------------------------------
    //---------------------------------------------------------------------

    /// <summary>
    /// <para>
    /// Результат асинхронного задачи, возвращающего значение.
    /// </para>
    /// </summary>
    /// <typeparam name="T">Тип значения, возвращаемого задачей.</typeparam>
    /// <seealso cref="IAsyncResult" />
    /// <seealso cref="IAsyncResult{T}" />
    public class AsyncResult<T> : IAsyncResult<T>, IAsyncResult
    {
        #region Constructors

        /// <summary>
        /// The result is already complete when it is built, and carries a typed value.
        /// </summary>
        public AsyncResult (T result, bool isError = false)
        {
            Result      = result;
            IsCompleted = true;
            IsError     = isError;
        }

        #endregion Constructors

        #region Properties

        //---------------------------------------------------------------------

        event Action<IAsyncResult> IAsyncResult.COMPLETE { add { } remove { } }

        /// <summary>
        /// <para>
        /// Событие, которое сработает, когда задание будет завершено.
        /// </para>
        /// </summary>
        public virtual event Action<IAsyncResult<T>> COMPLETE { add { } remove { } }

        /// <summary>
        /// The untyped interface returns the typed Result, boxing it for value types.
        /// </summary>
        object IAsyncResult.Result { get { return Result; } }

        /// <summary>
        /// <para>
        /// Результат асинхронного задания.
        /// </para>
        /// </summary>
        public virtual T Result { get; private set; }

        /// <summary>
        /// <para>
        /// Завершенно ли асинхронное задание.
        /// </para>
        /// </summary>
        public virtual bool IsCompleted { get; private set; }

        /// <summary>
        /// <para>
        /// Было ли асинхронное задание завершенно с ошибкой.
        /// </para>
        /// </summary>
        public virtual bool IsError { get; private set; }

        #endregion Properties
    }
}
