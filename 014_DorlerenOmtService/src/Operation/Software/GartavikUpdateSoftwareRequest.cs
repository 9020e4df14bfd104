using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Settable input for a Gartavik update. Nothing here is validated, so Updates and Reinstalls
    /// may be null.
    /// </summary>
    public class GartavikUpdateSoftwareRequest
    {
        /// <summary>
        /// Gets or sets the device being updated.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The list of updates being installed.
        /// </summary>
        public List<ISoftwareUpdate> Updates { get; set; }

        /// <summary>
        /// Gets or sets whether or not the operation should be failed if <see cref="Device"/> 
        /// is not connected.
        /// </summary>    
        public bool FailOnDisconnectedDevice { get; set; }
        public bool IsAutomatic { get; set; }

        /// <summary>
        /// Map updates to reinstall; may be null.
        /// </summary>
        public IEnumerable<DetailedMapUpdate> Reinstalls { get; set; }
    }
}
