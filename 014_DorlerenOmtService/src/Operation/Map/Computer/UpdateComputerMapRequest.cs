using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map.Computer
{
    /// <summary>
    /// A request to update a computer map.
    /// </summary>
    public class UpdateComputerMapRequest
    {
        /// <summary>
        /// Gets or sets the device to update.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the map update.
        /// </summary>
        public IComputerMapUpdate Update { get; set; }
    }
}
