/*
 * Data contract that names the device and the language pack update to install; DetailedDevice is
 * registered so the interface-typed Device can be serialized.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Language;

namespace Dorleren.Omt.Service.Operation.Language
{
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class InstallLanguagePackRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }
        [DataMember(Order = 1, Name = "Update")]
        public LanguagePackUpdate Update { get; set; }
    }
}
