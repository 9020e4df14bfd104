using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Basic information about the connected device.
    /// </summary>
    public class BasicUnitServiceRequest
    {
        /// <summary>
        /// The current OMT client.
        /// </summary>
        public Client ClientInfo { get; set; }

        /// <summary>
        /// Basic <see cref="BasicUnitInfo"/> about this device.
        /// </summary>
        public BasicUnitInfo BasicUnitInfo { get; set; }
    }
}
