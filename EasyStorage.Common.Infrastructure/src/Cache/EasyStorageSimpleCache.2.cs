using System;
using System.Collections.Generic;

namespace EasyStorage.Common.Infrastructure.Cache
{
    /// <summary>
    /// prosty cache trzymający w pamięci referencje do obiektów
    /// jest to tymczasowe rozwiązanie, aby nie zasysać wszystkiego z bazy przy każdym wywołaniu
    /// </summary>
    public class EasyStorageSimpleCache : IEasyStorageMemoryCache
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public bool TryGetValue<T>(string key, out T obj) where T : class
        {
            var result =  _objects.TryGetValue(key, out var resultRaw);

            obj = resultRaw as T;

            return result;
        }

        public void Set<T>(string key, T obj, TimeSpan maxValue, Action<T> onRemoveFromCache = null, bool slidingExpiration = false)
        {
            if (_objects.ContainsKey(key))
            { 
                _objects[key] = obj;

                return;
            }

            _objects.Add(key, obj);
        }

        public void Remove(string key)
        {
            _objects.Remove(key);
        }

        public void ClearCache()
        {
            _objects.Clear();
        }

        
    }
}
