/*
 * Shares one task per key through an ICache, so repeated requests for the same data reuse a task
 * that is still running or finished well instead of starting another. Each call reads the cache
 * and checks whether the stored task may be reused. Otherwise it runs the factory and stores the
 * new task under the key, replacing the old one. Reuse happens only when the request's cache level
 * is AllowCache.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Dorleren.Omt.Service.Utility;

    public static class CacheTaskExtensions
    {
        public static Task<HttpResponseMessage> GetOrAdd(
            this ICache cache,
            object key,
            ICacheRequest request,
            Func<Task<HttpResponseMessage>> taskFactory)
        {
            Task<HttpResponseMessage> response = cache.Get(key) as Task<HttpResponseMessage>;
            // An HTTP task is reusable while it is still running, or after it completed with a
            // success status code.
            bool validTask = response != null && !response.IsCompleted;
            // Result is read only after RanToCompletion is confirmed, so this check never blocks.
            // A faulted or canceled task, or a 4xx/5xx response, leads to a fresh request.
            bool validResult = response != null && response.Status == TaskStatus.RanToCompletion && response.Result.IsSuccessStatusCode;
            // Any cache level other than AllowCache always bypasses the cached task and issues a new
            // one.
            if (request.CacheLevel == RequestCacheLevel.AllowCache && (validTask || validResult))
            {
                return response;
            }

            response = taskFactory();
            cache.Put(key, response);
            return response;
        }

        public static Task<T> GetOrAdd<T>(
            this ICache cache,
            object key,
            ICacheRequest request,
            Func<Task<T>> taskFactory)
        {
            // The generic form skips the status-code check. Any task not faulted or canceled is
            // reused, whether still running or completed.
            Task<T> response = cache.Get(key) as Task<T>;
            if (response != null && !response.IsFaulted && !response.IsCanceled && request.CacheLevel == RequestCacheLevel.AllowCache)
            {
                return response;
            }

            response = taskFactory();
            // The task is stored before it finishes, so concurrent callers of the same key receive
            // this same task.
            cache.Put(key, response);
            return response;
        }
    }
}
