/*
 * Holds a snapshot of one device's identity, firmware, capabilities, storage and settings data,
 * and can be serialized with DataContractSerializer. The public reader constructor fills every
 * field from an IDeviceReader and pairs the result with a supplied mount point. The other public
 * constructor copies any IDevice, and ChangeMountPoint uses that same copy path to build a new
 * instance bound to a different mount point. Grouped data is stored as flat lists and regrouped
 * into lookups each time a property is read. Both construction paths set the pairing status to
 * PairingUnknown instead of taking it from the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// The mount point field is typed as IMountPoint, so each concrete mount point class that may
    /// be stored there is listed as a known type. A mount point of an unlisted type would make
    /// serialization fail.
    /// </summary>
    [DataContract]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    [KnownType(typeof(AntFSMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    public class DorlerenDevice : IDevice
    {
        private const string UnicodeMapsDataType = "UnicodeMaps";

        /// <summary>
        /// The data contract is placed on the fields, not on the properties, so the serializer
        /// writes and restores the private readonly fields directly. Order fixes the element order
        /// and Name fixes the element name. Renaming a field does not change the serialized form,
        /// but changing a Name or an Order does.
        /// </summary>
        [DataMember(Order = 1, Name = "UnitId")]
        private readonly uint m_unitId;
        [DataMember(Order = 2, Name = "DeviceType")]
        private readonly ushort m_deviceType;
        [DataMember(Order = 3, Name = "ManufacturerId")]
        private readonly ushort m_manufacturerId;
        [DataMember(Order = 4, Name = "Model")]
        private readonly string m_model;
        [DataMember(Order = 5, Name = "PairingStatus")]
        private readonly PairingStatus m_pairingStatus;
        [DataMember(Order = 6, Name = "FirmwarePartNumber")]
        private readonly string m_firmwarePartNumber;
        [DataMember(Order = 7, Name = "FirmwareVersion")]
        private readonly string m_firmwareVersion;
        [DataMember(Order = 8, Name = "FirstFix")]
        private readonly long m_firstFix;
        [DataMember(Order = 9, Name = "ActiveVoices")]
        private readonly ReadOnlyCollection<string> m_activeVoices;
        [DataMember(Order = 10, Name = "UnlockCodes")]
        private readonly ReadOnlyCollection<string> m_unlockCodes;
        [DataMember(Order = 11, Name = "DeviceXml")]
        private readonly string m_deviceXml;
        [DataMember(Order = 12, Name = "ActiveLanguage")]
        private readonly string m_activeLanguage;
        [DataMember(Order = 13, Name = "RequiresExplicitFileDelete")]
        private readonly bool m_requiresExplicitFileDelete;
        [DataMember(Order = 14, Name = "IsSetupIncomplete")]
        private readonly bool m_isSetupIncomplete;
        [DataMember(Order = 15, Name = "OemVolumes")]
        private readonly ReadOnlyCollection<OEMVolume> m_oemVolumes;
        [DataMember(Order = 16, Name = "DataTypes")]
        private readonly IList<DeviceDataType> m_dataTypes;
        [DataMember(Order = 17, Name = "UpdateFiles")]
        private readonly IEnumerable<DeviceUpdateFile> m_updateFiles;
        /// <summary>
        /// This field is serialized under the element name MountPoint_v2, not under the field name.
        /// Serialized data that uses any other element name leaves this field null after
        /// deserialization.
        /// </summary>
        [DataMember(Order = 18, Name = "MountPoint_v2")]
        private readonly IMountPoint m_mountPoint;
        [DataMember(Order = 19, Name = "MaxIqApps")]
        private readonly int m_maxIqApps;
        [DataMember(Order = 20, Name = "MaxIqAppDiskSpace")]
        private readonly long m_maxIqAppDiskSpace;
        [DataMember(Order = 21, Name = "SupportedDeviceLanguages")]
        private readonly ReadOnlyCollection<string> m_supportedDeviceLanguages;
        [DataMember(Order = 23, Name = "BatteryStatus")]
        private readonly BatteryStatus m_batteryStatus;
        [DataMember(Order = 24, Name = "SupportedSettings")]
        private readonly IList<DeviceFitSetting> m_supportedSettings;
        [DataMember(Order = 25, Name = "SettingsMenu")]
        private readonly FitMenuGroup m_settingsMenu;
        [DataMember(Order = 26, Name = "CanDeleteDeviceXml")]
        private readonly bool m_canDeleteDeviceXml;
        [DataMember(Order = 27, Name = "CanVerifyWifi")]
        private readonly bool m_canVerifyWifi;
        [DataMember(Order = 28, Name = "SdCardInfo")]
        private readonly ExternalStorageLocation m_sdCardInfo;
        [DataMember(Order = 29, Name = "NetworkDeviceIds")]
        private readonly ReadOnlyCollection<uint> m_networkDeviceIds;
        [DataMember(Order = 30, Name = "NetworkGmas")]
        private readonly ReadOnlyCollection<string> m_networkGmas;
        [DataMember(Order = 31, Name = "SupportedTools")]
        private readonly ReadOnlyCollection<SupportedTool> m_supportedTools;
        [DataMember(Order = 32, Name = "SupportsTraffic")]
        private readonly bool m_supportsTraffic;
        [DataMember(Order = 33, Name = "InstalledMediaIqAppCacheSizes")]
        private readonly ReadOnlyDictionary<Guid, long> m_installedMediaIqAppCacheSizes;
        [DataMember(Order = 34, Name = "UpdatesToInstallLocations")]
        private readonly ReadOnlyDictionary<string, string> m_updatesToInstallLocations;
        [DataMember(Order = 35, Name = "SupportsCellularData")]
        private readonly bool m_supportsCellularData;
        [DataMember(Order = 36, Name = "IMEI")]
        private readonly string m_imei;
        [DataMember(Order = 37, Name = "EjectAfterFirmwareTransfer")]
        private readonly bool m_ejectAfterFirmwareTransfer;
        [DataMember(Order = 38, Name = "CiqVersion")]
        private readonly Version m_ciqVersion;


        public uint UnitID => m_unitId;

        public ushort DeviceType => m_deviceType;

        public ushort ManufacturerID => m_manufacturerId;

        public string Model => m_model;

        public PairingStatus PairingStatus => m_pairingStatus;

        public string FirmwarePartNumber => m_firmwarePartNumber;

        public string FirmwareVersion => m_firmwareVersion;

        public long FirstFix => m_firstFix;

        public IReadOnlyCollection<string> ActiveVoices => m_activeVoices;

        public IReadOnlyCollection<string> UnlockCodes => m_unlockCodes;

        public string DeviceXml => m_deviceXml;

        public string ActiveLanguage => m_activeLanguage;

        public bool RequiresExplicitFileDelete => m_requiresExplicitFileDelete;

        public IMountPoint MountPoint => m_mountPoint;

        public bool IsSetupIncomplete => m_isSetupIncomplete;

        public IReadOnlyCollection<OEMVolume> OEMVolumes => m_oemVolumes;

        /// <summary>
        /// Builds a fresh lookup from the flat list on every access, grouped by Name. A null list,
        /// as after deserializing data that lacks this member, gives an empty lookup. Example: with
        /// stored entries named A, A and B, DataTypes["A"] yields two items, and a key that is not
        /// present yields an empty sequence.
        /// </summary>
        public ILookup<string, DeviceDataType> DataTypes => m_dataTypes?.ToLookup(x => x.Name) ??
                                                            Enumerable.Empty<DeviceDataType>().ToLookup(x => x.Name);

        /// <summary>
        /// Uses the same regrouping as DataTypes, keyed by FitFileType.
        /// </summary>
        public ILookup<string, DeviceFitSetting> SupportedSettings => m_supportedSettings?.ToLookup(x => x.FitFileType) ?? 
            Enumerable.Empty<DeviceFitSetting>().ToLookup(x => x.FitFileType);
        public FitMenuGroup SettingsMenu => m_settingsMenu;

        /// <summary>
        /// Keyed by PartNumber, so several update files that share a part number end up in one
        /// group.
        /// </summary>
        public ILookup<string, DeviceUpdateFile> UpdateFiles => m_updateFiles?.ToLookup(x => x.PartNumber) ??
                                                                Enumerable.Empty<DeviceUpdateFile>()
                                                                    .ToLookup(x => x.PartNumber);

        public int MaxIqApps => m_maxIqApps;

        public ReadOnlyDictionary<Guid, long> InstalledMediaIqAppCacheSizes => m_installedMediaIqAppCacheSizes;

        public ReadOnlyDictionary<string, string> UpdatesToInstallLocations => m_updatesToInstallLocations;

        public long MaxIqAppsDiskSpace => m_maxIqAppDiskSpace;

        public IReadOnlyCollection<string> SupportedDeviceLanguages => m_supportedDeviceLanguages;

        public BatteryStatus BatteryStatus => m_batteryStatus;

        public bool CanDeleteDeviceXml => m_canDeleteDeviceXml;

        public bool CanVerifyWifi => m_canVerifyWifi;

        public bool SupportsTraffic => m_supportsTraffic;

        public ExternalStorageLocation SdCardInfo => m_sdCardInfo;
        
        /// <summary>
        /// Falls back to a new empty collection when the field is null. This happens when
        /// deserialized data omits the member, because DataContractSerializer does not run
        /// constructors.
        /// </summary>
        public IReadOnlyCollection<uint> NetworkDeviceIds => m_networkDeviceIds ?? new ReadOnlyCollection<uint>(new List<uint>());

        public IReadOnlyCollection<string> NetworkGmas => m_networkGmas ?? new ReadOnlyCollection<string>(new List<string>());

        public IReadOnlyCollection<SupportedTool> SupportedTools => m_supportedTools ?? new ReadOnlyCollection<SupportedTool>(new List<SupportedTool>());

        public bool SupportsCellularData => m_supportsCellularData;

        public string IMEI => m_imei;

        public bool EjectAfterFirmwareTransfer => m_ejectAfterFirmwareTransfer;

        public Version CiqVersion => m_ciqVersion;

        /// <summary>
        /// Fills all fields from the reader during construction. The fields are readonly, so
        /// picking up newer device state requires a new instance.
        /// </summary>
        public DorlerenDevice(IDeviceReader reader, IMountPoint mountPoint)
        {
            // Both arguments are required. The mount point is stored as given, while every other
            // value comes from the reader.
            if (reader == null) throw new ArgumentNullException(nameof(reader));
            if (mountPoint == null) throw new ArgumentNullException(nameof(mountPoint));

            m_unitId = reader.GetUnitID();
            m_model = reader.GetModel();
            m_deviceType = reader.GetDeviceType();
            m_manufacturerId = reader.GetManufacturerID();
            m_batteryStatus = reader.GetBatteryStatus();
            m_firmwarePartNumber = reader.GetFirmwarePartNumber();
            m_firmwareVersion = reader.GetFirmwareVersion();
            m_firstFix = reader.GetFirstFix();
            // Null voice and unlock code collections are replaced with empty ones. As a result,
            // ActiveVoices and UnlockCodes, which have no null fallback of their own, return empty
            // collections for instances built here.
            m_activeVoices = reader.GetActiveVoices() ?? new ReadOnlyCollection<string>(new List<string>());
            m_unlockCodes = reader.GetUnlockCodes() ?? new ReadOnlyCollection<string>(new List<string>());
            m_deviceXml = reader.GetDeviceXml();
            m_canDeleteDeviceXml = reader.GetCanDeleteDeviceXml();
            m_canVerifyWifi = reader.GetCanVerifyWifi();
            m_activeLanguage = reader.GetActiveLanguage();
            m_requiresExplicitFileDelete = reader.RequiresExplicitFileDelete();
            m_isSetupIncomplete = reader.IsSetupIncomplete();
            m_oemVolumes = reader.GetOEMVolumes() ?? new ReadOnlyCollection<OEMVolume>(new List<OEMVolume>());
            m_supportsTraffic = reader.GetSupportsTraffic();
            m_supportsCellularData = reader.GetSupportsCellularData();
            m_ciqVersion = reader.GetCiqVersion();
            m_imei = reader.GetIMEI();
            m_mountPoint = mountPoint;
            // The pairing status is not read from the reader; it starts as PairingUnknown.
            m_pairingStatus = PairingStatus.PairingUnknown;
            m_ejectAfterFirmwareTransfer = reader.GetEjectAfterFirmwareTransfer();

            var dataTypes = reader.GetDataTypes();
            // The reader returns nested groups of data types. SelectMany flattens them into one
            // list, and DataTypes regroups that list by name when it is read.
            m_dataTypes = dataTypes == null ? new List<DeviceDataType>() : reader.GetDataTypes().SelectMany(x => x).ToList();
            m_supportedSettings = reader.GetSupportedSettings() ?? new List<DeviceFitSetting>();
            m_settingsMenu = reader.GetSettingsMenu();

            m_updateFiles = reader.GetDeviceUpdateFiles() ?? Enumerable.Empty<DeviceUpdateFile>();
            m_maxIqApps = reader.GetMaxIqApps();
            m_maxIqAppDiskSpace = reader.GetMaxIqAppsDiskSpace();
            // These three values are kept exactly as the reader returns them, including null. No
            // empty substitute is made here, unlike in the copy constructor.
            m_installedMediaIqAppCacheSizes = reader.GetInstalledMediaIqAppCacheSizes();
            m_updatesToInstallLocations = reader.GetUpdatesToInstallLocations();
            m_supportedDeviceLanguages = reader.GetSupportedDeviceLanguages();

            // Picks the first external storage location whose Name equals "Map", using ordinal,
            // case-sensitive comparison. Example: with locations named X and Map, it keeps the Map
            // entry. With no match it stores a new default ExternalStorageLocation, so SdCardInfo
            // is non-null for instances built here.
            m_sdCardInfo = reader.GetExternalStorageLocations().FirstOrDefault(x => x.Name.Equals("Map")) ?? new ExternalStorageLocation();

            m_networkDeviceIds = reader.GetNetworkDevices() ?? new ReadOnlyCollection<uint>(new List<uint>());
            m_networkGmas = reader.GetNetworkGmas() ?? new ReadOnlyCollection<string>(new List<string>());
            m_supportedTools = reader.GetSupportedTools() ?? new ReadOnlyCollection<SupportedTool>(new List<SupportedTool>());
        }

        /// <summary>
        /// Copies another device and keeps that device's own mount point.
        /// </summary>
        public DorlerenDevice(IDevice device) : this(device, device.MountPoint)
        {
        }

        /// <summary>
        /// Copy constructor shared with ChangeMountPoint. Collections read through ToList are
        /// copied into new lists, so later changes to the source's collections do not show here.
        /// Each lookup is flattened back into the list form that the fields store.
        /// </summary>
        private DorlerenDevice(IDevice device, IMountPoint mp)
        {
            m_unitId = device.UnitID;
            m_model = device.Model;
            m_deviceType = device.DeviceType;
            m_manufacturerId = device.ManufacturerID;
            m_batteryStatus = device.BatteryStatus;
            m_firmwarePartNumber = device.FirmwarePartNumber;
            m_firmwareVersion = device.FirmwareVersion;
            m_firstFix = device.FirstFix;
            // A null source collection becomes an empty one; otherwise its items are copied into a
            // new list.
            m_activeVoices = device.ActiveVoices == null ? new ReadOnlyCollection<string>(new List<string>()) : new ReadOnlyCollection<string>(device.ActiveVoices.ToList());
            m_unlockCodes = device.UnlockCodes == null ? new ReadOnlyCollection<string>(new List<string>()) : new ReadOnlyCollection<string>(device.UnlockCodes.ToList());
            m_deviceXml = device.DeviceXml;
            m_canDeleteDeviceXml = device.CanDeleteDeviceXml;
            m_canVerifyWifi = device.CanVerifyWifi;
            m_activeLanguage = device.ActiveLanguage;
            m_requiresExplicitFileDelete = device.RequiresExplicitFileDelete;
            m_isSetupIncomplete = device.IsSetupIncomplete;
            m_oemVolumes = device.OEMVolumes == null ? new ReadOnlyCollection<OEMVolume>(new List<OEMVolume>()) : new ReadOnlyCollection<OEMVolume>(device.OEMVolumes.ToList());
            m_supportsTraffic = device.SupportsTraffic;
            m_supportsCellularData = device.SupportsCellularData;
            m_imei = device.IMEI;
            m_ejectAfterFirmwareTransfer = device.EjectAfterFirmwareTransfer;
            m_ciqVersion = device.CiqVersion;
            m_mountPoint = mp;
            // The pairing status is reset to PairingUnknown rather than copied, so neither a copy
            // nor a device with a changed mount point carries the source's pairing status.
            m_pairingStatus = PairingStatus.PairingUnknown;

            // Flattening the lookup with SelectMany recovers every element across all keys. The
            // lookup getters on a DorlerenDevice never return null, so the null branches matter
            // only for other IDevice implementations.
            m_dataTypes = device.DataTypes == null ? new List<DeviceDataType>() : device.DataTypes.SelectMany(x=>x).ToList();
            m_supportedSettings = device.SupportedSettings == null ? new List<DeviceFitSetting>() : device.SupportedSettings.SelectMany(x=>x).ToList();
            m_settingsMenu = device.SettingsMenu;
            m_updateFiles = device.UpdateFiles == null ? Enumerable.Empty<DeviceUpdateFile>() : device.UpdateFiles.SelectMany(x => x).ToList();
            m_maxIqApps = device.MaxIqApps;
            m_maxIqAppDiskSpace = device.MaxIqAppsDiskSpace;
            // Missing dictionaries become empty read-only ones. Dictionaries that are present are
            // kept by reference, not copied.
            m_installedMediaIqAppCacheSizes = device.InstalledMediaIqAppCacheSizes ?? new ReadOnlyDictionary<Guid, long>(new Dictionary<Guid, long>());
            m_updatesToInstallLocations = device.UpdatesToInstallLocations ?? new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            // Unlike the other collections, a null language list stays null here.
            m_supportedDeviceLanguages = device.SupportedDeviceLanguages == null ? null : new ReadOnlyCollection<string>(device.SupportedDeviceLanguages.ToList());
            m_sdCardInfo = device.SdCardInfo;
            // No null check is needed when the source is a DorlerenDevice, since its getters
            // already substitute empty collections; other IDevice implementations must not return
            // null here.
            m_networkDeviceIds = new ReadOnlyCollection<uint>(device.NetworkDeviceIds.ToList());
            m_networkGmas = new ReadOnlyCollection<string>(device.NetworkGmas.ToList());
            m_supportedTools = new ReadOnlyCollection<SupportedTool>(device.SupportedTools.ToList());
        }

        /// <summary>
        /// Returns a new device that copies the source through the private copy constructor but is
        /// bound to mp. The source instance is not modified, and both arguments must be non-null.
        /// </summary>
        public static IDevice ChangeMountPoint(IDevice device, IMountPoint mp) 
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (mp == null)
            {
                throw new ArgumentNullException(nameof(mp));
            }

            return new DorlerenDevice(device, mp);
        }
    }
}
