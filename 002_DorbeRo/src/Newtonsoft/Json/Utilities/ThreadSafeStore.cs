/*
 * Caches one value per key, produced on first request by a creator function. Reads check the
 * current dictionary without locking. Inserts take a lock, and every insert after the first builds
 * a copied dictionary and swaps the reference in, so a dictionary a reader already holds is not
 * changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>{
        private Dictionary<TKey, TValue> _store;
        private readonly Func<TKey, TValue> _creator;
        private readonly object _lock = new object();

        public ThreadSafeStore(Func<TKey, TValue> creator){
            if (creator == null){
                throw new ArgumentNullException(nameof(creator));
            }

            _creator = creator;
        }

        public TValue Get(TKey key){
            return _store == null ? AddValue(key) : (!_store.TryGetValue(key, out var tValue) ? AddValue(key) : tValue);
        }

        private TValue AddValue(TKey key){
            // The creator runs outside the lock, so two threads may both build a value for one
            // key; the first one stored is returned to both, and the other is dropped.
            var tValue = _creator(key);
            lock (_lock){
                if (_store == null){
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = tValue;
                }
                else{
                    if (_store.TryGetValue(key, out var tValue2)){
                        return tValue2;
                    }

                    // Copying, rather than adding to the live dictionary, keeps readers that are
                    // running TryGetValue away from a dictionary that is being changed.
                    var dictionary = new Dictionary<TKey, TValue>(_store);
                    dictionary[key] = tValue;
                    _store = dictionary;
                }

                return tValue;
            }
        }
    }
}
