/*
 * Typed variant whose Result and COMPLETE hide the untyped members of the base interface.
 */
using System;


namespace Async
{
  public interface IAsyncResult<T> : IAsyncResult
  {
    new T Result
    {
      get;
    }


    new event Action<IAsyncResult<T>> COMPLETE;
  }
}
