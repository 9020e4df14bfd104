/*
 * Data contract that carries the inputs of one install request to the elevated installer service.
 * Each member is serialized in the fixed Order shown and under its explicit Name, so renaming a
 * property leaves the wire format unchanged.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Express.ElevatedInstallerApi
{
    [DataContract]
    public class ComputerInstallRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "MsiPath")]
        public string MsiPath { get; set; }

        [DataMember(Order = 1, Name = "TdbPath")]
        public string TdbPath { get; set; }

        [DataMember(Order = 2, Name = "BundleName")]
        public string BundleName { get; set; }

        [DataMember(Order = 3, Name = "InstallPath")]
        public string InstallPath { get; set; }

        [DataMember(Order = 4, Name = "RestorePath")]
        public string RestorePath { get; set; }

        [DataMember(Order = 5, Name = "Language")]
        public string Language { get; set; }

        /// <summary>
        /// The property is named Token, but on the wire it travels as OperationToken, which is the
        /// name both sides must agree on.
        /// </summary>
        [DataMember(Order = 6, Name = "OperationToken")]
        public Dorleren.Omt.Service.Operation.OperationToken Token { get; set; }

        [DataMember(Order = 7, Name = "LogKey")]
        public string LogKey { get; set; }

        [DataMember(Order = 8, Name = "DisplayName")]
        public string DisplayName { get; set; }

        [DataMember(Order = 9, Name = "UnitId")]
        public uint UnitId { get; set; }

        [DataMember(Order = 10, Name = "PartNumber")]
        public string PartNumber { get; set; }

        [DataMember(Order = 11, Name = "UnlockCode")]
        public string UnlockCode { get; set; }

        [DataMember(Order = 12, Name = "Gma")]
        public byte[] Gma { get; set; }

        /// <summary>
        /// Keeps any members received that this class does not declare, so they survive a
        /// deserialize and reserialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
