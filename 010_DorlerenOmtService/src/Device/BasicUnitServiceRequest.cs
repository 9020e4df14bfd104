/*
 * Bundles client information with basic unit data (unit id, serial number, optional first fix)
 * into a single request.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;

namespace Dorleren.Omt.Service.Device
{
    public class BasicUnitInfo
    {
        public long UnitId { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// Nullable, so a request can leave it unset.
        /// </summary>
        public long? FirstFix { get; set; }
    }

    public class BasicUnitServiceRequest
    {
        public Client ClientInfo { get; set; }

        public BasicUnitInfo BasicUnitInfo { get; set; }
    }
}
