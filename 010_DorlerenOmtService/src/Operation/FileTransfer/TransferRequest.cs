using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a request detail for data transfer.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class TransferRequest
    {
        /// <summary>
        /// The device from which to transfer data.
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The backup folder path to which the data should be transfered.
        /// </summary>
        [DataMember(Order = 1, Name = "BackupPath")]
        public string BackupPath { get; set; }
    }
}
