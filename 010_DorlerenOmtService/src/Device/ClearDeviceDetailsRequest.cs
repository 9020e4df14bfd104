using System.Collections.Generic;

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Represents a request to clear device details
    /// </summary>
    public class ClearDeviceDetailsRequest
    {
        /// <summary>
        /// An enumerable of identifiers, that if the list of devices currently
        /// connected contains any of these, the connected devices list will not
        /// be cleared
        /// </summary>
        public IEnumerable<IDeviceIdentifier> Blacklist
        {
            // If any connected device matches one of these identifiers, the connected devices list
            // is kept.
            get;
            set;
        }
    }
}
