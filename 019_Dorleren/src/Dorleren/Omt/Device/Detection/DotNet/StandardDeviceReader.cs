/*
 * Answers device queries by reading values out of an XML device description held in memory, and
 * some of them from two other sources. Each getter walks a fixed path of namespaced elements from
 * the root and returns a default when the path is missing. Three factories decide which other
 * sources exist. The volume-path one looks up a "FITBinary" file through the data-type table and,
 * if that file is present, parses it so the FIT-based getters have data. The stream one lets
 * GetInstalledIqApps read a protobuf message from the caller's stream instead of from a file on
 * the volume. The reader keeps that stream and closes it in Dispose, so callers must dispose the
 * reader only after their last GetInstalledIqApps call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using TELDARIO.Proto.ConnectIQInstalledApps;
using TELDARIO.Proto.Smart;
using NLog;
using ProtoBuf;

namespace Dorleren.Omt.Device.Detection.DotNet
{
	/// <summary>
	/// Only the stream factory gives Dispose anything to release; readers from the other two
	/// factories hold no disposable state here.
	/// </summary>
	public class StandardDeviceReader : IDeviceReader, IDisposable
	{
		/// <summary>
		/// Detection only checks that a fixed relative file exists under the volume root; the file
		/// is neither opened nor validated.
		/// </summary>
		public static bool IsDorlerenDevice(string volumePath)
		{
			return File.Exists(Path.Combine(volumePath, "Dorleren", "DorlerenDevice.xml"));
		}

		/// <summary>
		/// With no volume path and no stream, the FIT parser stays null and GetInstalledIqApps
		/// returns an empty list.
		/// </summary>
		public static StandardDeviceReader CreateXmlOnlyDevice(XElement rootElement)
		{
			return new StandardDeviceReader(rootElement);
		}

		/// <summary>
		/// The stream is required and becomes owned by the reader, which rewinds and reuses it on
		/// each GetInstalledIqApps call.
		/// </summary>
		public static StandardDeviceReader CreateMtpDevice(XElement rootElement, Stream iqAppsConfigurationStream)
		{
			return new StandardDeviceReader(rootElement, iqAppsConfigurationStream);
		}

		/// <summary>
		/// Only this factory can produce a FIT parser, because the constructor needs a volume path
		/// to find the FIT file on disk.
		/// </summary>
		public static StandardDeviceReader CreateDevice(string volumePath, XElement rootElement)
		{
			return new StandardDeviceReader(volumePath, rootElement);
		}

		private StandardDeviceReader(XElement rootElement)
		{
			m_rootElement = rootElement ?? throw new ArgumentNullException("rootElement");
		}

		private StandardDeviceReader(XElement rootElement, Stream iqAppsConfigurationStream)
		{
			m_rootElement = rootElement ?? throw new ArgumentNullException("rootElement");
			m_iqAppsConfigurationStream = iqAppsConfigurationStream ?? throw new ArgumentNullException("iqAppsConfigurationStream");
		}

		private StandardDeviceReader(string volumePath, XElement rootElement)
		{
			m_rootElement = rootElement ?? throw new ArgumentNullException("rootElement");
			m_volumePath = volumePath ?? throw new ArgumentNullException("volumePath");
			// m_rootElement must be assigned before this call, since GetDataTypes reads the XML
			// through it.
			ILookup<string, DeviceDataType> dataTypes = GetDataTypes();
			if (dataTypes.Contains("FITBinary"))
			{
				// Only the first FITBinary entry is used, even if several File elements share that
				// name.
				DeviceDataType deviceDataType = dataTypes["FITBinary"].FirstOrDefault();
				if (deviceDataType != null)
				{
					// For FileBase "Device", FileExtension "fit" and FilePath "Settings", this
					// gives "Device.fit" and then volumePath\Settings\Device.fit.
					string fileName = Path.ChangeExtension(deviceDataType.FileBase, deviceDataType.FileExtension);
					string path = Path.Combine(volumePath, deviceDataType.FilePath, fileName);
					// A missing file leaves m_deviceFitParser null without throwing, and the
					// FIT-based getters then return their defaults.
					if (File.Exists(path))
					{
						Logger.Info("Device.fit file found, parsing fit file.");
						m_deviceFitParser = new DeviceFitParser(path);
					}
				}
			}
		}

		/// <summary>
		/// An injected stream is kept open across GetInstalledIqApps calls and is closed here.
		/// </summary>
		public void Dispose() { m_iqAppsConfigurationStream?.Dispose(); }

		public uint GetUnitID()
		{
			// A missing Id gives 0; a value that is not a non-negative number within uint range
			// throws from Convert.ToUInt32.
			XElement xelement = m_rootElement.Element(DefaultNS + "Id");
			if (xelement == null)
			{
				return 0U;
			}
			return Convert.ToUInt32(xelement.Value, CultureInfo.InvariantCulture);
		}

		public ushort GetDeviceType()
		{
			// Without a parsed FIT file the device type is 0, and the same fallback applies to the
			// manufacturer id below.
			DeviceFitParser deviceFitParser = m_deviceFitParser;
			if (deviceFitParser == null)
			{
				return 0;
			}
			return deviceFitParser.DeviceType;
		}

		public ushort GetManufacturerID()
		{
			DeviceFitParser deviceFitParser = m_deviceFitParser;
			if (deviceFitParser == null)
			{
				return 0;
			}
			return deviceFitParser.ManufacturerID;
		}

		public BatteryStatus GetBatteryStatus()
		{
			// The description holds no battery data, so the result is always the Unknown value.
			return BatteryStatus.BatteryStatus_Unknown;
		}

		public string GetModel()
		{
			// Only Description children of Model elements directly under the root count; the first
			// one in document order wins, and a missing one gives an empty string.
			return ((from el in m_rootElement.Elements(DefaultNS + "Model").Elements(DefaultNS + "Description")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		public string GetFirmwarePartNumber()
		{
			return ((from el in m_rootElement.Elements(DefaultNS + "Model").Elements(DefaultNS + "PartNumber")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		public string GetFirmwareVersion()
		{
			return ((from el in m_rootElement.Elements(DefaultNS + "Model").Elements(DefaultNS + "SoftwareVersion")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		public long GetFirstFix()
		{
			// The V2 extension namespace is tried first and the V1 namespace only when V2 has no
			// Ifix; with neither, the result is 0.
			XElement xelement = ((from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DeviceXnsV2 + "DeviceExtension").Elements(DeviceXnsV2 + "Ifix")
				select el).FirstOrDefault() ?? null) ?? ((from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DeviceXnsV1 + "DeviceExtension").Elements(DeviceXnsV1 + "Ifix")
				select el).FirstOrDefault() ?? null);
			if (xelement == null)
			{
				return 0L;
			}
			return Convert.ToInt64(xelement.Value, CultureInfo.InvariantCulture);
		}

		public bool GetEjectAfterFirmwareTransfer()
		{
			// Unlike GetFirstFix, this reads only the V1 extension namespace.
			XElement element = ((from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DeviceXnsV1 + "DeviceExtension").Elements(DeviceXnsV1 + "EjectAfterFirmwareTransfer")
				select el).FirstOrDefault() ?? null);
			if (string.IsNullOrWhiteSpace(element?.Value))
			{
				return false;
			}
			bool result;
			// bool.TryParse accepts "true" or "false" in any case; any other text gives false
			// rather than throwing.
			if (bool.TryParse(element.Value, out result))
			{
				return result;
			}
			return false;
		}

		public bool GetCanVerifyWifi()
		{
			// False when no FIT file was parsed, otherwise whatever the parser reports.
			return m_deviceFitParser != null && m_deviceFitParser.IsWifiVerificationSupported;
		}

		public ReadOnlyCollection<string> GetActiveVoices()
		{
			// Picks the first ActiveItem whose Name child is exactly "Voice", compared
			// case-sensitively; every ActiveItem needs a Name child, since reading Value on a
			// missing element throws.
			XElement activeVoiceItem = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DeviceXnsV2 + "DeviceExtension").Elements(DeviceXnsV2 + "ActiveItem")
				where "Voice".Equals(el.Element(DeviceXnsV2 + "Name").Value)
				select el).FirstOrDefault();
			if (activeVoiceItem == null)
			{
				return new List<string>().AsReadOnly();
			}
			// The BaseName values are returned in document order, including blank ones; without a
			// Voice item the list is empty.
			IEnumerable<XElement> enumerable = from el in activeVoiceItem.Elements(DeviceXnsV2 + "Location").Elements(DeviceXnsV2 + "BaseName")
				select el;
			List<string> list = new List<string>();
			foreach (XElement element in enumerable)
			{
				list.Add(element.Value);
			}
			return new ReadOnlyCollection<string>(list);
		}

		public ReadOnlyCollection<string> GetUnlockCodes()
		{
			// Unlock elements are read directly under the root, and every value is kept, including
			// blank or repeated ones.
			IEnumerable<XElement> enumerable = from el in m_rootElement.Elements(DefaultNS + "Unlock")
				select el;
			List<string> list = new List<string>();
			foreach (XElement xelement in enumerable)
			{
				list.Add(xelement.Value);
			}
			return new ReadOnlyCollection<string>(list);
		}

		public ILookup<string, DeviceDataType> GetDataTypes()
		{
			List<DeviceDataType> list = new List<DeviceDataType>();
			// The result has one entry per File element, not per DataType: a DataType with two
			// Files adds two entries under one name, and a DataType with no File adds none.
			using (IEnumerator<XElement> dataTypeEnumerator = (from el in m_rootElement.Elements(DefaultNS + "MassStorageMode").Elements(DefaultNS + "DataType")
				select el).GetEnumerator())
			{
				while (dataTypeEnumerator.MoveNext())
				{
					XElement dataType = dataTypeEnumerator.Current;
					// The name comes from the parent DataType and is shared by all of its files; a
					// DataType without a Name is grouped under the empty string.
					string dataTypeName = GetDataTypeName(dataType);
					using (IEnumerator<XElement> fileEnumerator = dataType.Elements(DefaultNS + "File").GetEnumerator())
					{
						while (fileEnumerator.MoveNext())
						{
							XElement file = fileEnumerator.Current;
							string dataTypePath = GetDataTypePath(file);
							string dataTypeBase = GetDataTypeBase(file);
							string dataTypeExtension = GetDataTypeExtension(file);
							string dataTypeDtlxPath = GetDataTypeDtlxPath(file);
							string dataTypeSpecID = GetDataTypeSpecID(file);
							string dataTypeSpecSchema = GetDataTypeSpecSchema(file);
							bool dataTypeSupportsBackup = GetDataTypeSupportsBackup(file);
							// Extensions are read from the DataType element, so each file of one
							// data type gets its own list built from the same XML.
							IEnumerable<DeviceDataType.ExtensionDataType> extensions = GetExtensions(dataType);
							TransferDirectionType transferDirection = GetTransferDirection(file);
							DeviceDataType item = new DeviceDataType(dataTypeName, dataTypePath, dataTypeBase, dataTypeExtension, dataTypeDtlxPath, transferDirection, dataTypeSpecID, dataTypeSpecSchema, dataTypeSupportsBackup, extensions);
							list.Add(item);
						}
					}
				}
			}
			// The lookup keeps document order within each key and compares names case-sensitively;
			// indexing it with an absent name returns an empty sequence rather than throwing.
			return list.ToLookup(x => x.Name);
		}

		public List<DeviceFitSetting> GetSupportedSettings()
		{
			// Without a FIT parser, each call returns a new empty list.
			if (m_deviceFitParser == null)
			{
				return new List<DeviceFitSetting>();
			}
			return m_deviceFitParser.SupportedSettings;
		}

		public FitMenuGroup GetSettingsMenu()
		{
			// Null, not an empty group, when no FIT file was parsed.
			return m_deviceFitParser?.SettingsMenu;
		}

		public IEnumerable<DeviceUpdateFile> GetDeviceUpdateFiles()
		{
			List<DeviceUpdateFile> list = new List<DeviceUpdateFile>();
			// Each UpdateFile under MassStorageMode becomes one entry; the path is null when the
			// element has no Path and empty when Path is blank.
			foreach (XElement updateFile in m_rootElement.Elements(DefaultNS + "MassStorageMode").Elements(DefaultNS + "UpdateFile"))
			{
				string updateFilePartNumber = GetUpdateFilePartNumber(updateFile);
				string updateFilePath = GetUpdateFilePath(updateFile);
				string updateFileName = GetUpdateFileName(updateFile);
				int updateFileMajorVersion = GetUpdateFileMajorVersion(updateFile);
				int updateFileMinorVersion = GetUpdateFileMinorVersion(updateFile);
				DeviceUpdateFile item = new DeviceUpdateFile(updateFilePartNumber, updateFilePath, updateFileName, updateFileMajorVersion, updateFileMinorVersion);
				list.Add(item);
			}
			return list;
		}

		public string GetActiveLanguage()
		{
			// Gives the first Language in the language extension namespace, or an empty string.
			return ((from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(LangXns + "LanguageExtension").Elements(LangXns + "Language")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		public bool RequiresExplicitFileDelete()
		{
			// Always false for this reader, as is IsSetupIncomplete below.
			return false;
		}

		public bool IsSetupIncomplete()
		{
			return false;
		}

		public string GetDeviceXml()
		{
			// Serializes the whole root, extensions included, as indented XML text.
			return m_rootElement.ToString();
		}

		public bool GetCanDeleteDeviceXml()
		{
			XElement xelement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(SpaceLimitsXns + "SpaceLimits").Elements(SpaceLimitsXns + "CanDelete")
				select el).FirstOrDefault();
			if (xelement != null)
			{
				bool result;
				// An unparseable value leaves result false, so a bad CanDelete value gives false
				// as well.
				bool.TryParse(xelement.Value, out result);
				return result;
			}
			return false;
		}

		public ReadOnlyCollection<OEMVolume> GetOEMVolumes()
		{
			List<OEMVolume> list = new List<OEMVolume>();
			// The OEM namespace is tried first, and the default namespace only when the first path
			// finds no volumes at all; the two sets are never merged.
			IEnumerable<XElement> source = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(OEMDeviceXns + "OEMDeviceExtension").Elements(OEMDeviceXns + "Volumes").Elements(OEMDeviceXns + "Volume")
				select el;
			if (!source.Any<XElement>())
			{
				source = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "OEMDeviceExtension").Elements(DefaultNS + "Volumes").Elements(DefaultNS + "Volume")
					select el;
			}
			foreach (XElement volume in source)
			{
				// Attributes are matched by local name ignoring case and namespace, so "Name" and
				// "NAME" both count, and the first match wins.
				string value = ((from x in volume.Attributes()
					where string.Equals(x.Name.LocalName, "name", StringComparison.InvariantCultureIgnoreCase)
					select x).FirstOrDefault() ?? null)?.Value ?? string.Empty;
				XAttribute idAttribute = (from x in volume.Attributes()
					where string.Equals(x.Name.LocalName, "id", StringComparison.InvariantCultureIgnoreCase)
					select x).FirstOrDefault() ?? null;
				// A missing id gives 0, but a present value that is not a number throws.
				long id = (idAttribute != null) ? Convert.ToInt64(idAttribute.Value, CultureInfo.InvariantCulture) : 0L;
				XAttribute freeSpaceAttribute = (from x in volume.Attributes()
					where string.Equals(x.Name.LocalName, "free_space", StringComparison.InvariantCultureIgnoreCase)
					select x).FirstOrDefault() ?? null;
				long freeSpaceInBytes = (freeSpaceAttribute != null) ? Convert.ToInt64(freeSpaceAttribute.Value, CultureInfo.InvariantCulture) : 0L;
				XAttribute permissionsAttribute = (from x in volume.Attributes()
					where string.Equals(x.Name.LocalName, "permissions", StringComparison.InvariantCultureIgnoreCase)
					select x).FirstOrDefault() ?? null;
				// Permissions are parsed as a 16-bit value, so text above 32767 throws
				// OverflowException instead of being clipped.
				short permissions = (permissionsAttribute != null) ? Convert.ToInt16(permissionsAttribute.Value, CultureInfo.InvariantCulture) : (short)0;
				OEMVolume item = new OEMVolume(value, id, freeSpaceInBytes, permissions);
				list.Add(item);
			}
			return list.AsReadOnly();
		}

		public bool GetSupportsTraffic()
		{
			XElement xelement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "TrafficExtension").Elements(DefaultNS + "SupportsTraffic")
				select el).FirstOrDefault();
			bool result;
			// A missing element or text that bool.TryParse rejects gives false; only a parsed true
			// gives true.
			return xelement != null && bool.TryParse(xelement.Value, out result) && result;
		}

		public bool GetSupportsCellularData()
		{
			XElement xelement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "LTEExtension").Elements(DefaultNS + "SupportsLTE")
				select el).FirstOrDefault();
			bool result;
			// Same rule as GetSupportsTraffic, read from the LTE extension.
			return xelement != null && bool.TryParse(xelement.Value, out result) && result;
		}

		public string GetIMEI()
		{
			XElement xelement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "LTEExtension").Elements(DefaultNS + "IMEI")
				select el).FirstOrDefault();
			// The IMEI text is returned as is, or an empty string when the element is missing.
			return ((xelement != null) ? xelement.Value : null) ?? string.Empty;
		}

		public int GetMaxIqApps()
		{
			XElement xelement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(IqExtNs + "IQAppExt").Elements(IqExtNs + "MaxApps")
				select el).FirstOrDefault();
			if (xelement == null)
			{
				return 0;
			}
			// A missing MaxApps gives 0; non-numeric text throws.
			return Convert.ToInt32(xelement.Value, CultureInfo.InvariantCulture);
		}

		public long GetMaxIqAppsDiskSpace()
		{
			XElement xelement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(IqExtNs + "IQAppExt").Elements(IqExtNs + "AppSpace")
				select el).FirstOrDefault();
			if (xelement == null)
			{
				return 0L;
			}
			return Convert.ToInt64(xelement.Value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Only apps that have both a MediaCacheSize and a StoreId that parses as a Guid are
		/// included; the others are skipped silently.
		/// </summary>
		public ReadOnlyDictionary<Guid, long> GetInstalledMediaIqAppCacheSizes()
		{
			Dictionary<Guid, long> dictionary = new Dictionary<Guid, long>();
			XElement appsElement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(IqExtNs + "IQAppExt").Elements(IqExtNs + "Apps")
				select el).FirstOrDefault();
			if (appsElement == null)
			{
				return new ReadOnlyDictionary<Guid, long>(dictionary);
			}
			foreach (XElement appElement in appsElement.Elements())
			{
				string mediaCacheSize = appElement.Element(IqExtNs + "MediaCacheSize")?.Value;
				if (mediaCacheSize != null)
				{
					string storeId = appElement.Element(IqExtNs + "StoreId")?.Value ?? string.Empty;
					Guid key;
					if (Guid.TryParse(storeId, out key))
					{
						// A StoreId that appears twice makes Dictionary.Add throw
						// ArgumentException; the size is parsed with the current culture.
						dictionary.Add(key, Convert.ToInt64(mediaCacheSize));
					}
				}
			}
			return new ReadOnlyDictionary<Guid, long>(dictionary);
		}

		/// <summary>
		/// The map runs from part number to storage descriptor, so one Update listing parts "A" and
		/// "B" with descriptor "X" gives A→X and B→X.
		/// </summary>
		public ReadOnlyDictionary<string, string> GetUpdatesToInstallLocations()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			IEnumerable<XElement> enumerable = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "UpdatesToInstallLocations").Elements(DefaultNS + "Update")
				select el;
			if (!enumerable.Any<XElement>())
			{
				return new ReadOnlyDictionary<string, string>(dictionary);
			}
			foreach (XElement update in enumerable)
			{
				string storageDesc = update.Element(DefaultNS + "StorageDesc")?.Value;
				IEnumerable<XElement> partNumbers = update.Element(DefaultNS + "PartNumbers")?.Elements();
				// An Update without a non-blank StorageDesc or without a PartNumbers element adds
				// nothing; a part number listed twice anywhere makes Add throw.
				if (!string.IsNullOrWhiteSpace(storageDesc) && partNumbers != null)
				{
					foreach (XElement partNumber in partNumbers)
					{
						dictionary.Add(partNumber.Value, storageDesc);
					}
				}
			}
			return new ReadOnlyDictionary<string, string>(dictionary);
		}

		public ReadOnlyCollection<string> GetSupportedDeviceLanguages()
		{
			List<string> list = new List<string>();
			foreach (XElement xelement in from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(SupportedLangXns + "SupportedDeviceLanguages").Elements(SupportedLangXns + "Language")
				select el)
			{
				string value = xelement.Value;
				// Blank language entries are dropped; the others keep document order.
				if (!string.IsNullOrWhiteSpace(value))
				{
					list.Add(value);
				}
			}
			return list.AsReadOnly();
		}

		public ReadOnlyCollection<SupportedTool> GetSupportedTools()
		{
			IEnumerable<XElement> enumerable = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(SupportedToolsXnsV1 + "SupportedToolsExtension").Elements(SupportedToolsXnsV1 + "Tool")
				select el;
			List<SupportedTool> list = new List<SupportedTool>();
			foreach (XElement xelement in enumerable)
			{
				// Attribute names here are matched exactly, unlike the case-insensitive match in
				// GetOEMVolumes.
				XAttribute nameAttribute = xelement.Attribute("Name");
				XAttribute supportedAttribute = xelement.Attribute("Supported");
				if (nameAttribute != null && supportedAttribute != null)
				{
					// Convert.ToBoolean accepts "True" or "False" in any case and throws
					// FormatException on other text; a tool missing either attribute is skipped.
					list.Add(new SupportedTool(nameAttribute.Value, Convert.ToBoolean(supportedAttribute.Value)));
				}
			}
			return list.AsReadOnly();
		}

		public ReadOnlyCollection<ExternalStorageLocation> GetExternalStorageLocations()
		{
			List<ExternalStorageLocation> list = new List<ExternalStorageLocation>();
			// V2 locations are used when any exist, otherwise V1; the two versions are never
			// merged.
			IEnumerable<XElement> source = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(StorageLocationsXnsV2 + "StorageLocationsExtension").Elements(StorageLocationsXnsV2 + "Location")
				select el;
			if (!source.Any<XElement>())
			{
				source = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(StorageLocationsXnsV1 + "StorageLocationsExtension").Elements(StorageLocationsXnsV1 + "Location")
					select el;
			}
			foreach (XElement xelement in source)
			{
				XAttribute name = xelement.Attribute("Name");
				XAttribute mtpId = xelement.Attribute("MTPId");
				XAttribute umsId = xelement.Attribute("UMSId");
				XAttribute supportedFormat = xelement.Attribute("SupportedFormat");
				XAttribute min = xelement.Attribute("MinSize");
				XAttribute max = xelement.Attribute("MaxSize");
				// Name, MTPId and UMSId are all required; a location missing any of them is
				// skipped.
				if (name != null && mtpId != null && umsId != null)
				{
					// The size-aware constructor is used only when format, minimum and maximum are
					// all present; with any of them missing, all three are dropped.
					if (supportedFormat == null || min == null || max == null)
					{
						// The UMS id comes before the MTP id in the constructor arguments, the
						// reverse of the attribute reads above.
						list.Add(new ExternalStorageLocation(name.Value, umsId.Value, mtpId.Value));
					}
					else
					{
						list.Add(new ExternalStorageLocation(name.Value, umsId.Value, mtpId.Value, supportedFormat.Value, Convert.ToInt64(min.Value, CultureInfo.InvariantCulture), Convert.ToInt64(max.Value, CultureInfo.InvariantCulture)));
					}
				}
			}
			return list.AsReadOnly();
		}

		public ReadOnlyCollection<uint> GetNetworkDevices()
		{
			IEnumerable<XElement> unitIdElements = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "RegisterExtension")
				select el;
			List<uint> list = new List<uint>();
			foreach (XElement xelement in from el in unitIdElements.Elements(DefaultNS + "UnitId")
				select el)
			{
				uint item;
				// Text that does not parse as a uint is skipped without an error.
				if (uint.TryParse(xelement.Value, out item))
				{
					list.Add(item);
				}
			}
			return list.AsReadOnly();
		}

		public ReadOnlyCollection<string> GetNetworkGmas()
		{
			IEnumerable<XElement> unitIdElements = from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "RegisterExtension")
				select el;
			List<string> list = new List<string>();
			foreach (XElement xelement in from el in unitIdElements.Elements(DefaultNS + "GMA")
				select el)
			{
				// Blank GMA values are skipped; the others are kept even if repeated.
				if (!string.IsNullOrWhiteSpace(xelement.Value))
				{
					list.Add(xelement.Value);
				}
			}
			return list.AsReadOnly();
		}

		public string GetIqAppsConfigurationPath()
		{
			// Takes the first IQAppsConfiguration file whose direction has the OutputFromUnit flag
			// set; an absent type name just yields an empty sequence from the lookup.
			DeviceDataType deviceDataType = (from x in GetDataTypes()["IQAppsConfiguration"]
				where x.TransferDirection.HasFlag(TransferDirectionType.OutputFromUnit)
				select x).FirstOrDefault();
			if (deviceDataType == null)
			{
				return string.Empty;
			}
			// For FilePath "Apps", FileBase "Config" and FileExtension "bin", this returns
			// Apps\Config.bin, relative to the volume root.
			return Path.ChangeExtension(Path.Combine(deviceDataType.FilePath, deviceDataType.FileBase), deviceDataType.FileExtension);
		}

		public ReadOnlyCollection<InstalledIqApp> GetInstalledIqApps()
		{
			// The constructors set at most one of these two sources, so with neither there is
			// nothing to read and an empty list is returned.
			if (string.IsNullOrWhiteSpace(m_volumePath) && m_iqAppsConfigurationStream == null)
			{
				return new ReadOnlyCollection<InstalledIqApp>(new List<InstalledIqApp>());
			}
			string path = string.Empty;
			// In volume mode, each missing step (no data type, no file on disk) returns an empty
			// list instead of throwing.
			if (!string.IsNullOrWhiteSpace(m_volumePath))
			{
				string iqAppsConfigurationPath = GetIqAppsConfigurationPath();
				if (string.IsNullOrWhiteSpace(iqAppsConfigurationPath))
				{
					return new ReadOnlyCollection<InstalledIqApp>(new List<InstalledIqApp>());
				}
				path = Path.Combine(m_volumePath, iqAppsConfigurationPath);
				if (!File.Exists(path))
				{
					return new ReadOnlyCollection<InstalledIqApp>(new List<InstalledIqApp>());
				}
			}
			GetInstalledAppsResponse installedAppsResponse = null;
			// An injected stream takes precedence over the file path; it is rewound when possible
			// and left open, while the file stream is disposed here.
			Stream stream = m_iqAppsConfigurationStream ?? new FileStream(path, FileMode.Open, FileAccess.Read);
			// Rewinding lets repeated calls read the same message from the start; a stream that
			// cannot seek is read from wherever the previous call left it.
			if (stream == m_iqAppsConfigurationStream && stream.CanSeek)
			{
				stream.Position = 0L;
			}
			// A using statement on null is allowed and does nothing, which is how the injected
			// stream escapes disposal here.
			using (stream == m_iqAppsConfigurationStream ? null : stream)
			{
				// The protobuf-net serializer reads the message to the end of the stream; the
				// nested response is kept only when both it and its service wrapper are present.
				TELDARIO.Proto.Smart.Smart smart = Serializer.Deserialize<TELDARIO.Proto.Smart.Smart>(stream);
				if (((smart != null) ? smart.connect_iq_installed_apps_service : null) != null)
				{
					installedAppsResponse = smart.connect_iq_installed_apps_service.GetInstalledAppsResponse;
				}
			}
			if (installedAppsResponse == null)
			{
				return new ReadOnlyCollection<InstalledIqApp>(new List<InstalledIqApp>());
			}
			return new ReadOnlyCollection<InstalledIqApp>(ParseIqApps(installedAppsResponse));
		}

		public string GetMediaVolumeDescriptor()
		{
			// The default namespace is tried first and the media storage namespace only when that
			// yields nothing; a missing element gives an empty string.
			XElement xelement = (from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(DefaultNS + "MediaStorageDesc")
				select el).FirstOrDefault() ?? ((from el in m_rootElement.Elements(DefaultNS + "Extensions").Elements(MediaStorageDescriptionNS + "MediaStorageDesc")
				select el).FirstOrDefault() ?? null);
			return ((xelement != null) ? xelement.Value : null) ?? string.Empty;
		}

		private static string GetDataTypeSpecID(XElement file)
		{
			// Reads the first Identifier under Specification, or an empty string when there is
			// none.
			return ((from el in file.Elements(DefaultNS + "Specification").Elements(DefaultNS + "Identifier")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		private static string GetDataTypeSpecSchema(XElement file)
		{
			return ((from el in file.Elements(DefaultNS + "Specification").Elements(DefaultNS + "Documentation")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		private static IEnumerable<DeviceDataType.ExtensionDataType> GetExtensions(XElement dataTypeXml)
		{
			List<DeviceDataType.ExtensionDataType> list = new List<DeviceDataType.ExtensionDataType>();
			// Only children of Extensions that themselves have child elements are kept; empty or
			// text-only extension elements are skipped.
			foreach (XElement element in dataTypeXml.Elements(DefaultNS + "Extensions").Elements().Where(x => x.HasElements))
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				foreach (XElement xelement in element.Elements())
				{
					// Child names are stored by local name only, so two children with the same
					// local name, even in different namespaces, make Add throw.
					dictionary.Add(xelement.Name.LocalName, xelement.Value);
				}
				list.Add(new DeviceDataType.ExtensionDataType(element.Name.LocalName, dictionary));
			}
			return list;
		}

		private static string GetDataTypeName(XElement dataType)
		{
			// The Name is read directly under the DataType; when it is missing this gives the
			// empty string used as the lookup key.
			return ((from el in dataType.Elements(DefaultNS + "Name")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		private static string GetDataTypePath(XElement file)
		{
			// Returns null when there is no Path element and an empty string when it is blank, so
			// callers can tell the two apart; leading and trailing slashes of either kind are
			// removed, so "\\Dorleren\\Activity\\" gives "Dorleren\\Activity".
			XElement xelement = (from el in file.Elements(DefaultNS + "Location").Elements(DefaultNS + "Path")
				select el).FirstOrDefault();
			if (xelement == null)
			{
				return null;
			}
			if (!string.IsNullOrWhiteSpace(xelement.Value))
			{
				return xelement.Value.Trim(new char[] { '\\', '/' });
			}
			return string.Empty;
		}

		private static string GetDataTypeBase(XElement file)
		{
			// BaseName and FileExtension, below, both default to an empty string when missing.
			return ((from el in file.Elements(DefaultNS + "Location").Elements(DefaultNS + "BaseName")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		private static string GetDataTypeExtension(XElement file)
		{
			return ((from el in file.Elements(DefaultNS + "Location").Elements(DefaultNS + "FileExtension")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		private static string GetDataTypeDtlxPath(XElement file)
		{
			// Follows the same null-versus-empty and slash-trimming rules as GetDataTypePath, for
			// the external path.
			XElement xelement = (from el in file.Elements(DefaultNS + "Location").Elements(DefaultNS + "Extensions").Elements(DtlxNS + "DataTypeLocationExtension").Elements(DtlxNS + "ExternalPath")
				select el).FirstOrDefault();
			if (xelement == null)
			{
				return null;
			}
			if (!string.IsNullOrWhiteSpace(xelement.Value))
			{
				return xelement.Value.Trim(new char[] { '\\', '/' });
			}
			return string.Empty;
		}

		private static bool GetDataTypeSupportsBackup(XElement file)
		{
			// Only the element's presence counts, so even a text of "false" gives true.
			return (from el in file.Elements(DefaultNS + "Location").Elements(DefaultNS + "Extensions").Elements(DtlxNS + "SupportsBackup")
				select el).FirstOrDefault() != null;
		}

		private static TransferDirectionType GetTransferDirection(XElement file)
		{
			XElement xelement = (from el in file.Elements(DefaultNS + "TransferDirection")
				select el).FirstOrDefault();
			if (xelement == null)
			{
				return TransferDirectionType.Unknown;
			}
			// Values are compared ignoring case; an unknown or missing value gives Unknown.
			if (xelement.Value.Equals("InputToUnit", StringComparison.OrdinalIgnoreCase))
			{
				return TransferDirectionType.InputToUnit;
			}
			if (xelement.Value.Equals("OutputFromUnit", StringComparison.OrdinalIgnoreCase))
			{
				return TransferDirectionType.OutputFromUnit;
			}
			if (xelement.Value.Equals("InputOutput", StringComparison.OrdinalIgnoreCase))
			{
				return TransferDirectionType.InputOutput;
			}
			return TransferDirectionType.Unknown;
		}

		private static string GetUpdateFilePartNumber(XElement updateFile)
		{
			// Reads the first PartNumber directly under the UpdateFile, or an empty string.
			return ((from el in updateFile.Elements(DefaultNS + "PartNumber")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		private static string GetUpdateFilePath(XElement updateFile)
		{
			// Returns null without a Path element and an empty string when it is blank, otherwise
			// the text with leading and trailing slashes trimmed.
			XElement xelement = (from el in updateFile.Elements(DefaultNS + "Path")
				select el).FirstOrDefault();
			if (xelement == null)
			{
				return null;
			}
			if (!string.IsNullOrWhiteSpace(xelement.Value))
			{
				return xelement.Value.Trim(new char[] { '\\', '/' });
			}
			return string.Empty;
		}

		private static string GetUpdateFileName(XElement updateFile)
		{
			return ((from el in updateFile.Elements(DefaultNS + "FileName")
				select el).FirstOrDefault() ?? null)?.Value ?? string.Empty;
		}

		private static int GetUpdateFileMajorVersion(XElement updateFile)
		{
			// A missing Major gives 0, but non-numeric text throws; GetUpdateFileMinorVersion
			// below follows the same rule.
			XElement xelement = ((from el in updateFile.Elements(DefaultNS + "Version").Elements(DefaultNS + "Major")
				select el).FirstOrDefault() ?? null);
			if (xelement == null)
			{
				return 0;
			}
			return Convert.ToInt32(xelement.Value, CultureInfo.InvariantCulture);
		}

		private static int GetUpdateFileMinorVersion(XElement updateFile)
		{
			XElement xelement = ((from el in updateFile.Elements(DefaultNS + "Version").Elements(DefaultNS + "Minor")
				select el).FirstOrDefault() ?? null);
			if (xelement == null)
			{
				return 0;
			}
			return Convert.ToInt32(xelement.Value, CultureInfo.InvariantCulture);
		}

		private static IList<InstalledIqApp> ParseIqApps(GetInstalledAppsResponse proto)
		{
			List<InstalledIqApp> list = new List<InstalledIqApp>();
			// Entries whose StoreAppId is null or not exactly 16 bytes, the size of a Guid, are
			// skipped.
			foreach (GetInstalledAppsResponse.InstalledApp installedApp in proto.InstalledApps.Where(x => x.StoreAppId != null && x.StoreAppId.Length == 16))
			{
				byte[] array = installedApp.StoreAppId;
				Guid guid;
				List<byte> bytes = array.ToList<byte>();
				// The first three groups are stored most-significant byte first; reversing them
				// before BitConverter gives the right field values on a little-endian machine, so
				// bytes 01 02 03 04 give data1 0x01020304.
				int data1 = BitConverter.ToInt32(bytes.GetRange(0, 4).AsEnumerable().Reverse<byte>().ToArray<byte>(), 0);
				short data2 = BitConverter.ToInt16(bytes.GetRange(4, 2).AsEnumerable().Reverse<byte>().ToArray<byte>(), 0);
				short data3 = BitConverter.ToInt16(bytes.GetRange(6, 2).AsEnumerable().Reverse<byte>().ToArray<byte>(), 0);
				// The last eight bytes go in unchanged, so a StoreAppId of 01 through 10 in hex
				// prints as 01020304-0506-0708-090a-0b0c0d0e0f10.
				guid = new Guid(data1, data2, data3, array[8], array[9], array[10], array[11], array[12], array[13], array[14], array[15]);
				// The app version is widened to long without any other change.
				list.Add(new InstalledIqApp(guid, (long)installedApp.Version));
			}
			return list;
		}

		private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
		/// <summary>
		/// The core schema namespace: root-level elements such as Id, Model, MassStorageMode and
		/// Extensions are all looked up in it.
		/// </summary>
		private static readonly XNamespace DefaultNS = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDevice/v2");
		private static readonly XNamespace DtlxNS = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/DataTypeLocation/v1");
		/// <summary>
		/// Extension schemas come in versioned namespaces, and several getters try the newer one
		/// first and fall back to the older one.
		/// </summary>
		private static readonly XNamespace DeviceXnsV1 = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/v1");
		private static readonly XNamespace DeviceXnsV2 = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/v2");
		private static readonly XNamespace LangXns = XNamespace.Get("http://www.dorleren.com/xmlschemas/Language/v1");
		private static readonly XNamespace OEMDeviceXns = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenOEMDeviceExtensions/v1");
		private static readonly XNamespace IqExtNs = XNamespace.Get("http://www.dorleren.com/xmlschemas/IqExt/v1");
		private static readonly XNamespace SupportedLangXns = XNamespace.Get("http://www.dorleren.com/xmlschemas/SupportedDeviceLanguages/v1");
		private static readonly XNamespace StorageLocationsXnsV1 = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v1");
		private static readonly XNamespace StorageLocationsXnsV2 = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v2");
		private static readonly XNamespace SpaceLimitsXns = XNamespace.Get("http://www.dorleren.com/xmlschemas/SpaceLimits/v1");
		private static readonly XNamespace SupportedToolsXnsV1 = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/SupportedTools/v1");
		private static readonly XNamespace MediaStorageDescriptionNS = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/MediaStorage/v1");
		/// <summary>
		/// Set by every constructor and never null, since each one throws ArgumentNullException
		/// otherwise.
		/// </summary>
		private readonly XElement m_rootElement;
		/// <summary>
		/// Non-null only for readers from CreateDevice, and then the base for the FIT and
		/// app-configuration file paths.
		/// </summary>
		private readonly string m_volumePath;
		/// <summary>
		/// Null unless CreateDevice found the FIT file on the volume.
		/// </summary>
		private readonly DeviceFitParser m_deviceFitParser;
		/// <summary>
		/// Set only by CreateMtpDevice, reused by each GetInstalledIqApps call and closed by
		/// Dispose.
		/// </summary>
		public readonly Stream m_iqAppsConfigurationStream;
	}
}
