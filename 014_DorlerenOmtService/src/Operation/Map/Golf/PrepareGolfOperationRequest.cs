/*
 * Carries the device, the golf map updates and the progress sink for PrepareGolfMapsOperation,
 * holding the updates as a read-only copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
    public class PrepareGolfOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly IReadOnlyList<IDeviceMapUpdate> m_updates;
        private readonly IProgress<IOperationStatus> m_progress;

        public IDetailedDevice Device => m_device;

        public IReadOnlyList<IDeviceMapUpdate> Updates => m_updates;

        public IProgress<IOperationStatus> Progress => m_progress;

        /// <summary>
        /// A null device throws here. Null updates become an empty list, which
        /// PrepareGolfMapsOperation then rejects with "No updates provided."
        /// </summary>
        public PrepareGolfOperationRequest(IDetailedDevice device, IEnumerable<IDeviceMapUpdate> updates, IProgress<IOperationStatus> progress)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            m_device = device;
            // ToList copies the sequence once, so later changes to the caller's collection don't
            // reach the operation.
            m_updates = updates != null ? updates.ToList().AsReadOnly() : new List<IDeviceMapUpdate>().AsReadOnly();
            // Progress is stored as given, with no null check.
            m_progress = progress;
        }
    }
}
