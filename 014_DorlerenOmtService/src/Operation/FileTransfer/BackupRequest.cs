/*
 * Settable input naming the device and the folder to back it up into.
 */
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class BackupRequest
    {
        public IDetailedDevice Device { get; set; }

        public string BackupPath { get; set; }
    }
}
