using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;

using CancellationTokenSource = System.Threading.CancellationTokenSource;

namespace Dorleren.Omt.Device.Detection
{
    /// <summary>
    /// Detection entry point for ANT devices reached through a wireless stick and for USB mass
    /// storage devices.
    /// </summary>
    public interface IDeviceManager
    {
        #region ANT Stick & Devices

        /// <summary>
        /// Current stick state; changes are announced through AntStickStatusChanged.
        /// </summary>
        AntStickStatus AntStickStatus { get; }

        /// <summary>
        /// Occurs when the ANT stick connects or disconnects.
        /// </summary>
        event EventHandler<AntStickEventArgs> AntStickStatusChanged;

        /// <summary>
        /// Occurs when the detector is about to pass new data to the app.
        /// </summary>
        event EventHandler<DeviceEventArgs> KnownAntDeviceHasNewData;

        /// <summary>
        /// Search for new ants devices and retrieve their device info properties. 
        /// </summary>
        /// <param name="whitelist">AntDeviceId whitelist. If null or empty, all devices are allowed.</param>
        /// <param name="blacklist">AntDeviceId blacklist. If null or empty, no devices are forbidden.</param>
        /// <returns>The awaited result is an IDeviceInfo representing the device or null if no device was found.</returns>
        Task<IDeviceInfo> GetNewAntDeviceAsync(IEnumerable<IDeviceIdentifier> whitelist, IEnumerable<IDeviceIdentifier> blacklist, CancellationTokenSource cts);
        
        /// <summary>
        /// Sets the whitelist to filter devices returned by GetNewAntDeviceAsync.
        /// </summary>
        void SetANTWhitelist(IEnumerable<IDeviceIdentifier> whitelist);

        #endregion

        #region USB Mass Storage Devices

        /// <summary>
        /// Loads the device. Loading and returned device should be of the same type as FindAttachedDevicesAsync() has returned. 
        /// </summary>
        /// <param name="mountPoint">mountPoint</param>
        /// <returns>Loaded IDevice. May be null if file system not found.</returns>
        Task<IDevice> LoadDeviceAsync(IMountPoint mountPoint);

        /// <summary>
        /// Occurs when detector detects changes in USB Mass Storage Devices
        /// </summary>
        event EventHandler<DeviceListEventArgs> DevicesChangedEvent;

        /// <summary>
        /// Gets a value indicating whether to remount the device for easy detection.
        /// </summary>
        /// <remarks>This is typically needed, when a usb mass storage device must be remounted to Dorleren mode so the device can be detected. Once it is detected successfully the device will be remounted to the state before detection.</remarks>
        bool RemountRenbeDexToMassStorage { get; set; }

        /// <summary>
        /// Reports drives that cannot be unmounted, carrying every disk id mapped to the same
        /// physical drive.
        /// </summary>
        event EventHandler<UnmountableDeviceEventArgs> UnmountableDeviceDetected;

        /// <summary>
        /// Gets all attached (active) Dorleren and Standard devices. Throws off OperationCancelled if a scan is not possible.
        /// </summary>
        Task<IEnumerable<IDeviceInfo>> FindAttachedDevicesAsync();

        /// <summary>
        /// Gets all attached (active) Dorleren and Standard devices. Throws off OperationCancelled if a scan is not possible.
        /// </summary>
        Task<IEnumerable<IDeviceInfo>> FindAttachedDevicesAsync(bool includeInaccessible);

        /// <summary>
        /// Gets all attached (active) Dorleren and Standard devices. Throws off OperationCancelled if a scan is not possible.
        /// </summary>
        /// <remarks>
        /// Results are an approximation, as "currently attached and mounted" may change at any point.
        /// </remarks>
        /// <returns>Info for mounted and remountable devices.</returns>
        Task<AttachedDeviceInfosDto> GetAttachedDeviceInfosAsync();

        /// <summary>
        /// Finds only device that were connected and device which were disconnected. 
        /// Also notifies not SupportedDevices.
        /// </summary>
        Task<DeviceConnections> FindDeviceConnectionsAsync();

        /// <summary>
        /// Gets all attached (active) unsupported devices. 
        /// </summary>
        Task<IEnumerable<IUnsupportedDevice>> FindAttachedUnsupportedDevicesAsync();

        /// <summary>
        /// Notifies that to pass the current list of ModeDevices to the app.
        /// </summary>
        void NotifyDevicesChanged();

        /// <summary>
        /// Sets the time to remount
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns>whether device could be remounted or not (e.g. insufficient access rights)</returns>
        bool SetTimeRemountRenbeDex(IDeviceInfo deviceInfo);

        /// <summary>
        /// Records a device whose contents could not be read, so it can be handled apart from
        /// loadable devices.
        /// </summary>
        void AddUnreadableDevice(IDeviceInfo device);

        #endregion USB Mass Storage Devices
    }
}
