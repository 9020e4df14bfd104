/*
 * Data contract for an external map request, carrying client and full unit details; ExtensionData
 * keeps unknown members across a serialization round trip.
 */
using System.Runtime.Serialization;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;

namespace Dorleren.Omt.Service.Update
{
    [DataContract]
    public class GetExternalMapRequest: IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "ClientInfo")]
        public Client ClientInfo { get; set; }
        [DataMember(Order = 1, Name = "FullUnitInfo")]
        public FullUnitInfo FullUnitInfo { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
