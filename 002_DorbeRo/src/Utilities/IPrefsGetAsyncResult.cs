/*
 * A pending typed read: check IsCompleted and Result, or subscribe to Completed.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Utilities
{ 
    public interface IPrefsGetAsyncResult<T>
    {
        event Action<T> Completed;
        T Result { get; }
        bool IsCompleted { get; }
    }
}
