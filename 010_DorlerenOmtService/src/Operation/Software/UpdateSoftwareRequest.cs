using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Represents a request to do a software update operation on an OMT device.
    /// </summary>
    public class UpdateSoftwareRequest
    {
        /// <summary>
        /// Takes one update, unlike the important-software request, which takes a list.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The software to install. This must not be null. The first update in the
        /// list should be either a change mode or OTA. 
        /// </summary>
        public ISoftwareUpdate Update { get; set; }

        /// <summary>
        /// Whether the entire operation should fail if the device is missing
        /// an expected file.
        /// </summary>
        public bool FailOnDisconnectedDevice { get; set; }

        /// <summary>
        /// Whether the update is automatic or otherwise downloaded in the background and prepared to be installed
        /// at a later date.
        /// </summary>
        public bool IsAutomatic { get; set; }
    }
}
