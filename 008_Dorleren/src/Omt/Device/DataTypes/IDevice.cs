using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.DataTypes.FitSettings;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Represents a device that can be connected to.
    /// </summary>
    public interface IDevice : IDeviceInfo
    {
        /// <summary>
        /// A collection of Fit-defined data types that the device supports.
        /// </summary>
        ILookup<string,DeviceDataType> DataTypes { get; }

        /// <summary>
        /// A collection of Fit-defined setting types that the device supports.
        /// </summary>
        ILookup<string, DeviceFitSetting> SupportedSettings { get; }

        /// <summary>
        /// The settings menu of the device.
        /// </summary>
        FitMenuGroup SettingsMenu { get; }

        /// <summary>
        /// A collection of update files which exist on the device.
        /// </summary>
        ILookup<string, DeviceUpdateFile> UpdateFiles { get; }

        /// <summary>
        /// A string representing the version of the MPU firmware on the device.
        /// </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// A collection of active voices
        /// </summary>
        IReadOnlyCollection<string> ActiveVoices { get; }

        /// <summary>
        /// A collection of unlock codes
        /// </summary>
        IReadOnlyCollection<string> UnlockCodes { get; }

        /// <summary>
        /// A string describing the active language.
        /// </summary>
        string ActiveLanguage { get; }

        /// <summary>
        /// A string representing the xml version of the device.xml file.
        /// </summary>
        string DeviceXml { get; }

        /// <summary>
        /// The device XML, parsed.
        /// </summary>
        DeviceXmlUtil.XmlDevice XmlDevice { get; }

        /// <summary>
        /// First fix indicating if the device has ever downloaded data.
        /// </summary>
        long FirstFix { get; }

        /// <summary>
        /// Device requires a delete operation before writing a file to a known file path.
        /// </summary>
        bool RequiresExplicitFileDelete { get; }

        /// <summary>
        /// Setup is incomplete (still writing data, first device observation)
        /// </summary>
        bool IsSetupIncomplete { get; }

        /// <summary>
        /// enumerable property to return info on OEM volumes installed on the device
        /// </summary>
        IReadOnlyCollection<OEMVolume> OEMVolumes { get; }

        /// <summary>
        /// Whether or not this device supports satellite live traffic data.
        /// </summary>
        bool SupportsTraffic { get; } 

        /// <summary>
        /// Whether or not this device is 4G/LTE and requires data activation.
        /// </summary>
        bool SupportsCellularData { get; }

        /// <summary>
        /// The IMEI for 4G/LTE devices
        /// </summary>
        string IMEI { get; }

        /// <summary>
        /// The maximum number of IQ Apps this device can have installed. 
        /// A value of '0' means no IQ Apps are supported on this device currently.
        /// </summary>
        int MaxIqApps { get; }

        /// <summary>
        /// The total amount of space allocated for IQ apps in bytes.
        /// </summary>
        long MaxIqAppsDiskSpace { get; }

        /// <summary>
        /// The IQ apps that are currently stored as media apps, the key is the UID, and the value is the downloaded cache size.
        /// </summary>
        ReadOnlyDictionary<Guid, long> InstalledMediaIqAppCacheSizes { get; }

        /// <summary>
        /// key is iq file name, value is device location
        /// </summary>
        ReadOnlyDictionary<string, string> UpdatesToInstallLocations { get; }

        /// <summary>
        /// These are the user selectable languages supported on this device
        /// </summary>
        IReadOnlyCollection<string> SupportedDeviceLanguages { get; }

        /// <summary>
        /// IQ apps installed on the device.
        /// </summary>
        IReadOnlyCollection<InstalledIqApp> InstalledIqApps { get; }

        /// <summary>
        /// Return the battery status
        /// </summary>
        BatteryStatus BatteryStatus { get; }

        /// <summary>
        /// Device will allow deletion of the C:/DORLEREN/device.xml file.
        /// </summary>
        bool CanDeleteDeviceXml { get; }

        /// <summary>
        /// Properties of the SD Card.
        /// </summary>
        ExternalStorageLocation SdCardInfo { get; }

        /// <summary>
        /// A list of network device ids
        /// </summary>
        IReadOnlyCollection<uint> NetworkDeviceIds { get; }

        /// <summary>
        /// List of network GMAs.
        /// </summary>
        IReadOnlyCollection<string> NetworkGmas { get; }

        /// <summary>
        /// A list of supported tools for the connected device.
        /// </summary>
        IReadOnlyCollection<SupportedTool> SupportedTools { get; }

        /// <summary>
        /// Whether we can verify the wifi password entered by the user with this device.
        /// </summary>
        bool CanVerifyWifi { get; }

        /// <summary>
        /// Whether the device should be ejected after a firmware transfer.
        /// </summary>
        bool EjectAfterFirmwareTransfer { get; }
    }
}
