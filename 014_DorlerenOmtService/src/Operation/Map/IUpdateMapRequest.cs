/*
 * Parameters of a map update: device, update, part number, backup path, whether internal and SD
 * installs are allowed, locales and image retention.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    using System.Collections.Generic;
    using Device;
    using Update.Map;

    public interface IUpdateMapRequest
    {
        IDetailedDevice Device { get; }
        IDeviceMapUpdate MapUpdate { get; }
        string PartNumber { get; }
        string AutomotiveBackupPath { get; }
        bool AllowInternalInstall { get; }
        bool AllowSdInstall { get; }
        IReadOnlyList<string> Locales { get; }
        bool RetainBuiltImage { get; }
    }
}
