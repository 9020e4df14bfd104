/*
 * Carries the inputs for an important software update operation: the device, the updates, an
 * optional task to wait for first, a progress sink, and two flags. The constructor checks the
 * device and updates and takes a read-only copy of the updates. After that nothing can change,
 * because every property only returns a readonly field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Operation.Software
{
    public class ImportantSoftwareOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly IReadOnlyList<ISoftwareUpdate> m_updates;
        private readonly Task m_requisiteTask;
        /// <summary>
        /// This value is not checked, so it may be null.
        /// </summary>
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly bool m_failOnMissingDevice;
        private readonly bool m_isAutomatic;

        /// <summary>
        /// Gets the device.
        /// </summary>
        public IDetailedDevice Device
        {
            get { return m_device; }
        }

        public IReadOnlyList<ISoftwareUpdate> Updates
        {
            get { return m_updates; }
        }

        /// <summary>
        /// Gets a task (typically from another operation) that we should wait for (if not complete) before invoking the update.
        /// May be null.
        /// </summary>
        public Task RequisiteTask
        {
            get { return m_requisiteTask; }
        }

        public IProgress<IOperationStatus> Progress
        {
            get { return m_progress; }
        }

        /// <summary>
        /// Gets a value indicating whether the operation should be failed if <see cref="IOperationRequest.Device"/> is not connected.
        /// </summary>
        public bool FailOnMissingDevice
        {
            get { return m_failOnMissingDevice; }
        }

        public bool IsAutomatic
        {
            get { return m_isAutomatic; }
        }

        public ImportantSoftwareOperationRequest(IDetailedDevice device,
            IEnumerable<ISoftwareUpdate> updates,
            Task requisiteTask,
            IProgress<IOperationStatus> progress,
            bool failOnMissingDevice, bool isAutomatic)
        {
            if (device == null) { throw new ArgumentNullException("device"); }
            if (updates == null) { throw new ArgumentNullException("updates"); }

            // A collection that is already a list is used as it is, so it is enumerated only once.
            var list = updates as IList<ISoftwareUpdate> ?? updates.ToList();
            // An empty update collection throws ArgumentException.
            if (!list.Any()) { throw new ArgumentException("updates can not be empty"); }

            m_device = device;
            // ToList makes a new list, so later changes to the caller's collection do not show
            // through the read-only wrapper.
            m_updates = list.ToList().AsReadOnly();
            m_requisiteTask = requisiteTask;
            m_progress = progress;
            m_failOnMissingDevice = failOnMissingDevice;
            m_isAutomatic = isAutomatic;
        }
    }
}
