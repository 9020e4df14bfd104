/*
 * Settable input holding a device and a backup path, shaped like BackupRequest.
 */
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class TransferRequest
    {
        public IDetailedDevice Device { get; set; }

        public string BackupPath { get; set; }
    }
}
