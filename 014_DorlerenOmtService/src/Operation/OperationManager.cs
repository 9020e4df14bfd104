using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// Tracks every operation by its token: its canceller, its last reported status and a wrapper
    /// task that cleans up once the operation finishes.
    /// </summary>
    public class OperationManager : IOperationManager
    {
        /// <summary>
        /// This CancellationTokenSource is 'linked' to each operation we begin.
        /// </summary>
        private CancellationTokenSource m_masterCts;
        private readonly IOperationQueue m_queue;
        private readonly ISubService m_subService;
        // Keep track of all opTokens and their associated cancellation tokens.
        private readonly ConcurrentDictionary<OperationToken, CancellationTokenSource> m_cancellers;
        // Keep track of all the operation statuses we receive for reporting later.
        private readonly ConcurrentDictionary<OperationToken, IOperationStatus> m_opStatuses;
        // Keep track of all the start tasks for each operation.
        private readonly ConcurrentDictionary<OperationToken, Task> m_opTasks;
        /// <summary>
        /// Handle the operation progress status.
        /// Update our store of operation statuses and publish a status message.
        /// </summary>
        /// <param name="status">Operation status to store/publish.</param>
        public void OnOperationStatus(IOperationStatus status)
        {
            // The status is published before it is stored, so a reader reacting to the message may
            // still see the previous stored status.
            m_subService.Publish(new OperationStatusMessage(status));
            m_opStatuses[status.Token] = status;
        }

        public OperationManager(IOperationQueue queue, ISubService subService)
        {
            if (queue == null)
            {
                throw new ArgumentNullException(nameof(queue));
            }
            if (subService == null)
            {
                throw new ArgumentNullException(nameof(subService));
            }

            m_queue = queue;
            m_subService = subService;

            m_masterCts = new CancellationTokenSource();
            m_cancellers = new ConcurrentDictionary<OperationToken, CancellationTokenSource>();
            m_opStatuses = new ConcurrentDictionary<OperationToken, IOperationStatus>();
            m_opTasks = new ConcurrentDictionary<OperationToken, Task>();
        }

        public void StartOperation<TResult>(uint unitId, IOperation<TResult> operation)
        {
            // The canceller is registered before queueing so that CancelOperation can reach the
            // operation as soon as it is queued.
            var cancelToken = CreateCanceller(operation.Token);
            m_queue.Enqueue(unitId, operation);

            // The task is registered under the same token, replacing any earlier task for that
            // token.
            RegisterTask(operation.StartAsync(cancelToken), operation.Token);
        }

        // The caller is free to dispose the runnable when this method is complete.
        // By the time this method returns, the task has been started and runnable.RunAsync(...) will have been called.
        public void StartOperation<TResult>(OperationToken opToken, IAsyncRunnable<TResult> runnable)
        {
            var cancelToken = CreateCanceller(opToken);

            // Run the runnable on the thread pool (it completes independently of this method), waiting only until RunAsync has been called.
            var task = Task.Factory.StartNew(() => runnable.RunAsync(cancelToken), CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default).Result;

            RegisterTask(task, opToken);
        }

        public void Continue<TContinue, TResult>(OperationToken token, TContinue info)
            where TContinue : class
            where TResult : IContinuableResult
        {
            // Only operations that implement the continuable interface with these exact type
            // arguments can be continued; any other match counts as not found.
            var operation = m_queue.GetOperation(token) as IContinuableOperation<TContinue, TResult>;
            if (operation == null)
            {
                throw new InvalidOperationException($"No continuable operation found with token {token}.");
            }

            // Replaces the stored task for this token with the continuation, so GetTask then
            // returns the continuation's task.
            RegisterTask(operation.ContinueAsync(info), token);
        }

        public Task GetTask(OperationToken token)
        {
            m_opTasks.TryGetValue(token, out var task);
            if (task == null)
            {
                throw new InvalidOperationException("operation does not exist");
            }
            return task;
        }

        public Task<TResult> GetTask<TResult>(OperationToken token)
        {
            m_opTasks.TryGetValue(token, out var task);
            if (task == null)
            {
                throw new InvalidOperationException("operation does not exist");
            }
            // A task registered with a different result type is reported the same way as a missing
            // one.
            if (task is Task<TResult> resultTask)
            {
                return resultTask;
            }
            throw new InvalidOperationException("operation does not exist");
        }

        public Task GetCompletionTask(OperationToken token)
        {
            // Returns null when the queue no longer knows the token.
            return m_queue.GetOperation(token)?.WhenCompleteAsync();
        }

        public async Task GetAggregateTask(uint unitId, params OperationType[] types)
        {
            var ops = m_queue.GetOperations(unitId);
            // Join keeps only operations whose type is in the requested list; a duplicate type
            // would add the same operation's task twice.
            var tasks =
                ops.Join(
                    inner: types,
                    outerKeySelector: op => op.Token.Type,
                    innerKeySelector: type => type,
                    resultSelector: (op, type) => op.WhenCompleteAsync()).ToList();

            // Awaiting tasks one at a time as they finish means the first failure is thrown at
            // once and later tasks are not awaited.
            while (tasks.Any())
            {
                // Wait for the first task to complete...
                var completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                // ...and propagate its exception
                await completedTask;
                tasks.Remove(completedTask);
            }
        }

        public async Task GetAggregateTaskWhenReleased(uint unitId, params OperationType[] types)
        {
            var ops = m_queue.GetOperations(unitId);
            var tasks =
                ops.Join(
                    inner: types,
                    outerKeySelector: op => op.Token.Type,
                    innerKeySelector: type => type,
                    resultSelector: (op, type) => op.WhenReleasedAsync()).ToList();

            while (tasks.Any())
            {
                // Wait for the first task to complete...
                var completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                // ...and propagate its exception
                await completedTask;
                tasks.Remove(completedTask);
            }
        }

        public void CancelOperation(OperationsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Cancellation runs on the thread pool so callbacks registered on the token never run
            // on the caller's thread.
            Task.Run(() =>
            {
                var opTokens = request.Tokens;
                foreach (var opToken in opTokens ?? Enumerable.Empty<OperationToken>())
                {
                    if (m_cancellers.TryGetValue(opToken, out var cts))
                    {
                        // This is enough to set the cancel on the operation
                        // registered for this token. See StartOperation(...)
                        cts.Cancel();
                    }
                }
            });
        }

        public void CancelAllOperations()
        {
            Task.Run(() =>
            {
                // Replacing the master source under the lock means operations created afterwards
                // are linked to a fresh, uncancelled source.
                lock (m_masterCtsLock)
                {
                    m_masterCts.Cancel();
                    m_masterCts = new CancellationTokenSource();
                }
            });
        }

        public void Acknowledge(AcknowledgeRequest request)
        {
            var opTokens = request?.Tokens;

            foreach (var opToken in opTokens ?? Enumerable.Empty<OperationToken>())
            {
                // Acknowledging drops both status and task; unknown tokens are ignored.
                m_opStatuses.TryRemove(opToken, out _);

                // Remove the stored task to allow for garbage collection. This causes any
                // subsequent calls to GetTask for the same token to fail.
                m_opTasks.TryRemove(opToken, out _);
            }
        }

        public GetOperationStatusesResponse GetOperationStatus(GetOperationStatusesRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (request.Tokens == null)
            {
                throw new ArgumentException("request.Tokens can not be null");
            }

            var statuses = new List<IOperationStatus>();

            // Tokens with no stored status are skipped, so the response may hold fewer entries
            // than requested.
            foreach (var opToken in request.Tokens)
            {
                if (m_opStatuses.TryGetValue(opToken, out var status))
                {
                    statuses.Add(status);
                }
            }

            return new GetOperationStatusesResponse(statuses);
        }

        public GetAllOperationStatusesResponse GetAllOperationStatuses()
        {
            return new GetAllOperationStatusesResponse(m_opStatuses.Values);
        }

        /// <summary>
        /// Get the list of tokens for all operations which currently have a registered task that
        /// is not yet complete and are not cancelled. Operation 'in-flight' progress can be
        /// assessed by calling GetAllOperationStatuses().
        /// </summary>
        /// <returns></returns>
        public GetOperationQueueStatusResponse GetOperationQueueStatus()
        {
            var incompleteStatusTokens = new List<OperationToken>();
            foreach (var kvp in m_opTasks)
            {
                var task = kvp.Value;
                var opToken = kvp.Key;

                if (task.IsCompleted)
                {
                    continue;
                }

                // Not cancelled...
                if (m_cancellers.TryGetValue(opToken, out var cts) &&
                    cts.IsCancellationRequested)
                {
                    continue;
                }
                // this operation is not cancelled and not yet complete.
                incompleteStatusTokens.Add(opToken);
            }

            return new GetOperationQueueStatusResponse(incompleteStatusTokens);
        }

        /// <summary>
        /// Registers a task corresponding to a starting operation. Runs the
        /// removal work after the operation finishes.
        /// </summary>
        /// <param name="task"></param>
        /// <param name="token"></param>
        private void RegisterTask<TResult>(Task<TResult> task, OperationToken token)
        {
            // The stored task is a wrapper that completes with the operation's own result or
            // exception, after the cleanup below.
            m_opTasks[token] =
                Task.Run(async () =>
                    {
                        try
                        {
                            var result = await task;

                            // A result that is not continuable counts as complete; only an
                            // incomplete continuable result keeps the canceller for a later
                            // Continue.
                            if (!((result as IContinuableResult)?.IsComplete ?? true))
                            {
                                // Operation not finished. We'll come back later.
                                return result;
                            }
                        }
                        catch (Exception)
                        {
                            // Operation finished exceptionally.
                            // Error was placed in queue on its own thread - continue and handle.
                        }

                        // Removing the canceller before disposing it stops CancelOperation from
                        // finding a disposed source.
                        m_cancellers.TryRemove(token, out var oldCts);

                        oldCts?.Dispose();

                        // Awaiting the original task again rethrows its exception, so callers of
                        // GetTask see the failure even though it was caught above.
                        return await task;
                    }
                );
        }

        /// <summary>
        /// Create a CancellationTokenSource linked to the master cancel token source (signals all operations).
        /// Map it to the specified op so the op can be cancelled on its own later (see CancelOperation(...)).
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private CancellationToken CreateCanceller(OperationToken token)
        {
            CancellationTokenSource linkedCts;
            // The lock keeps the link from being made to a master source that CancelAllOperations
            // is replacing at that moment.
            lock (m_masterCtsLock)
            {
                // Link the master CTS (cancels all operations) to our operation-specific CTS.
                linkedCts = CancellationTokenSource.CreateLinkedTokenSource(m_masterCts.Token);
            }

            // Map the linked CTS to the op token so we can
            // cancel operations by op.
            m_cancellers[token] = linkedCts;

            return linkedCts.Token;
        }

        private readonly object m_masterCtsLock = new object();
    }
}
