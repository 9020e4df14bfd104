/*
 * Data contract for a fit settings read that carries only the device. KnownType lets the
 * serializer resolve DetailedDevice behind the interface.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class ReadFitSettingsRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }

        public ReadFitSettingsRequest()
        {
        }
    }
}
