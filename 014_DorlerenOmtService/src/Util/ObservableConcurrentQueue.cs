/*
 * Keeps items first in, first out in a linked list and lets callers await the moment a chosen item
 * reaches the front. One lock guards both the items and the pending waiters; Enqueue, TryDequeue
 * and WhenFrontAsync each run Notify under it, which completes every waiter whose item matches the
 * front. Cancelling a waiter's token drops the waiter and cancels its task. Reads work on an array
 * copied under the lock, so enumeration sees a snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// A first-in first-out queue whose callers can wait until a given item is at its front.
    /// </summary>
    public class ObservableConcurrentQueue<T> : IObservableConcurrentQueue<T>
    {
        private readonly object m_lock = new object();
        private readonly LinkedList<T> m_items = new LinkedList<T>();
        /// <summary>
        /// Each entry holds the awaited item, the test that compares it with the front, and the
        /// source of the task the caller gets.
        /// </summary>
        private readonly List<Tuple<T, Func<T, T, bool>, TaskCompletionSource<bool>>> m_waiters = new List<Tuple<T, Func<T, T, bool>, TaskCompletionSource<bool>>>();

        public Task WhenFrontAsync(T item) => WhenFrontAsync(item, EqualityComparer<T>.Default.Equals, CancellationToken.None);

        public Task WhenFrontAsync(T item, CancellationToken token) => WhenFrontAsync(item, EqualityComparer<T>.Default.Equals, token);

        public Task WhenFrontAsync(T item, Func<T, T, bool> comparer) => WhenFrontAsync(item, comparer, CancellationToken.None);

        public Task WhenFrontAsync(T item, Func<T, T, bool> comparer, CancellationToken token)
        {
            // Continuations run asynchronously, so code that awaits the task does not run inline
            // while Notify still holds the lock.
            var waiter = Tuple.Create(item, comparer, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously));
            lock (m_lock)
            {
                m_waiters.Add(waiter);
                Notify();
            }

            // A token that is already cancelled runs this callback at once. If the waiter has
            // already completed, Remove finds nothing and TrySetCanceled leaves the finished task
            // as it is.
            token.Register(() =>
            {
                lock (m_lock)
                {
                    m_waiters.Remove(waiter);
                }

                waiter.Item3.TrySetCanceled(token);
            });
            return waiter.Item3.Task;
        }

        public void Enqueue(T item)
        {
            lock (m_lock)
            {
                m_items.AddLast(item);
                Notify();
            }
        }

        public bool TryDequeue(out T result)
        {
            lock (m_lock)
            {
                if (m_items.Count == 0)
                {
                    result = default(T);
                    return false;
                }

                result = m_items.First.Value;
                m_items.RemoveFirst();
                // The next item is now at the front. With [A, B] and a waiter for B, removing A
                // completes that waiter here.
                Notify();
                return true;
            }
        }

        public bool TryPeek(out T result)
        {
            lock (m_lock)
            {
                result = m_items.Count == 0 ? default(T) : m_items.First.Value;
                return m_items.Count != 0;
            }
        }

        // Completes the waiters whose item is now at the front.
        private void Notify()
        {
            if (m_items.Count == 0)
            {
                return;
            }

            var front = m_items.First.Value;
            // ToList copies the matches first, because removing from m_waiters while enumerating
            // it would throw. The front is the comparer's first argument. Every matching waiter
            // completes, so two waiters for equal items finish together.
            foreach (var waiter in m_waiters.Where(w => w.Item2(front, w.Item1)).ToList())
            {
                m_waiters.Remove(waiter);
                waiter.Item3.TrySetResult(true);
            }
        }

        public bool TryAdd(T item)
        {
            Enqueue(item);
            return true;
        }

        public bool TryTake(out T item) => TryDequeue(out item);

        public T[] ToArray()
        {
            lock (m_lock)
            {
                return m_items.ToArray();
            }
        }

        public void CopyTo(T[] array, int index) => ToArray().CopyTo(array, index);

        void ICollection.CopyTo(Array array, int index) => ToArray().CopyTo(array, index);

        public int Count
        {
            get
            {
                lock (m_lock)
                {
                    return m_items.Count;
                }
            }
        }

        public object SyncRoot => m_lock;

        public bool IsSynchronized => true;

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
