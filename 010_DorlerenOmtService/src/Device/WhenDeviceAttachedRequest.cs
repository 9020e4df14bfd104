using Dorleren.Omt.Device.DataTypes;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Request to start a new Device Search
    /// </summary>
    public class WhenDeviceAttachedRequest
    {
        /// <summary>
        /// Holds the identifiers to include and exclude. Either list may be left null, because the
        /// request sets no default.
        /// </summary>
        public List<IDeviceIdentifier> WhiteList { get; set; }

        public List<IDeviceIdentifier> BlackList { get; set; }
    }
}
