using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// Settable request whose values serve as fallbacks in UpdateMapRequestTransform. The install
    /// flags are plain bools here, unlike the nullable ones on ContinueUpdateMapRequest.
    /// </summary>
    public class UpdateMapRequest : IUpdateMapRequest
    {
        /// <summary>
        /// Device to prepare
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// MapUpdate for update.
        /// </summary>
        public IDeviceMapUpdate MapUpdate { get; set; }

        /// <summary>
        /// Part Number of map update
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// <para>The path on the host machine that should be used to store computer
        /// component backups.unlock files </para>
        /// </summary>
        public string AutomotiveBackupPath { get; set; }

        /// <summary>
        /// <para> true: internal installation is allowed and can be done</para>
        /// <para> false: internal installation is not allowed</para>
        /// </summary>
        public bool AllowInternalInstall { get; set; }

        /// <summary>
        /// <para> true: SD installation is allowed and can be done</para>
        /// <para> false: SD installation is not allowed</para>
        /// </summary>
        public bool AllowSdInstall { get; set; }

        /// <summary>
        /// List of Locales to install
        /// </summary>
        public IReadOnlyList<string> Locales { get; set; }

        /// <summary>
        /// Flag on whether we should retain the built image (for debugging purposes).
        /// FOR INTERNAL USE ONLY  - DO NOT DOCUMENT / EXPOSE TO USERS!
        /// </summary>
        public bool RetainBuiltImage { get; set; }
    }
}
