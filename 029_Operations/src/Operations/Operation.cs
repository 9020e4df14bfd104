/*
 * Base classes for asynchronous operations that record a one-way status, the first exception and a
 * completion task. In Operation and Operation<T>, RunAsync sets Started, awaits the subclass's
 * ExecuteAsync and sets Succeeded. On an exception it records the exception and sets Failed. It
 * calls Complete in finally, so Completion finishes either way. Each status change and the first
 * exception are sent to analytics and the log. Operation<T> also keeps the value that ExecuteAsync
 * returns, for Result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AnalyticsApi;
using DeviceManagement;
using Logging;

namespace Operations
{
    public abstract class OperationBase
    {
        protected static readonly HashSet<Guid> OperationIds = new HashSet<Guid>();

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Completion always resolves with true, even after a failure; callers read Status or
        /// Exception to see the outcome.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskCompletionSource = new TaskCompletionSource<bool>();

        private Exception _exception;

        private OperationStatus _status;

        protected OperationBase()
        {
            Id = Guid.NewGuid();
            Name = GetType().FullName;
            CanCancel = true;
        }

        public Task Completion => _taskCompletionSource.Task;

        public Guid Id { get; }

        public string Name { get; }

        public Exception Exception
        {
            get => _exception;

            protected set
            {
                // The first exception wins and later assignments are ignored, including null; null
                // throws only when nothing has been recorded yet.
                if (_exception != null) return;
                _exception = value ?? throw new ArgumentNullException();
                Analytics.TrackException(value, true, new OperationContext(Id, Name));
                Log.Warning(value, $"Operation {Id}");
            }
        }

        public OperationStatus Status
        {
            get => _status;

            protected set
            {
                // Cannot change status if already completed
                if (!(_status == OperationStatus.Created || _status == OperationStatus.Started)) return;

                _status = value;
                Analytics.TrackEvent($"Operation{value}", new OperationContext(Id, Name));
                Log.Information($"Operation {Id}: {value}");
            }
        }

        public bool CanCancel { get; protected set; }

        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        /// <summary>
        /// Only signals CancellationToken, and ExecuteAsync has to observe the token to stop.
        /// Returns false after the first cancel or after Complete.
        /// </summary>
        public bool Cancel()
        {
            if (CanCancel)
            {
                _cancellationTokenSource.Cancel();
                CanCancel = false;
                return true;
            }

            return false;
        }

        public abstract Task RunAsync();

        protected void Complete()
        {
            // SetResult throws if it is called a second time, so RunAsync must run only once per
            // instance.
            _taskCompletionSource.SetResult(true);
            CanCancel = false;
        }
    }

    public abstract class Operation : OperationBase
    {
        private readonly IDeviceService _deviceService;
        private readonly IDevice _device;

        public Operation()
        {
        }

        public Operation(IDeviceService deviceService, IDevice device)
        {
            _deviceService = deviceService;
            _device = device;
        }

        public override async Task RunAsync()
        {
            try
            {
                Status = OperationStatus.Started;
                await ExecuteAsync();
                Status = OperationStatus.Succeeded;
            }
            catch (Exception e)
            {
                // The exception is recorded before Failed is set, so it is already available when
                // the Failed status is logged and tracked.
                Exception = e;
                Status = OperationStatus.Failed;
            }
            finally
            {
                Complete();
            }
        }

        protected abstract Task ExecuteAsync();
    }

    public abstract class Operation<T> : OperationBase
    {
        private readonly IDeviceService _deviceService;
        private readonly IDevice _device;
        private object _result;

        public Operation()
        {
        }

        public Operation(IDeviceService deviceService, IDevice device)
        {
            _deviceService = deviceService;
            _device = device;
        }

        public T Result
        {
            get
            {
                // A failed run rethrows the recorded exception. A successful run that returned
                // null also lands here and throws InvalidOperationException.
                if (_result == null) throw Exception ?? new InvalidOperationException("Cannot access result of incomplete operation.");
                return (T) _result;
            }
        }

        public override async Task RunAsync()
        {
            try
            {
                Status = OperationStatus.Started;
                _result = await ExecuteAsync();
                Status = OperationStatus.Succeeded;
            }
            catch (Exception e)
            {
                Exception = e;
                Status = OperationStatus.Failed;
            }
            finally
            {
                Complete();
            }
        }

        protected abstract Task<T> ExecuteAsync();
    }
}
