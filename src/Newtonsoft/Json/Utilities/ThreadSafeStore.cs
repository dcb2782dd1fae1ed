/*
 * Caches one value per key, built by the creator function on the first request and reused after
 * that. Reads use the dictionary without a lock. Writes copy it under the lock, add the new key
 * and swap the copy in, so a reader never sees a dictionary that is being changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
                return AddValue(key);

            TValue value;
            if (!_store.TryGetValue(key, out value))
                return AddValue(key);

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads may both build a value for one
            // key; only the first one stored is kept, and both callers get it back.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    // double check locking
                    TValue checkValue;
                    if (_store.TryGetValue(key, out checkValue))
                        return checkValue;

                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;

                    _store = newStore;
                }

                return value;
            }
        }
    }
}
