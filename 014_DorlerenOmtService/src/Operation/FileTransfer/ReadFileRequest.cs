/*
 * Data-contract request naming a device and a source path to read; KnownType lets the serializer
 * handle a DetailedDevice behind the IDetailedDevice member.
 */
using Dorleren.Omt.Service.Device;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class ReadFileRequest
    {
        [DataMember]
        public IDetailedDevice Device { get; set; }

        [DataMember]
        public string SourcePath { get; set; }
    }
}
