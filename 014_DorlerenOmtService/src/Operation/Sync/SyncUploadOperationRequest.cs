/*
 * Copies four fields of a SyncRequest and a progress reporter into read-only properties. A null
 * request throws ArgumentNullException, while a null progress is accepted and stored as it is.
 */
using System;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Operation.Sync
{
    public class SyncUploadOperationRequest
    {
        public IDevice Device { get; }
        public bool SuppressActiveTrackerError { get; }
        /// <summary>
        /// Null is passed through unchanged, so the consumer of this request decides what an unset
        /// value means.
        /// </summary>
        public bool? DeleteAfterSync { get; }
        public bool IsAutomatic { get; }
        public IProgress<double> Progress { get; }

        public SyncUploadOperationRequest(SyncRequest request, IProgress<double> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            Device = request.Device;
            DeleteAfterSync = request.DeleteAfterSync;
            SuppressActiveTrackerError = request.SuppressActiveTrackerError;
            IsAutomatic = request.IsAutomatic;
            Progress = progress;
        }
    }
}
