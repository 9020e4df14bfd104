using System;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Base type for configuration requests to the Device Service.
    /// </summary>
    public class DeviceServiceConfigurationRequest
    {
        /// <summary>
        /// Indicates if the request to the device service is intended to keep the device alive
        /// through periodic requests for its serial number. If true, the serial number request
        /// will occur at regular, configurable intervals. If false, the serial request will be performed
        /// when a device disconnects from the computer in order to indicate the device that was disconnected.
        /// </summary>
        public bool? KeepAlive { get; set; }

        /// <summary>
        /// The interval at which the serial number request is performed when <see cref="KeepAlive"/> is set.
        /// </summary>
        public TimeSpan KeepAliveTimeout { get; set; }

        /// <summary>
        /// Indicates whether the request to the device service is intended to ask the service
        /// to remount the volume that mounts as Dorleren Mode if found for the discovered devices.
        /// </summary>
        public bool? RemountRenbeDexToMassStorage { get; set; }
    }
}
