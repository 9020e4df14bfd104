using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a request detail for creating a backup of a device.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class BackupRequest
    {
        /// <summary>
        /// The device that is to be backed up.
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The path for creation of the device backup.
        /// </summary>
        [DataMember(Order = 1, Name = "BackupPath")]
        public string BackupPath { get; set; }
    }
}
