/*
 * Wraps a lazy sequence so each enumeration runs while holding the shared MtpSemaphoreSlim. Each
 * enumeration takes the semaphore before its first item and gives it back when it ends.
 */
using System.Collections;
using System.Collections.Generic;

namespace DeviceManagement.WinMtp.Util
{
    /// <summary>
    /// Holds the device semaphore for as long as the lazy sequence is being enumerated.
    /// </summary>
    internal sealed class LockingEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerable<T> _source;
        private readonly MtpSemaphoreSlim _semaphore;

        public LockingEnumerable(IEnumerable<T> source, MtpSemaphoreSlim semaphore)
        {
            _source = source;
            _semaphore = semaphore;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // As an iterator, this waits on the first MoveNext, not when GetEnumerator is called,
            // and it blocks the calling thread. The finally runs when enumeration finishes,
            // throws, or the enumerator is disposed, including after a foreach break.
            _semaphore.WaitAsync().Wait();
            try
            {
                foreach (var item in _source)
                {
                    yield return item;
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
