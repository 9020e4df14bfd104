using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a request detail for creating a backup of a device.
    /// </summary>
    public class BackupRequest
    {
        /// <summary>
        /// The device that is to be backed up.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The path for creation of the device backup.
        /// </summary>
        public string BackupPath { get; set; }
    }
}
