using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

// ReSharper disable once CheckNamespace
namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Asynchronous friendly locker that hands out one exclusive lock per object.
    /// </summary>
    class Locker
    {
        /// <summary>
        /// Guards the dictionary so two callers never create separate semaphores for one object.
        /// </summary>
        private readonly SemaphoreSlim _lockCreationSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Entries are never removed, so every object ever locked stays referenced here.
        /// </summary>
        private readonly Dictionary<object, SemaphoreSlim> _locks = new Dictionary<object, SemaphoreSlim>();

        /// <summary>
        /// Call this function to lock the instanced object asynchronously via await
        /// <code>
        ///try
        /// {
        ///     using (await locker.LockAsync(obj))
        ///     {
        ///           ... code ...
        ///     }
        /// }
        /// catch (Exception ex)
        /// </code>
        /// 
        /// </summary>
        /// <param name="obj"> pointer to object to lock to get exclusive lock on</param>
        public async Task<IDisposable> LockAsync(object obj)
        {
            // A null key cannot go in the dictionary, so it is rejected up front.
            if (obj == null)
            {
                throw new InvalidOperationException();
            }

            await _lockCreationSemaphore.WaitAsync();
            if (!_locks.ContainsKey(obj))
            {
                _locks[obj] = new SemaphoreSlim(1);
            }
            var semaphore = _locks[obj];
            // The wait is started before releasing the creation semaphore but awaited after, so a
            // caller blocked on one object does not hold up locks on others.
            var ws = semaphore.WaitAsync();
            _lockCreationSemaphore.Release();
            await ws;
            return new Lock(semaphore);
        }


        /// <summary>
        /// Releasing via Dispose lets callers free the lock with a using block; disposing twice
        /// releases twice.
        /// </summary>
        private struct Lock : IDisposable
        {
            private readonly SemaphoreSlim _semaphore;

            public Lock(SemaphoreSlim semaphore)
            {
                _semaphore = semaphore;
            }

            public void Dispose()
            {
                _semaphore.Release();
            }
        }
    }
}
