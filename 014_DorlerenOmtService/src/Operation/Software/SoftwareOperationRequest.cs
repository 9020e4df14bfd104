/*
 * Bundles what a software update operation needs, checked and copied out of an
 * UpdateSoftwareRequest: the device, the update, a requisite task, flags for automatic runs and
 * disconnected devices, a progress sink and an optional device provider. All values are fixed at
 * construction and exposed read-only.
 */
using System;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Software;
using System.Threading.Tasks;
using System.Threading;

namespace Dorleren.Omt.Service.Operation.Software
{
    public class SoftwareOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly ISoftwareUpdate m_update;
        private readonly Task m_requisiteTask;
        private readonly bool m_failOnMissingDevice;
        private readonly bool m_isAutomatic;
        private readonly IProgress<IOperationStatus> m_progress; 
        /// <summary>
        /// Takes a cancellation token and yields a device asynchronously; it is null when the
        /// caller supplies none.
        /// </summary>
        private readonly Func<CancellationToken, Task<IDevice>> m_deviceProvider;

        public IDetailedDevice Device => m_device;
        public ISoftwareUpdate Update => m_update;
        public Task RequisiteTask => m_requisiteTask;
        public bool FailOnMissingDevice => m_failOnMissingDevice;
        public bool IsAutomatic => m_isAutomatic;
        public IProgress<IOperationStatus> Progress => m_progress;
        public Func<CancellationToken, Task<IDevice>> DeviceProvider => m_deviceProvider;

        public SoftwareOperationRequest(UpdateSoftwareRequest request, Task requisiteTask,
            IProgress<IOperationStatus> progress, Func<CancellationToken, Task<IDevice>> deviceProvider = null)
        {
            // Only the request, its device and its update are checked; the requisite task, the
            // progress sink and the device provider may be null.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (request.Device == null)
            {
                throw new ArgumentException("request.Device cannot be null");
            }
            if (request.Update == null)
            {
                throw new ArgumentException("request.Update cannot be null");
            }
            m_device = request.Device;
            m_update = request.Update;
            m_requisiteTask = requisiteTask;
            // The request's FailOnDisconnectedDevice flag is exposed here under the name
            // FailOnMissingDevice.
            m_failOnMissingDevice = request.FailOnDisconnectedDevice;
            m_isAutomatic = request.IsAutomatic;
            m_progress = progress;
            m_deviceProvider = deviceProvider;
        }
    }
}
