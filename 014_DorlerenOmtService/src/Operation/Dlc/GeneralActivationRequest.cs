/*
 * Defines a data-contract activation message carrying client info, a unit id, a list of download
 * keys and an activation token. The Order values fix each member's position when it is serialized.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Dlc
{
    [DataContract]
    public class GeneralActivationRequest
    {
        [DataMember(Order = 0, Name = "ClientInfo")]
        public Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.Client ClientInfo { get; set; }
        [DataMember(Order = 1, Name = "UnitId")]
        public uint UnitId { get; set; }
        [DataMember(Order = 2, Name = "DownloadKeys")]
        public List<string> DownloadKeys { get; set; }
        [DataMember(Order = 3, Name = "ActivationToken")]
        public string ActivationToken { get; set; }
    }
}
