/*
 * Settable implementation of IUpdateMapRequest that holds the device, the update, the chosen part
 * number, internal and SD install permissions, the locales, and the backup and image options,
 * without any validation.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class UpdateMapRequest : IUpdateMapRequest
    {
        public IDetailedDevice Device { get; set; }
        public IDeviceMapUpdate MapUpdate { get; set; }
        public string PartNumber { get; set; }
        public string AutomotiveBackupPath { get; set; }
        public bool AllowInternalInstall { get; set; }
        public bool AllowSdInstall { get; set; }
        public IReadOnlyList<string> Locales { get; set; }
        public bool RetainBuiltImage { get; set; }
    }
}
