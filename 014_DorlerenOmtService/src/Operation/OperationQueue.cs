/*
 * Holds device operations in a first-in, first-out queue and also in a token-keyed map that
 * records each operation's queue id. Enqueue records the operation, appends it and starts a
 * background wait: once the operation reaches the front it is told ResourceAcquired, its release
 * is awaited, and the front item is removed so the next operation can take the device. The map
 * entry is removed only after the operation completes, so lookups by token or queue id still find
 * an operation that released the device early and is still running.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Util;
using NLog;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// The device communication queue: operations get the device one at a time, in the order they
    /// were queued. The one at the front is told ResourceAcquired and leaves the queue when it
    /// releases the device (or ends).
    /// </summary>
    public class OperationQueue : IOperationQueue
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The shared queue; its front item is the operation that currently holds the device.
        /// </summary>
        private readonly IObservableConcurrentQueue<IOperation> m_queue;
        /// <summary>
        /// Token to (queue id, operation); written before the enqueue, so GetOperation finds the
        /// operation as soon as Enqueue returns.
        /// </summary>
        private readonly ConcurrentDictionary<OperationToken, Tuple<uint, IOperation>> m_operations = new ConcurrentDictionary<OperationToken, Tuple<uint, IOperation>>();

        public OperationQueue(IObservableConcurrentQueue<IOperation> queue)
        {
            m_queue = queue ?? throw new ArgumentNullException(nameof(queue));
        }

        public void Enqueue(uint queueId, IOperation operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            // Indexer assignment: a second operation with the same token replaces the earlier
            // entry instead of throwing.
            m_operations[operation.Token] = Tuple.Create(queueId, operation);
            m_queue.Enqueue(operation);
            // Not awaited: Enqueue returns at once while the wait for the front goes on in the
            // background.
            RunWhenFrontAsync(operation);
        }

        private async void RunWhenFrontAsync(IOperation operation)
        {
            // This wait sits outside the try, so only failures from ResourceAcquired or the
            // release wait are logged below.
            await m_queue.WhenFrontAsync(operation);
            try
            {
                operation.ResourceAcquired();
                await operation.WhenReleasedAsync();
            }
            catch (Exception e)
            {
                // A faulted or cancelled release wait is logged, then the finally block still
                // advances the queue.
                Logger.Info(e, "Operation {0} ended without releasing the device", operation.Token);
            }
            finally
            {
                m_queue.TryDequeue(out _);
                // Removal waits for completion, not release, so an operation that released the
                // device early stays visible until it ends.
                operation.WhenCompleteAsync().ContinueWith(t => m_operations.TryRemove(operation.Token, out _));
            }
        }

        public IOperation GetOperation(OperationToken token)
        {
            return m_operations.TryGetValue(token, out var entry) ? entry.Item2 : null;
        }

        public IEnumerable<IOperation> GetOperations(uint queueId)
        {
            // ToList snapshots the concurrent values; an unknown queue id gives an empty list.
            return m_operations.Values.Where(e => e.Item1 == queueId).Select(e => e.Item2).ToList();
        }

        public IEnumerable<IOperation> GetOperations()
        {
            return m_operations.Values.Select(e => e.Item2).ToList();
        }
    }
}
