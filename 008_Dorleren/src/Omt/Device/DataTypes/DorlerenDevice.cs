using System;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.DataTypes.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Serializable snapshot of one connected device. Every field is readonly and set once in a
    /// constructor, so a new mount point means a new instance built by ChangeMountPoint rather than
    /// a mutation. The KnownType list names every concrete mount point the serializer may meet
    /// behind the IMountPoint field, and a new mount point class must be added here or that field
    /// will fail to serialize.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AntFSMountPoint))]
    [KnownType(typeof(DeviceManagementMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(UnknownMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    public class DorlerenDevice : IDevice, IDeviceInfo, IDeviceIdentifier, IMountable
    {
        #region Private Member Variables
        /// <summary>
        /// Not referenced anywhere in this class.
        /// </summary>
        const string UnicodeMapsDataType = "UnicodeMaps";
        /// <summary>
        /// The Name and Order values are the serialized contract. Renaming a field is harmless, but
        /// changing a Name or Order breaks reading previously stored data.
        /// </summary>
        [DataMember(Name = "UnitId", Order = 1)]
        private readonly uint m_unitId;
        [DataMember(Name = "DeviceType", Order = 2)]
        private readonly UInt16 m_deviceType;
        [DataMember(Name = "ManufacturerId", Order = 3)]
        private readonly UInt16 m_manufacturerId;
        [DataMember(Name = "Model", Order = 4)]
        private readonly string m_model;
        [DataMember(Name = "PairingStatus", Order = 5)]
        private readonly PairingStatus m_pairingStatus;
        [DataMember(Name = "FirmwarePartNumber", Order = 6)]
        private readonly string m_firmwarePartNumber;
        [DataMember(Name = "FirmwareVersion", Order = 7)]
        private readonly string m_firmwareVersion;
        [DataMember(Name = "FirstFix", Order = 8)]
        private readonly Int64 m_firstFix;
        [DataMember(Name = "ActiveVoices", Order = 9)]
        private readonly ReadOnlyCollection<string> m_activeVoices;
        [DataMember(Name = "UnlockCodes", Order = 10)]
        private readonly ReadOnlyCollection<string> m_unlockCodes;
        [DataMember(Name = "DeviceXml", Order = 11)]
        private readonly string m_deviceXml;
        [DataMember(Name = "ActiveLanguage", Order = 12)]
        private readonly string m_activeLanguage;
        [DataMember(Name = "RequiresExplicitFileDelete", Order = 13)]
        private readonly bool m_requiresExplicitFileDelete;
        [DataMember(Name = "IsSetupIncomplete", Order = 14)]
        private readonly bool m_isSetupIncomplete;
        [DataMember(Name = "OemVolumes", Order = 15)]
        private readonly ReadOnlyCollection<OEMVolume> m_oemVolumes;
        /// <summary>
        /// Held as a flat list and grouped by Name only when DataTypes is read, because an ILookup
        /// cannot be serialized directly.
        /// </summary>
        [DataMember(Name = "DataTypes", Order = 16)]
        private readonly IList<DeviceDataType> m_dataTypes;
        /// <summary>
        /// Held as a materialized list in both constructors where possible so the serializer walks
        /// concrete data rather than a deferred query.
        /// </summary>
        [DataMember(Name = "UpdateFiles", Order = 17)]
        private readonly IEnumerable<DeviceUpdateFile> m_updateFiles;
        /// <summary>
        /// The member name carries a suffix, which keeps it distinct from any older entry under the
        /// plain name.
        /// </summary>
        [DataMember(Name = "MountPoint_v2", Order = 18)]
        private readonly IMountPoint m_mountPoint;
        [DataMember(Name = "MaxIqApps", Order = 19)]
        private readonly int m_maxIqApps;
        [DataMember(Name = "MaxIqAppDiskSpace", Order = 20)]
        private readonly long m_maxIqAppDiskSpace;
        [DataMember(Name = "SupportedDeviceLanguages", Order = 21)]
        private readonly ReadOnlyCollection<string> m_supportedDeviceLanguages;
        [DataMember(Name = "InstalledIqApps", Order = 22)]
        private readonly ReadOnlyCollection<InstalledIqApp> m_installedIqApps;
        [DataMember(Name = "BatteryStatus", Order = 23)]
        private readonly BatteryStatus m_batteryStatus;
        [DataMember(Name = "SupportedSettings", Order = 24)]
        private readonly IList<DeviceFitSetting> m_supportedSettings;
        [DataMember(Name = "SettingsMenu", Order = 25)]
        private readonly FitMenuGroup m_settingsMenu;
        [DataMember(Name = "CanDeleteDeviceXml", Order = 26)]
        private readonly bool m_canDeleteDeviceXml;
        [DataMember(Name = "CanVerifyWifi", Order = 27)]
        private readonly bool m_canVerifyWifi;
        [DataMember(Name = "SdCardInfo", Order = 28)]
        private readonly ExternalStorageLocation m_sdCardInfo;
        [DataMember(Name = "NetworkDeviceIds", Order = 29)]
        private readonly ReadOnlyCollection<uint> m_networkDeviceIds;
        [DataMember(Name = "NetworkGmas", Order = 30)]
        private readonly ReadOnlyCollection<string> m_networkGmas;
        [DataMember(Name = "SupportedTools", Order = 31)]
        private readonly ReadOnlyCollection<SupportedTool> m_supportedTools;
        [DataMember(Name = "SupportsTraffic", Order = 32)]
        private readonly bool m_supportsTraffic;
        /// <summary>
        /// This field, the next one and the SupportedDeviceLanguages and InstalledIqApps fields are
        /// stored exactly as the reader returns them, so they can be null on an instance built from
        /// a reader.
        /// </summary>
        [DataMember(Name = "InstalledMediaIqAppCacheSizes", Order = 33)]
        private readonly ReadOnlyDictionary<Guid, long> m_installedMediaIqAppCacheSizes;
        [DataMember(Name = "UpdatesToInstallLocations", Order = 34)]
        private readonly ReadOnlyDictionary<string, string> m_updatesToInstallLocations;
        [DataMember(Name = "SupportsCellularData", Order = 35)]
        private readonly bool m_supportsCellularData;
        [DataMember(Name = "IMEI", Order = 36)]
        private readonly string m_imei;
        [DataMember(Name = "EjectAfterFirmwareTransfer", Order = 37)]
        private readonly bool m_ejectAfterFirmwareTransfer;
        #endregion Private Member Variables
        /// <summary>
        /// Get the DorlerenDevice Unit ID.
        /// </summary>
        public uint UnitID { get { return m_unitId; } }
        /// <summary>
        /// Get the Dorleren Device Type.
        /// </summary>
        public UInt16 DeviceType { get { return m_deviceType; } }
        /// <summary>
        /// Get the DorlerenDevice Manufacturer's ID.
        /// </summary>
        public UInt16 ManufacturerID { get { return m_manufacturerId; } }
        /// <summary>
        /// Get the DorlerenDevice Model.
        /// </summary>
        public string Model { get { return m_model; } }
        /// <summary>
        /// Get the DorlerenDevice PairingStatus
        /// </summary>
        public PairingStatus PairingStatus { get { return m_pairingStatus; } }
        /// <summary>
        /// Get the DorlerenDevice Firmware Part Number.
        /// </summary>
        public string FirmwarePartNumber { get { return m_firmwarePartNumber; } }
        /// <summary>
        /// Get the DorlerenDevice Firmware Version.
        /// </summary>
        public string FirmwareVersion { get { return m_firmwareVersion; } }
        /// <summary>
        /// Get the Date of first fix (Seconds since Jan 1, UTC)
        /// </summary>
        public Int64 FirstFix { get { return m_firstFix; } }
        /// <summary>
        /// Get a collection of the active voices on the device.
        /// </summary>
        public IReadOnlyCollection<string> ActiveVoices { get { return m_activeVoices; } }
        /// <summary>
        /// Get a collection of the device's unlock codes
        /// </summary>
        public IReadOnlyCollection<string> UnlockCodes { get { return m_unlockCodes; } }
        /// <summary>
        /// Get the DorlerenDevice DeviceXml
        /// </summary>
        public string DeviceXml { get { return m_deviceXml; } }

        public DeviceXmlUtil.XmlDevice XmlDevice => DeviceXmlUtil.Serializer.Deserialize(m_deviceXml);
        /// <summary>
        /// Get the active language setting of this device.
        /// </summary>
        public string ActiveLanguage { get { return m_activeLanguage; } }
        /// <summary>
        /// Get whether or not to explicitly delete files from the device or recursively delete the parent directory.
        /// </summary>
        public bool RequiresExplicitFileDelete { get { return m_requiresExplicitFileDelete; } }
        /// <summary>
        /// This device's mount point.
        /// </summary>
        public IMountPoint MountPoint { get { return m_mountPoint; } }
        /// <summary>
        /// Returns whether or not the setup on this device is incomplete. 
        /// If true, the user must complete setup on the device independently.
        /// </summary>
        public bool IsSetupIncomplete { get { return m_isSetupIncomplete; } }
        /// <summary>
        /// This device's mass storage volumes (if present)
        /// </summary>
        public IReadOnlyCollection<OEMVolume> OEMVolumes { get { return m_oemVolumes; } }
        /// <summary>
        /// Returns a lookup table of DeviceDataTypes, grouped by name.
        /// </summary>
        public ILookup<string, DeviceDataType> DataTypes
        {
            get
            {
                // The field is null after deserializing data that lacks this member, because
                // DataContract deserialization skips constructors. That case yields an empty
                // lookup instead of throwing.
                if (m_dataTypes != null)
                {
                    // A new lookup is built on every read, so callers that query repeatedly should
                    // keep the result.
                    return m_dataTypes.ToLookup(x => x.Name);
                }
                
                return Enumerable.Empty<DeviceDataType>().ToLookup(x => x.Name);
            }            
        }

        /// <summary>
        /// Indicates whether or not this device can verify WiFi. 
        /// </summary>
        public bool CanVerifyWifi { get { return m_canVerifyWifi; } }

        /// <summary>
        /// Get a collection of this device's supported device settings.
        /// </summary>
        public ILookup<string, DeviceFitSetting> SupportedSettings
        {
            // This follows the same null rule as DataTypes, but settings are grouped by
            // FitFileType.
            get
            {
                if (m_supportedSettings != null)
                {
                    return m_supportedSettings.ToLookup(x => x.FitFileType);
                }
                return Enumerable.Empty<DeviceFitSetting>().ToLookup(x => x.FitFileType); 
            }
        }

        /// <summary>
        /// Get a collection of this device’s user configurable settings.
        /// </summary>
        public FitMenuGroup SettingsMenu
        {
            get { return m_settingsMenu; }
        }
        /// <summary>
        /// A  Collection of files to be installed on this device to update it.
        /// </summary>
        public ILookup<string, DeviceUpdateFile> UpdateFiles
        {
            // Update files are grouped by PartNumber, so several files can share one key.
            get
            {
                if (m_updateFiles != null)
                {
                    return m_updateFiles.ToLookup(x => x.PartNumber);
                }

                return Enumerable.Empty<DeviceUpdateFile>().ToLookup(x => x.PartNumber); 
            }
        }
        /// <summary>
        /// Get the maximum amount of Connect IQ Apps
        /// supported by this device.
        /// </summary>
        public int MaxIqApps { get { return m_maxIqApps; } }
        /// <summary>
        /// Gets the Read Only dictionary of App IDs mapped to their corresponding cache sizes on this device. 
        /// </summary>
        public ReadOnlyDictionary<Guid, long> InstalledMediaIqAppCacheSizes { get { return m_installedMediaIqAppCacheSizes; } }
        /// <summary>
        /// Gets the Read Only dictionary of Device Update Local Paths mapped to a new install location. 
        /// </summary>
        public ReadOnlyDictionary<string, string> UpdatesToInstallLocations { get { return m_updatesToInstallLocations; } }
        /// <summary>
        /// Gets the remaining disk space available on the device for Connect IQ Applications in bytes.
        /// </summary>
        public long MaxIqAppsDiskSpace { get { return m_maxIqAppDiskSpace; } }
        /// <summary>
        /// Gets the collection of Connect IQ Applications installed on this device.
        /// </summary>
        public IReadOnlyCollection<InstalledIqApp> InstalledIqApps { get { return m_installedIqApps; } }

        /// <summary>
        /// Gets the collection of language codes that are supported by this device.
        /// </summary>
        public IReadOnlyCollection<string> SupportedDeviceLanguages { get { return m_supportedDeviceLanguages; } }
        /// <summary>
        /// An object for information on this device's battery status. 
        /// </summary>
        public BatteryStatus BatteryStatus { get { return m_batteryStatus; } }

        /// <summary>
        /// Indicates whether or not we can remove device.xml from this device.
        /// </summary>
        public bool CanDeleteDeviceXml { get { return m_canDeleteDeviceXml; } }
        /// <summary>
        /// Indicates whether or not we should support traffic for this device.
        /// </summary>
        public bool SupportsTraffic { get { return m_supportsTraffic; } }
        /// <summary>
        /// Indicates whether the device supports transferring to the storage card and map folder.
        /// 
        /// </summary>
        public ExternalStorageLocation SdCardInfo { get { return m_sdCardInfo; } }

        /// <summary>
        /// The device ids of devices that are accessible over the network from this device.  Must be idependently 
        /// paired with this device in order to work with them.
        /// </summary>
        public IReadOnlyCollection<uint> NetworkDeviceIds { get { return m_networkDeviceIds ?? new ReadOnlyCollection<uint>(new List<uint>()); } }
        /// <summary>
        /// The IP Address this device can be reached at if it is on a network.
        /// </summary>
        public IReadOnlyCollection<string> NetworkGmas { get { return m_networkGmas ?? new ReadOnlyCollection<string>(new List<string>()); } }

        /// <summary>
        /// Any tools supported by this device.
        /// </summary>
        public IReadOnlyCollection<SupportedTool> SupportedTools { get { return m_supportedTools ?? new ReadOnlyCollection<SupportedTool>(new List<SupportedTool>()); } }

        /// <summary>
        /// Indicates whether or not this device has a cellular modem.
        /// </summary>
        public bool SupportsCellularData{ get { return m_supportsCellularData; } }
        /// <summary>
        /// The IMEI of this device if one exists.
        /// </summary>
        public string IMEI { get { return m_imei; } }
        /// <summary>
        /// Whether or not to automatically eject the device from the computer when transferring firmware.
        /// </summary>
        public bool EjectAfterFirmwareTransfer { get { return m_ejectAfterFirmwareTransfer; } }
        /// <summary>
        /// Constructor to create a DorlerenDevice object from a Wpd or Usb device
        /// Read all the device specific info from the device.
        /// </summary>
        /// <param name="reader">
        /// A object that implements the IDeviceReader interface.
        /// </param>
        public DorlerenDevice(IDeviceReader reader, IMountPoint mountPoint)
        {
            // Both arguments are required. The mount point is not defaulted because the device
            // cannot be located without it.
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (mountPoint == null)
                throw new ArgumentNullException("mountPoint");

            m_unitId = reader.GetUnitID();
            m_model = reader.GetModel();
            m_deviceType = reader.GetDeviceType();
            m_manufacturerId = reader.GetManufacturerID();
            m_batteryStatus = reader.GetBatteryStatus();
            m_firmwarePartNumber = reader.GetFirmwarePartNumber();
            m_firmwareVersion = reader.GetFirmwareVersion();
            m_firstFix = reader.GetFirstFix();
            // Collections that the reader returns as null become empty, so copies made later never
            // see null from these fields.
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
            m_imei = reader.GetIMEI();
            m_mountPoint = mountPoint;
            // Pairing is never read from the device. Both constructors start it as unknown.
            m_pairingStatus = PairingStatus.PairingUnknown;
            m_ejectAfterFirmwareTransfer = reader.GetEjectAfterFirmwareTransfer();
            // GetDataTypes is called twice when it is not null, so the reader should return the
            // same data on both calls. The grouped result is flattened back into a list so it can
            // be stored.
            m_dataTypes = reader.GetDataTypes() == null ? new List<DeviceDataType>() : reader.GetDataTypes().SelectMany(x => x).ToList(); 
            m_supportedSettings = reader.GetSupportedSettings() ?? new List<DeviceFitSetting>();
            m_settingsMenu = reader.GetSettingsMenu();
            m_updateFiles = reader.GetDeviceUpdateFiles() ?? Enumerable.Empty<DeviceUpdateFile>();
            m_maxIqApps = reader.GetMaxIqApps();
            m_maxIqAppDiskSpace = reader.GetMaxIqAppsDiskSpace();
            m_installedMediaIqAppCacheSizes = reader.GetInstalledMediaIqAppCacheSizes();
            m_updatesToInstallLocations = reader.GetUpdatesToInstallLocations();
            m_supportedDeviceLanguages = reader.GetSupportedDeviceLanguages();
            m_installedIqApps = reader.GetInstalledIqApps();
            // Only the first external location named exactly "Map" is kept, using a case-sensitive
            // comparison. With no match an empty ExternalStorageLocation is stored, but a null
            // list or a null Name would throw here.
            m_sdCardInfo = reader.GetExternalStorageLocations().FirstOrDefault(x => x.Name.Equals("Map")) ?? new ExternalStorageLocation();
            m_networkDeviceIds = reader.GetNetworkDevices() ?? new ReadOnlyCollection<uint>(new List<uint>());
            m_networkGmas = reader.GetNetworkGmas() ?? new ReadOnlyCollection<string>(new List<string>());
            m_supportedTools = reader.GetSupportedTools() ?? new ReadOnlyCollection<SupportedTool>(new List<SupportedTool>());

        }
        /// <summary>
        /// Constructor used for creating a DorlerenDevice from the DeviceState class.
        /// </summary>
        /// <param name="device">The IDevice to create the dorleren device from.</param>
        public DorlerenDevice(IDevice device): this(device, device.MountPoint)
        {}

        /// <summary>
        /// A copy of the device that carries the given (repaired) device XML.
        /// </summary>
        public DorlerenDevice(DeviceXmlUtil.XmlDevice xmlDevice, IDevice device) : this(device)
        {
            m_deviceXml = xmlDevice.ToString();
        }

        /// <summary>
        /// Builds the device from its device XML and the FIT information that DeviceManagement reads
        /// from it (null when the device gives none), with the manufacturer, device type and installed Connect IQ apps known for it.
        /// </summary>
        public DorlerenDevice(DeviceXmlUtil.XmlDevice xmlDevice, DeviceManagement.Fit.IDeviceFitInfo fitInfo, ushort manufacturerId, ushort deviceType, IMountPoint mountPoint, ReadOnlyCollection<InstalledIqApp> installedIqApps = null)
        {
            if (xmlDevice == null)
                throw new ArgumentNullException("xmlDevice");

            m_unitId = xmlDevice.Id;
            m_deviceType = deviceType;
            m_manufacturerId = manufacturerId;
            m_model = xmlDevice.Model.Description;
            m_firmwarePartNumber = xmlDevice.Model.PartNumber;
            m_firmwareVersion = xmlDevice.Model.SoftwareVersion;
            m_deviceXml = xmlDevice.ToString();
            m_mountPoint = mountPoint ?? throw new ArgumentNullException("mountPoint");
            m_pairingStatus = PairingStatus.PairingUnknown;
            m_activeVoices = new ReadOnlyCollection<string>(new List<string>());
            m_unlockCodes = new ReadOnlyCollection<string>(new List<string>());
            m_oemVolumes = new ReadOnlyCollection<OEMVolume>(new List<OEMVolume>());
            m_installedIqApps = installedIqApps ?? new ReadOnlyCollection<InstalledIqApp>(new List<InstalledIqApp>());
            m_dataTypes = (from dataType in xmlDevice.MassStorageMode.DataTypes.Values
                           from file in dataType.Files
                           select new DeviceDataType(dataType.Name, file.Location.Path, file.Location.BaseName, file.Location.FileExtension, file.Location.ExternalPath,
                               (TransferDirectionType)file.TransferDirection, file.Specification.Identifier, string.Empty, file.Location.SupportsBackup,
                               dataType.Extensions.Select(e => new DeviceDataType.ExtensionDataType(e.Key, e.Value)))).ToList();
            m_updateFiles = xmlDevice.MassStorageMode.UpdateFiles
                .Select(x => new DeviceUpdateFile(x.PartNumber, x.Path, x.FileName, x.Version.Major, x.Version.Minor)).ToList();
            m_sdCardInfo = new ExternalStorageLocation();
            if (fitInfo != null)
            {
                // DeviceManagement's FIT enums carry the same values as these.
                m_requiresExplicitFileDelete = fitInfo.RequiresExplicitFileDelete;
                m_isSetupIncomplete = fitInfo.IsSetupIncomplete;
                m_canVerifyWifi = fitInfo.IsWifiVerificationSupported;
                m_batteryStatus = (BatteryStatus)(fitInfo.BatteryStatus ?? 0);
                m_supportedSettings = fitInfo.SupportedSettings
                    .Select(x => new DeviceFitSetting((FitSettingType)x.Type, (FitSettingScope)x.Scope, x.FitFileType)).ToList();
                m_settingsMenu = ToMenuGroup(fitInfo.SettingsMenu);
            }
        }

        private static FitMenuGroup ToMenuGroup(DeviceManagement.Fit.FitMenuGroup group)
        {
            return group == null ? null : new FitMenuGroup(group.Index,
                group.ChildGroups.Select(ToMenuGroup).ToList(),
                group.ChildFields.Select(x => new FitMenuField((FitSettingType)x.Type, (FitSettingApplicability)x.Applicability)).ToList());
        }

        /// <summary>
        /// You should never call this constructor directly. 
        /// Use the <see cref="ChangeMountPoint"/> method.
        /// </summary>
        /// <param name="device">The device to create this IDevice object from.</param>
        /// <param name="mp">The modified mount point to use.</param>
        private DorlerenDevice(IDevice device, IMountPoint mp)
        {
            // The copy applies no null checks of its own. Callers go through ChangeMountPoint or
            // the public copy constructor.
            m_unitId = device.UnitID;
            m_model = device.Model;
            m_deviceType = device.DeviceType;
            m_manufacturerId = device.ManufacturerID;
            m_batteryStatus = device.BatteryStatus;
            m_firmwarePartNumber = device.FirmwarePartNumber;
            m_firmwareVersion = device.FirmwareVersion;
            m_firstFix = device.FirstFix;
            // Collections are copied into new read-only wrappers, so the new instance does not
            // share list storage with the source collections it copies.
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
            m_mountPoint = mp;
            // Pairing status is reset rather than copied, so a copy never carries the source's
            // pairing state.
            m_pairingStatus = PairingStatus.PairingUnknown;
            // The source lookups are flattened back into lists so that the getters can regroup
            // them.
            m_dataTypes = device.DataTypes == null ? new List<DeviceDataType>() : device.DataTypes.SelectMany(x => x).ToList();
            m_supportedSettings = device.SupportedSettings == null ? new List<DeviceFitSetting>() : device.SupportedSettings.SelectMany(x => x).ToList();
            m_settingsMenu = device.SettingsMenu;
            m_updateFiles = device.UpdateFiles != null ? device.UpdateFiles.SelectMany(x => x).ToList() : Enumerable.Empty<DeviceUpdateFile>();
            m_maxIqApps = device.MaxIqApps;
            m_maxIqAppDiskSpace = device.MaxIqAppsDiskSpace;
            m_installedMediaIqAppCacheSizes = device.InstalledMediaIqAppCacheSizes ?? new ReadOnlyDictionary<Guid, long>(new Dictionary<Guid, long>());
            m_updatesToInstallLocations = device.UpdatesToInstallLocations ?? new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            m_supportedDeviceLanguages = device.SupportedDeviceLanguages == null ? null : new ReadOnlyCollection<string>(device.SupportedDeviceLanguages.ToList());
            m_installedIqApps = device.InstalledIqApps == null ? new ReadOnlyCollection<InstalledIqApp>(new List<InstalledIqApp>()) : new ReadOnlyCollection<InstalledIqApp>(device.InstalledIqApps.ToList());
            // The storage location object is shared with the source, not copied.
            m_sdCardInfo = device.SdCardInfo;
            // These three rely on the getters never returning null, which holds for a
            // DorlerenDevice source because its getters substitute empty collections.
            m_networkDeviceIds = new ReadOnlyCollection<uint>(device.NetworkDeviceIds.ToList());
            m_networkGmas = new ReadOnlyCollection<string>(device.NetworkGmas.ToList());
            m_supportedTools = new ReadOnlyCollection<SupportedTool>(device.SupportedTools.ToList());
        }
        /// <summary>
        /// Constructs a new istance of <see cref="DorlerenDevice"/> that contains the specified <see cref="IMountPoint"/>. 
        /// </summary>
        /// <param name="device">The <see cref="IDevice"/> to change the mount point for.</param>
        /// <param name="mp">The new mount point to use.</param>
        /// <returns>A new instance of <see cref="IDevice"/> that contains a DorlerenDevice with the modified mount point.</returns>
        public static IDevice ChangeMountPoint(IDevice device, IMountPoint mp)
        {
            if (device == null)
                throw new ArgumentNullException("device");

            if (mp == null)
                throw new ArgumentNullException("mp");

            // Everything except the mount point and pairing status is carried over from the source
            // device.
            return new DorlerenDevice(device, mp);
        }
    }
}
