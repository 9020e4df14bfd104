using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Shared.Analytics;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// Key TPL oriented implementation of being able to start/wait/cancel operations.
    /// </summary>
    /// <typeparam name="TResult">
    /// Type of the return from the ops StartAsync. Continue must return an IContinuableResult.
    /// </typeparam>
    public class OperationCore<TResult>
    {
        private readonly ITelemetryClient m_telemetry;
        private readonly OperationToken m_opToken;
        private readonly IDevice m_device;

        public OperationCore(ITelemetryClient telemetry, OperationToken opToken, IDevice device)
        {
            m_telemetry = telemetry;
            m_opToken = opToken;
            m_device = device;
        }

        /// <summary>
        /// Use to flag the operation as started and queueable. This is not the same as "StartAsync" - the op may sit
        /// in the queue for some time before StartAsync() is called. This mechanism drives the queue.
        /// </summary>
        public void SetStarted()
        {
            // The exchange sets the flag and returns the old value atomically, so of two racing
            // callers only one gets past this check.
            if (Started == Interlocked.Exchange(ref m_started, Started))
            {
                throw new InvalidOperationException("Operation is already started");
            }

            m_telemetry?.TrackOperation(m_opToken, OperationState.Started, m_device);
        }

        public void SetContinuationStarted()
        {
            // Atomically clears the flag; a second continuation, or one without a pending
            // incomplete result, throws.
            if (0 == Interlocked.Exchange(ref m_waitingForContinue, NotWaitingForContinue))
            {
                throw new InvalidOperationException("Operation is not waiting for continuation.");
            }
        }

        /// <summary>
        /// Mark operation as complete.
        /// </summary>
        public void SetComplete()
        {
            m_operationComplete.TrySetResult(true);
            ReleaseResource();
        }

        /// <summary>
        /// We'll always provide a result after start or continue because client's need to know if we're done.
        /// </summary>
        /// <param name="result">Result of start or continue for this op</param>
        public void SetContinuation(TResult result)
        {
            // An incomplete continuable result leaves the operation running and holding its
            // resource; anything else completes and releases it.
            if (result is IContinuableResult continuable && !continuable.IsComplete)
            {
                m_waitingForContinue = WaitingForContinue;
                return;
            }
            
            m_waitingForContinue = NotWaitingForContinue;
            SetComplete();
        }

        /// <summary>
        /// In the case of an exception, do what we can to propagate it up to the API layer.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="cancelToken"></param>
        public void SetException(Exception e, CancellationToken cancelToken)
        {
            // Only a cancellation from this operation's own token counts as cancelled; a
            // cancellation from any other token is stored as a failure.
            if (e is OperationCanceledException ope &&
                ope.CancellationToken == cancelToken)
            {
                m_operationComplete.TrySetCanceled();
                m_resourceAcquired.TrySetCanceled();
                m_resourceReleased.TrySetCanceled();
                return;
            }
            m_operationComplete.TrySetException(e);
            m_resourceAcquired.TrySetException(e);
            m_resourceReleased.TrySetException(e);
        }

        // We can do this after we've read all the headers and are just waiting for content or when we start the request.
        public void ResourceAcquired()
        {
            m_resourceAcquired.TrySetResult(true);
        }

        // Complete when the resource has been acquired (we start our device operation).
        // If we already hold the resource because we were a continue then proceed.
        public async Task WhenAcquiredAsync(CancellationToken token)
        {
            // The registration is disposed after the wait, so a cancel that arrives later does not
            // touch this source.
            using (token.Register(() => m_resourceAcquired.TrySetCanceled(token)))
            {
                await m_resourceAcquired.Task;
            }
        }

        /// <summary>
        /// It's necessary to differentiate between op complete and device released. If an op is complete we can relase
        /// the device. We might be waiting for a GET request we need to make to complete the op, in that case we
        /// app to another waitinng group on the device for continues (at the front of the queue). This op is in a non-complete
        /// state and not released.
        /// </summary>
        public void ReleaseResource()
        {
            m_resourceReleased.TrySetResult(true);
        }

        public async Task WhenReleasedAsync(CancellationToken token)
        {
            // If you're already released then return just get on to the next alloc/start.
            if (m_resourceReleased.Task.IsCompleted)
            {
                return;
            }

            // Cancelling the token cancels the shared release source, so every other waiter sees
            // the cancellation too.
            using (token.Register(() => m_resourceReleased.TrySetCanceled()))
            {
                await m_resourceReleased.Task;
            }
        }

        public Task WhenCompleteAsync()
        {
            return m_operationComplete.Task;
        }

        public void TrackPass()
        {
            // Success is recorded only once the operation has completed; a paused continuable
            // operation records nothing.
            if (IsCompleted)
            {
                m_telemetry?.TrackOperation(m_opToken, OperationState.Succeeded, m_device);
            }
        }

        public void TrackFail(Exception exception, CancellationToken cancelToken)
        {
            if (m_telemetry == null)
            {
                return;
            }

            m_telemetry.TrackHandledException(exception, m_opToken, m_device);
            // Matches SetException's test, so telemetry and the task state agree on cancelled
            // versus failed.
            if (exception is OperationCanceledException ope &&
                ope.CancellationToken == cancelToken)
            {
                m_telemetry.TrackOperation(m_opToken, OperationState.Cancelled, m_device);
                return;
            }
            m_telemetry.TrackOperation(m_opToken, OperationState.Failed, m_device);
        }

        public void TrackCancelled()
        {
            m_telemetry?.TrackOperation(m_opToken, OperationState.Cancelled, m_device);
        }

        private const int NotStarted = 0;
        private const int Started = 1;

        private const int WaitingForContinue = 1;
        private const int NotWaitingForContinue = 0;

        // Gets set by the device communication queue
        private readonly TaskCompletionSource<bool> m_resourceAcquired = new TaskCompletionSource<bool>();
        // Could be set by the operation itself, by the act of queueing a complete operation or by exceptions.
        private readonly TaskCompletionSource<bool> m_operationComplete = new TaskCompletionSource<bool>();
        // Signals the device communication queue.
        private readonly TaskCompletionSource<bool> m_resourceReleased = new TaskCompletionSource<bool>();

        private int m_started; // Don't allow ops to  miss the queue.
        private int m_waitingForContinue; // Don't allow continue if we aren't waiting

        public bool IsCompleted => m_operationComplete.Task.IsCompleted;
    }
}
