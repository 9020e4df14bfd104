/*
 * Wraps a drive-info request and a progress sink into an IOperationRequest, copying the device out
 * at construction. Only a null request is rejected; a null device or progress value passes through
 * unchanged, so consumers must check these themselves.
 */
using System;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class DriveInfoOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly IProgress<IOperationStatus> m_progress;

        public IDetailedDevice Device => m_device;

        public IProgress<IOperationStatus> Progress => m_progress;

        public DriveInfoOperationRequest(DriveInfoRequest request, IProgress<IOperationStatus> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            m_device = request.Device;
            m_progress = progress;
        }
    }
}
