/*
 * Carries the manifest details together with the device-install pairs that a device chooser is to
 * present. Both properties are settable and are stored exactly as passed.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Updates.Map;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class ChooseADeviceRequest
    {
        public MapUpdateManifestDetails ManifestDetails { get; set; }
        public List<DeviceInstall> DeviceInstalls { get; set; }

        /// <summary>
        /// The parameterless constructor leaves both properties null until a deserializer fills
        /// them.
        /// </summary>
        public ChooseADeviceRequest() { } //for deserialization

        public ChooseADeviceRequest(MapUpdateManifestDetails manifestDetails, List<DeviceInstall> deviceInstalls)
        {
            ManifestDetails = manifestDetails;
            DeviceInstalls = deviceInstalls;
        }
    }
}
