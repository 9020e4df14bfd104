/*
 * Data contract carrying a byte array to write to a destination path on a device; its known types
 * let the serializer resolve the interface-typed Device member.
 */
using System;
using System.Runtime.Serialization;

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(Dorleren.Omt.Service.Device.DetailedDevice))]
    [CLSCompliant(true)]
    public class WriteFileRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDevice Device { get; set; }

        [DataMember(Order = 1, Name = "DestinationPath")]
        public string DestinationPath { get; set; }

        [DataMember(Order = 3, Name = "Data")]
        public byte[] Data { get; set; }

        /// <summary>
        /// Keeps incoming members this contract does not define, so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
