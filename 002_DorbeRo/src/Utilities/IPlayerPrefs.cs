/*
 * Key-value preferences: a typed Get that falls back to a default, asynchronous set and get, Has,
 * Clear, and a Delete that returns a bool.
 */
using UnityEngine;

namespace Utilities
{
    public interface IPlayerPrefs
    {
        void SetAsync(string key, object value);
        bool Has(string key);
        void Clear();
        bool Delete(string key);
        T Get<T>(string key, T defaultValue = default(T));
        IPrefsGetAsyncResult<T> GetAsync<T>(string key, T defaultValue);
    }
}
