/*
 * Contract for an asynchronous operation: its untyped result, completion and error flags, and a
 * COMPLETE event.
 */
using System;


namespace Async
{
  public interface IAsyncResult
  {
    event Action<IAsyncResult> COMPLETE;

    object Result
    {
      get;
    }


    bool IsCompleted
    {
      get;
    }


    bool IsError
    {
      get;
    }
  }
}
