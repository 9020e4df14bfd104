using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a request detail for delete a device file.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    public class DeleteFileRequest
    {
        /// <summary>
        /// The device from which to get the file.
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        public IDevice Device { get; set; }

        /// <summary>
        /// Relative filepath referenced by MTP to be deleted
        /// </summary>
        [DataMember(Order = 1, Name = "FilePath")]
        public string FilePath { get; set; }
    }
}
