/*
 * Disposable source of device data, with one Get method for each item. It returns the same kinds
 * of values that IDevice exposes as properties, plus a media volume descriptor. The caller owns
 * the reader and disposes it when reading is finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;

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
        /// Returns a mutable List, whereas IDevice exposes supported settings as an ILookup keyed
        /// by string.
        /// </summary>
        List<DeviceFitSetting> GetSupportedSettings();

        FitMenuGroup GetSettingsMenu();

        /// <summary>
        /// Returns a plain sequence, whereas IDevice groups update files in an ILookup.
        /// </summary>
        IEnumerable<DeviceUpdateFile> GetDeviceUpdateFiles();

        string GetActiveLanguage();

        bool RequiresExplicitFileDelete();

        bool IsSetupIncomplete();

        ReadOnlyCollection<OEMVolume> GetOEMVolumes();

        bool GetSupportsTraffic();

        bool GetSupportsCellularData();

        Version GetCiqVersion();

        string GetIMEI();

        long GetMaxIqAppsDiskSpace();

        int GetMaxIqApps();

        ReadOnlyDictionary<Guid, long> GetInstalledMediaIqAppCacheSizes();

        /// <summary>
        /// KVP of the expected location on the device to the path of the file on the host.
        /// </summary>
        ReadOnlyDictionary<string, string> GetUpdatesToInstallLocations();

        ReadOnlyCollection<string> GetSupportedDeviceLanguages();

        /// <summary>
        /// Returns available external storage locations
        /// </summary>
        ReadOnlyCollection<ExternalStorageLocation> GetExternalStorageLocations();

        ReadOnlyCollection<uint> GetNetworkDevices();

        ReadOnlyCollection<string> GetNetworkGmas();

        ReadOnlyCollection<SupportedTool> GetSupportedTools();

        /// <summary>
        /// Has no matching property on IDevice.
        /// </summary>
        string GetMediaVolumeDescriptor();

        bool GetEjectAfterFirmwareTransfer();
    }
}
