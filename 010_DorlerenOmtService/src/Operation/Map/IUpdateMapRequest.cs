/*
 * Read-only map update request: target device, map update, part number, automotive backup path and
 * locales, with flags allowing internal or SD installs and keeping the built image.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.Map
{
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
