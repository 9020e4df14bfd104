/*
 * Data contract carrying one boolean, serialized under the member name "KeepAlive".
 */
namespace Dorleren.Omt.Service.Device
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ConfigureAntChannelRequest
    {
        [DataMember(Order = 0, Name = "KeepAlive")]
        public bool KeepAlive { get; set; }
    }
}
