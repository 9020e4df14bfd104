/*
 * Extends IProducerConsumerCollection with queue operations and WhenFrontAsync. WhenFrontAsync
 * returns a task for a given item, and its overloads add a two-argument comparer, a cancellation
 * token, or both.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Util
{
    public interface IObservableConcurrentQueue<T> : IProducerConsumerCollection<T>
    {
        Task WhenFrontAsync(T item);
        Task WhenFrontAsync(T item, System.Threading.CancellationToken token);
        Task WhenFrontAsync(T item, Func<T, T, bool> comparer);
        Task WhenFrontAsync(T item, Func<T, T, bool> comparer, System.Threading.CancellationToken token);

        void Enqueue(T item);

        bool TryDequeue(out T result);

        bool TryPeek(out T result);  
    }
}
