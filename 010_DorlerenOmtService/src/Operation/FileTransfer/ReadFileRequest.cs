using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a request detail for reading a device file.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class ReadFileRequest
    {
        /// <summary>
        /// The device from which to read the file.
        /// </summary>
        [DataMember]
        public IDetailedDevice Device { get; set; }
        
        /// <summary>
        /// The source path of the file to read
        /// </summary>
        [DataMember]
        public string SourcePath { get; set; }
    }
}
