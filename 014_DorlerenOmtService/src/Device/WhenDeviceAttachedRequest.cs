using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Filters the attach notification by device identifiers, one list to include and one to
    /// exclude.
    /// </summary>
    public class WhenDeviceAttachedRequest
    {
        /// <summary>
        /// Specify devices to include in the response
        /// </summary>
        public List<IDeviceIdentifier> WhiteList { get; set; }

        /// <summary>
        /// Specify devices not to include in the response
        /// </summary>
        public List<IDeviceIdentifier> BlackList { get; set; }
    }
}
