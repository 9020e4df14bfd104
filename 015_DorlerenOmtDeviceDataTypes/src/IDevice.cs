/*
 * Describes a connected device through read-only properties, adding to the identity and mount
 * point it inherits from IDeviceInfo. Keyed collections are ILookup, so one key can hold several
 * entries and a missing key yields an empty sequence instead of throwing. SettingsMenu is a
 * FitMenuGroup tree that callers can filter by applicability with GetMenu.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.DataTypes
{
    public interface IDevice : IDeviceInfo
    {
        ILookup<string, DeviceDataType> DataTypes { get; }

        ILookup<string, DeviceFitSetting> SupportedSettings { get; }

        FitMenuGroup SettingsMenu { get; }

        ILookup<string, DeviceUpdateFile> UpdateFiles { get; }
        string FirmwareVersion { get; }
        IReadOnlyCollection<string> ActiveVoices { get; }
        IReadOnlyCollection<string> UnlockCodes { get; }
        string ActiveLanguage { get; }
        string DeviceXml { get; }
        long FirstFix { get; }
        bool RequiresExplicitFileDelete { get; }
        bool IsSetupIncomplete { get; }
        IReadOnlyCollection<OEMVolume> OEMVolumes { get; }
        bool SupportsTraffic { get; }
        bool SupportsCellularData { get; }
        Version CiqVersion { get; }
        string IMEI { get; }
        int MaxIqApps { get; }
        long MaxIqAppsDiskSpace { get; }

        /// <summary>
        /// KVP of App GUID (dorleren_app_guid) to CIQ app cache size on the Media volume in bytes
        /// </summary>
        ReadOnlyDictionary<Guid, long> InstalledMediaIqAppCacheSizes { get; }

        /// <summary>
        /// KVP of the expected location on the device to the path of the file on the host.
        /// </summary>
        ReadOnlyDictionary<string, string> UpdatesToInstallLocations { get; }

        IReadOnlyCollection<string> SupportedDeviceLanguages { get; }
        BatteryStatus BatteryStatus { get; }
        bool CanDeleteDeviceXml { get; }
        bool CanVerifyWifi { get; }
        /// <summary>
        /// A single external storage location, whereas IDeviceReader returns a collection of them.
        /// </summary>
        ExternalStorageLocation SdCardInfo { get; }
        IReadOnlyCollection<uint> NetworkDeviceIds { get; }
        IReadOnlyCollection<string> NetworkGmas { get; }
        IReadOnlyCollection<SupportedTool> SupportedTools { get; }
        bool EjectAfterFirmwareTransfer { get; }
    }
}
