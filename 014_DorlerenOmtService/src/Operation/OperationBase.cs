using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Analytics;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// Base of the device operations: the queue starts it, hands it the device when its turn comes
    /// (ResourceAcquired) and waits for it to release the device; OperationCore keeps that state.
    /// </summary>
    public abstract class OperationBase<TResult> : IOperation<TResult>
    {
        private readonly IDeviceService m_deviceService;
        private readonly OperationCore<TResult> m_core;
        private CancellationToken m_cancelToken;

        protected OperationBase(IOperationRequest request, IDeviceService deviceService, OperationType type)
            : this(request?.Device, deviceService, type, null)
        {
        }

        protected OperationBase(IOperationRequest request, IDeviceService deviceService, ITelemetryClient telemetry, OperationType type)
            : this(request?.Device, deviceService, type, telemetry)
        {
        }

        protected OperationBase(IDevice device, IDeviceService deviceService, OperationType type)
            : this(device, deviceService, type, null)
        {
        }

        protected OperationBase(IDevice device, IDeviceService deviceService, OperationType type, CancellationToken cancelToken)
            : this(device, deviceService, type, null)
        {
            m_cancelToken = cancelToken;
        }

        protected OperationBase(IDevice device, IDeviceService deviceService, OperationType type, ITelemetryClient telemetry, bool trackTelemetry = true)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            Token = new OperationToken(Guid.NewGuid(), device, type);
            m_core = new OperationCore<TResult>(trackTelemetry ? telemetry : null, Token, device);
        }

        public IDevice Device { get; }

        public OperationToken Token { get; }

        public bool IsCompleted => m_core.IsCompleted;

        protected OperationCore<TResult> Core => m_core;

        /// <summary>The token that the operation was started with.</summary>
        protected CancellationToken CancelToken => m_cancelToken;

        public async Task<TResult> StartAsync(CancellationToken token)
        {
            m_core.SetStarted();
            m_cancelToken = token;
            try
            {
                var result = await RunAsync(token);
                m_core.SetContinuation(result);
                m_core.TrackPass();
                return result;
            }
            catch (Exception e)
            {
                m_core.TrackFail(e, token);
                m_core.SetException(e, token);
                throw;
            }
        }

        Task IOperation.StartAsync(CancellationToken token) => StartAsync(token);

        protected abstract Task<TResult> RunAsync(CancellationToken cancelToken);

        public void ResourceAcquired() => m_core.ResourceAcquired();

        public Task WhenReleasedAsync() => m_core.WhenReleasedAsync(m_cancelToken);

        public Task WhenCompleteAsync() => m_core.WhenCompleteAsync();

        /// <summary>Waits for the queue to hand this operation the device.</summary>
        protected Task WhenAcquiredAsync() => m_core.WhenAcquiredAsync(m_cancelToken);

        /// <summary>Lets the next operation on the device start before this one has finished.</summary>
        protected void ReleaseResource() => m_core.ReleaseResource();

        /// <summary>The device of this operation as it is attached now, or null when it is not.</summary>
        protected async Task<IDevice> GetDeviceAsync(CancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();
            return await m_deviceService.GetAttachedDeviceAsync(Device.UnitID);
        }

        /// <summary>Waits until the device with this unit id is attached again and returns it.</summary>
        protected async Task<IDevice> WhenDeviceAttachedAsync(uint unitId, CancellationToken cancelToken)
        {
            while (true)
            {
                cancelToken.ThrowIfCancellationRequested();
                var device = await m_deviceService.GetAttachedDeviceAsync(unitId);
                if (device != null)
                {
                    return device;
                }

                var attached = m_deviceService.WhenDeviceAttachedAsync(new WhenDeviceAttachedRequest());
                await Task.WhenAny(attached, Task.Delay(Timeout.Infinite, cancelToken));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// An operation that may stop half-way with an incomplete result, keep the device and go on
    /// when the client sends the continue information.
    /// </summary>
    public abstract class ContinuableOperationBase<TContinue, TResult> : OperationBase<TResult>, IContinuableOperation<TContinue, TResult>
        where TContinue : class
        where TResult : IContinuableResult
    {
        protected ContinuableOperationBase(IOperationRequest request, IDeviceService deviceService, ITelemetryClient telemetry, OperationType type)
            : base(request, deviceService, telemetry, type)
        {
        }

        async Task<TResult> IContinuableOperation<TContinue, TResult>.ContinueAsync(TContinue continueInfo)
        {
            Core.SetContinuationStarted();
            try
            {
                var result = await ContinueAsync(continueInfo, CancelToken);
                Core.SetContinuation(result);
                Core.TrackPass();
                return result;
            }
            catch (Exception e)
            {
                Core.TrackFail(e, CancelToken);
                Core.SetException(e, CancelToken);
                throw;
            }
        }

        protected abstract Task<TResult> ContinueAsync(TContinue continueInfo, CancellationToken cancelToken);
    }
}
