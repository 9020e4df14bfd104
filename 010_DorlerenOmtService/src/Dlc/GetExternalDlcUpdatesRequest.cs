using System;

using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Request for DLC updates from an external endpoint for a detailed device.
    /// </summary>
    public class GetExternalDlcUpdatesRequest
    {
        /// <summary>
        /// The endpoint URI
        /// </summary>
        public Uri EndpointUri
        {
            get;
            set;
        }

        /// <summary>
        /// The device
        /// </summary>
        public IDetailedDevice Device
        {
            get;
            set;
        }
    }
}
