/*
 * Keeps values in memory, each stamped with the time it was put. A read returns the stored value
 * only while it is younger than fourteen days, and otherwise returns null as for a missing key.
 * Key matching relies on the key's own Equals and GetHashCode overrides. Put replaces any earlier
 * entry under an equal key and restarts its age.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;

    using Dorleren.Omt.Service.Util;

    public class Cache : ICache
    {
        private readonly TimeSpan m_cacheExpirationTime = TimeSpan.FromDays(14);
        private readonly Dictionary<object, CacheItem<object>> m_values = new Dictionary<object, CacheItem<object>>();

        public object Get(object key)
        {
            // Try get cached value
            if (m_values.TryGetValue(key, out CacheItem<object> cachedResponse))
            {
                // Found entries still pass the age check, so a present but old entry reads the
                // same as an absent one.
                return GetCacheResponse(cachedResponse);
            }

            return null;
        }

        public void Put(object key, object value)
        {
            DateTime now = DateTime.Now;
            m_values[key] = new CacheItem<object>(value, now, null);
        }

        private T GetCacheResponse<T>(CacheItem<T> cachedItem)
        {
            // If expired, ignore it
            if (DateTime.Now - cachedItem.TimeStamp >= m_cacheExpirationTime)
            {
                // T is object for every item this class stores, so this yields null, the same
                // result Get gives for an unknown key.
                return default(T);
            }

            // Rethrow cached exception
            if (cachedItem.Exception != null)
            {
                throw cachedItem.Exception;
            }

            return cachedItem.Response;
        }

        private static readonly Random s_random = new Random();
    }
}
