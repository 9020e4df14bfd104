/*
 * Reads a device's properties for migration from two sources: the XML element passed to the
 * constructor, and a per-unit XML file that the constructor loads and wraps in a standard XML-only
 * reader. Most getters forward to that wrapped reader. Device type, manufacturer ID and several
 * boolean flags are read straight from the element on each call. The remaining getters return
 * fixed false, null or empty values. The file must exist and parse when the object is built,
 * because it is loaded eagerly. Data types are rewritten when the element's manufacturer ID is 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.Detection.DotNet;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Service.Migration
{
    public class ClassicDeviceParser : IDeviceReader
    {
        /// <summary>
        /// Element the object was built from; the element-backed getters query it on every call, so
        /// they reflect its current content.
        /// </summary>
        private readonly XElement m_deviceElement;
        /// <summary>
        /// Reader over the per-unit file loaded in the constructor; most getters forward to it
        /// unchanged.
        /// </summary>
        private readonly IDeviceReader m_deviceReader;

        /// <summary>
        /// Finds the per-unit file by the UnitId child. A missing UnitId element gives unit 0, so
        /// the file name becomes "0.xml"; a value of "1234" gives "1234.xml", joined to
        /// xmlBasePath. Non-numeric or out-of-range text (above 4294967295) makes Convert.ToUInt32
        /// throw, and a missing or malformed file makes XElement.Load throw, so construction fails
        /// instead of producing a partly built reader.
        /// </summary>
        public ClassicDeviceParser(XElement deviceElement, string xmlBasePath)
        {
            m_deviceElement = deviceElement;
            var unitId = deviceElement.Elements("UnitId").FirstOrDefault();
            uint convertedUnitId = unitId != null ? Convert.ToUInt32(unitId.Value, CultureInfo.InvariantCulture) : 0;

            var xmlFileName = $"{convertedUnitId}.xml";
            var xmlPath = PathUtil.SafeCombine(xmlBasePath, xmlFileName);

            // Only the loaded element is handed on; the path itself is not kept.
            m_deviceReader = StandardDeviceReader.CreateXmlOnlyDevice(XElement.Load(xmlPath));
        }

        public void Dispose()
        {
            //NOP
        }

        public uint GetUnitID()
        {
            // The ID comes from the loaded file, not from the UnitId element that was used to find
            // that file.
            return m_deviceReader.GetUnitID();
        }

        public ushort GetDeviceType()
        {
            // A missing DeviceType element yields 0; text that is not a number in 0 to 65535 makes
            // Convert.ToUInt16 throw.
            var deviceType = m_deviceElement.Elements("DeviceType").FirstOrDefault();
            return deviceType == null ? (ushort)0 : Convert.ToUInt16(deviceType.Value, CultureInfo.InvariantCulture);
        }

        public ushort GetManufacturerID()
        {
            // Same rule as GetDeviceType; GetDataTypes calls this on each use to decide whether to
            // rewrite the types.
            var manufacturerId = m_deviceElement.Elements("ManufacturerID").FirstOrDefault();
            return manufacturerId == null ? (ushort)0 : Convert.ToUInt16(manufacturerId.Value, CultureInfo.InvariantCulture);
        }

        public BatteryStatus GetBatteryStatus()
        {
            return m_deviceReader.GetBatteryStatus();
        }

        public string GetModel()
        {
            return m_deviceReader.GetModel();
        }

        public string GetFirmwarePartNumber()
        {
            return m_deviceReader.GetFirmwarePartNumber();
        }

        public string GetFirmwareVersion()
        {
            return m_deviceReader.GetFirmwareVersion();
        }

        public long GetFirstFix()
        {
            return m_deviceReader.GetFirstFix();
        }

        public string GetDeviceXml()
        {
            return m_deviceReader.GetDeviceXml();
        }

        public bool GetCanDeleteDeviceXml()
        {
            // Fixed false, independent of both XML sources.
            return false;
        }

        public bool GetCanVerifyWifi()
        {
            return false;
        }

        public ReadOnlyCollection<string> GetActiveVoices()
        {
            return m_deviceReader.GetActiveVoices();
        }

        public ReadOnlyCollection<string> GetUnlockCodes()
        {
            return m_deviceReader.GetUnlockCodes();
        }

        /// <summary>
        /// When the element's ManufacturerID is 1, each data type from the wrapped reader is
        /// rebuilt. Its Name goes into both of the first two constructor arguments, and the next
        /// three string arguments become empty. Transfer direction, spec ID, schema, backup flag
        /// and extensions are carried over. All groups are flattened into one list and regrouped by
        /// Name, so types that share a Name end up under one key. Any other ID returns the wrapped
        /// reader's lookup unchanged.
        /// </summary>
        public ILookup<string, DeviceDataType> GetDataTypes()
        {
            var dataTypes = m_deviceReader.GetDataTypes();
            if (GetManufacturerID() == 1)
            {
                var tempDataTypeList = new List<DeviceDataType>();
                foreach (var dataTypeGroup in dataTypes)
                {
                    var newDataTypes = dataTypeGroup.Select(x => new DeviceDataType(x.Name, x.Name, string.Empty, string.Empty, string.Empty, x.TransferDirection, x.SpecID, x.SpecSchema, x.SupportsBackup, x.Extensions));
                    tempDataTypeList.AddRange(newDataTypes);
                }
                dataTypes = tempDataTypeList.ToLookup(x => x.Name);
            }
            
            return dataTypes;
        }

        public List<DeviceFitSetting> GetSupportedSettings()
        {
            // A new empty list on each call, so a caller that changes it affects no other call.
            return new List<DeviceFitSetting>();
        }

        public FitMenuGroup GetSettingsMenu()
        {
            // Callers get null, not an empty group, and must check before use.
            return null;
        }

        public IEnumerable<DeviceUpdateFile> GetDeviceUpdateFiles()
        {
            return m_deviceReader.GetDeviceUpdateFiles();
        }

        public string GetActiveLanguage()
        {
            return m_deviceReader.GetActiveLanguage();
        }

        public bool RequiresExplicitFileDelete()
        {
            // An absent element means false. A present value goes through Convert.ToBoolean, which
            // accepts "true" or "false" in any letter case and throws FormatException on other
            // text. The flag getters below follow the same rule.
            var explicitFileDelete = m_deviceElement.Element("RequiresExplicitFileDelete");
            return explicitFileDelete != null && Convert.ToBoolean(explicitFileDelete.Value, CultureInfo.InvariantCulture);
        }

        public bool IsSetupIncomplete()
        {
            var setupIncomplete = m_deviceElement.Element("IsSetupIncomplete");
            return setupIncomplete != null && Convert.ToBoolean(setupIncomplete.Value, CultureInfo.InvariantCulture);
        }

        public ReadOnlyCollection<OEMVolume> GetOEMVolumes()
        {
            return m_deviceReader.GetOEMVolumes();
        }

        public bool GetSupportsTraffic()
        {
            return m_deviceReader.GetSupportsTraffic();
        }

        public long GetMaxIqAppsDiskSpace()
        {
            return m_deviceReader.GetMaxIqAppsDiskSpace();
        }

        public int GetMaxIqApps()
        {
            return m_deviceReader.GetMaxIqApps();
        }

        public bool GetSupportsCellularData()
        {
            return m_deviceReader.GetSupportsCellularData();
        }

        public string GetIMEI()
        {
            return m_deviceReader.GetIMEI();
        }

        public bool GetEjectAfterFirmwareTransfer()
        {
            return m_deviceReader.GetEjectAfterFirmwareTransfer();
        }

        public ReadOnlyDictionary<Guid, long> GetInstalledMediaIqAppCacheSizes()
        {
            // Always empty, with a new wrapper created on each call.
            return new ReadOnlyDictionary<Guid, long>(new Dictionary<Guid, long>());
        }

        public ReadOnlyDictionary<string, string> GetUpdatesToInstallLocations()
        {
            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
        }

        public bool GetIsHybridDevice()
        {
            var hybridStatus = m_deviceElement.Element("IsHybrid");
            return hybridStatus != null && Convert.ToBoolean(hybridStatus.Value, CultureInfo.InvariantCulture);
        }

        public bool GetHasSeenActivityTrackerError()
        {
            var seenActivityTrackerError = m_deviceElement.Element("HasSeenActivityTrackerError");
            return seenActivityTrackerError  != null && Convert.ToBoolean(seenActivityTrackerError.Value, CultureInfo.InvariantCulture);
        }

        public bool GetShouldAutoSync()
        {
            var shouldAutoSync = m_deviceElement.Element("ShouldAutoSync");
            return shouldAutoSync != null && Convert.ToBoolean(shouldAutoSync.Value, CultureInfo.InvariantCulture);
        }

        public ReadOnlyCollection<string> GetSupportedDeviceLanguages()
        {
            return new List<string>().AsReadOnly();
        }

        public ReadOnlyCollection<InstalledIqApp> GetInstalledIqApps()
        {
            return new List<InstalledIqApp>().AsReadOnly();
        }

        public ReadOnlyCollection<ExternalStorageLocation> GetExternalStorageLocations()
        {
            return m_deviceReader.GetExternalStorageLocations();
        }

        public ReadOnlyCollection<uint> GetNetworkDevices()
        {
            return new List<uint>().AsReadOnly();
        }

        public ReadOnlyCollection<string> GetNetworkGmas()
        {
            return new List<string>().AsReadOnly();
        }

        public ReadOnlyCollection<SupportedTool> GetSupportedTools()
        {
            return new List<SupportedTool>().AsReadOnly();
        }

        /// <summary>
        /// Empty string rather than null, unlike GetSettingsMenu.
        /// </summary>
        public string GetMediaVolumeDescriptor()
        {
            return String.Empty;
        }
    }
}
