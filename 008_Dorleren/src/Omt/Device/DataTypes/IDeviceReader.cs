/*
 * Reads device facts one getter at a time, with a Get method for most IDevice properties plus a
 * media volume descriptor and a list of external storage locations. It is disposable, so a caller
 * should dispose it once reading is done. The interface itself imposes no order on the calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.DataTypes.FitSettings;

namespace Dorleren.Omt.Device.DataTypes
{
    public interface IDeviceReader : IDisposable
    {
        uint GetUnitID();

        ushort GetDeviceType();

        ushort GetManufacturerID();

        BatteryStatus GetBatteryStatus();

        string GetModel();

        string GetFirmwarePartNumber();

        string GetFirmwareVersion();

        long GetFirstFix();

        string GetDeviceXml();

        bool GetCanDeleteDeviceXml();

        bool GetCanVerifyWifi();

        ReadOnlyCollection<string> GetActiveVoices();

        ReadOnlyCollection<string> GetUnlockCodes();

        ILookup<string, DeviceDataType> GetDataTypes();

        /// <summary>
        /// Returns a flat list, unlike GetDataTypes, which already returns a lookup, while IDevice
        /// exposes supported settings as a lookup keyed by string.
        /// </summary>
        List<DeviceFitSetting> GetSupportedSettings();
        
        FitMenuGroup GetSettingsMenu();

        IEnumerable<DeviceUpdateFile> GetDeviceUpdateFiles();

        string GetActiveLanguage();

        bool RequiresExplicitFileDelete();

        bool IsSetupIncomplete();

        ReadOnlyCollection<OEMVolume> GetOEMVolumes();

        bool GetSupportsTraffic();

        bool GetSupportsCellularData();

        string GetIMEI();

        long GetMaxIqAppsDiskSpace();

        int GetMaxIqApps();

        ReadOnlyDictionary<Guid, long> GetInstalledMediaIqAppCacheSizes();

        ReadOnlyDictionary<string, string> GetUpdatesToInstallLocations();

        ReadOnlyCollection<string> GetSupportedDeviceLanguages();

        ReadOnlyCollection<InstalledIqApp> GetInstalledIqApps();

        /// <summary>
        /// Returns a collection of storage locations, whereas IDevice exposes a single SdCardInfo.
        /// </summary>
        ReadOnlyCollection<ExternalStorageLocation> GetExternalStorageLocations();

        ReadOnlyCollection<uint> GetNetworkDevices();

        ReadOnlyCollection<string> GetNetworkGmas();

        ReadOnlyCollection<SupportedTool> GetSupportedTools();

        string GetMediaVolumeDescriptor();

        bool GetEjectAfterFirmwareTransfer();
    }
}
