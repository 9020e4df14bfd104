/*
 * Adapts either a map-update request or a plain backup request into the device, backup path and
 * progress sink that BackupAutomotiveOperation reads. Each constructor rejects only a null
 * request; a null device or empty path is left for the operation's own checks.
 */
using System;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class BackupOperationRequest : IOperationRequest
    {
        private readonly IDetailedDevice m_device;
        private readonly string m_backupPath;
        private readonly IProgress<IOperationStatus> m_progress;

        public IDetailedDevice Device => m_device;

        public string BackupPath => m_backupPath;

        public IProgress<IOperationStatus> Progress => m_progress;

        /// <summary>
        /// From a map-update request, the path comes from AutomotiveBackupPath.
        /// </summary>
        public BackupOperationRequest(IUpdateMapRequest request, IProgress<IOperationStatus> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            m_device = request.Device;
            m_backupPath = request.AutomotiveBackupPath;
            m_progress = progress;
        }

        public BackupOperationRequest(BackupRequest request, IProgress<IOperationStatus> progress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            m_device = request.Device;
            m_backupPath = request.BackupPath;
            m_progress = progress;
        }
    }
}
