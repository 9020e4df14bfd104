using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using Dorleren.Omt.Service.Device;
using BasicUnitInfo = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.BasicUnitInfo;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Container for the arguments that will be sent to Vehicle service for associating a vehicle.
    /// </summary>
    internal class AssociateVehicleRequest
    {
        public Client ClientInfo { get; set; }

        public BasicUnitInfo BasicUnitInfo { get; set; }

        /// <summary>
        /// The VIN travels as a plain string with no format enforced here.
        /// </summary>
        public string Vin { get; set; }
    }
}
