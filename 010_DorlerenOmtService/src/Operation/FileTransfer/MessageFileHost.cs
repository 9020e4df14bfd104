/*
 * Plain request holders: one pairs a device with download and data destinations for writing files,
 * the other carries a serializable device for drive queries.
 */
using Dorleren.Omt.Service.Device;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class WriteFilesRequest
    {
        public IDetailedDevice Device { get; set; }
        public List<DownloadDestination> DownloadDestinations { get; set; }
        public List<DataDestination> DataDestinations { get; set; }
    }

    /// <summary>
    /// KnownType lets the data-contract serializer handle a DetailedDevice held in the
    /// interface-typed Device.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class DriveInfoRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }
    }
}
