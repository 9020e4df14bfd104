using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Device.Detection
{
    /// <summary>
    /// Raised through IDeviceManager.UnmountableDeviceDetected for drives that cannot be unmounted.
    /// </summary>
    public class UnmountableDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a set of disk ids representing multiple drive letters mapping to a physical drive.
        /// </summary>
        public IEnumerable<string> DiskId { get; }

        /// <summary>
        /// Initializes a new instance of UnmountableDeviceEventArgs
        /// </summary>
        /// <param name="diskIds">collection of disk ids of drives that cannot be unmounted.</param>      
        public UnmountableDeviceEventArgs(IEnumerable<string> diskIds)
        {
            // A null argument becomes an empty sequence; one physical drive can appear as several
            // ids here.
            DiskId = diskIds ?? Enumerable.Empty<string>();
        }
    }
}
