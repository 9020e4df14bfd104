using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a request detail for data transfer.
    /// </summary>
    public class TransferRequest
    {
        /// <summary>
        /// The device from which to transfer data.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The backup folder path to which the data should be transfered.
        /// </summary>
        public string BackupPath { get; set; }
    }
}
