#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using NLog;

#endregion

namespace Dorleren.Omt.Device.Detection.DotNet {
    /// <summary>
    /// AntDevice class which implements the IDeviceReader interface.
    /// </summary>
    public class AntDeviceReader : IDeviceReader, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly uint m_id;
        private readonly string m_model;
        private readonly UInt16 m_deviceType;
        private readonly UInt16 m_manufacturerID;
        private readonly BatteryStatus m_batteryStatus;
        private readonly AntFSMountPoint m_mountPoint;

        private readonly DeviceFitParser m_deviceFitParser;
        private string m_gdxmlString;
        private ILookup<string, DeviceDataType> m_dataTypes;

        private Stream m_stream;

        /// <summary> 
        /// Initializes a new instance of the <see cref="AntDeviceReader"/> class based on a mount point and io.
        /// </summary>
        /// <param name="mountPoint"> The AntFSMountPoint used to construct this reader.</param>
        /// <param name="deviceIO"> The device IO for communicating with the device.</param>
        public AntDeviceReader(AntFSMountPoint mountPoint, IDeviceIO deviceIO)
        {
            if (mountPoint == null) { throw new ArgumentNullException("mountPoint"); }
            if (deviceIO == null) { throw new ArgumentNullException("deviceIO"); }
            IDeviceIdentifier mpDevice = mountPoint.DeviceId;
            m_id = mpDevice.UnitID;
            m_manufacturerID = mpDevice.ManufacturerID;
            m_deviceType = mpDevice.DeviceType;
            m_model = mpDevice.Model;
            m_mountPoint = mountPoint;
            // This must follow the assignments above, because InitStream reads m_mountPoint and
            // uses m_id in its error text.
            InitStream(deviceIO);
            // On this path the manufacturer id and device type come from the mount point, not the
            // parser; only the battery status is taken from device.fit.
            m_deviceFitParser = new DeviceFitParser(m_stream);
            m_batteryStatus = m_deviceFitParser.BatteryStatus;
            // This has to run last: the XML reads the unit id and model fields and the parser, so
            // all of them must already be set.
            InitDorlerenDeviceXml();
        }

        /// <summary> 
        /// Initializes a new instance of the <see cref="AntDeviceReader"/> class using a device.fit stream and device id.
        /// </summary>
        /// <param name="id"> The unique unit id of the wearable device from the ANT Id profile.</param>
        /// <param name="friendlyName"> The user friendly name to associate with the device.</param> 
        /// <param name="stream"> The device.fit stream.</param>
        public AntDeviceReader(uint id, string friendlyName, Stream stream)
        {
            // The reader takes ownership of this stream, so Dispose will close the caller's
            // stream.
            if (stream == null) { throw new ArgumentNullException("stream"); }
            m_stream = stream;
            m_deviceFitParser = new DeviceFitParser(m_stream);
            m_id = id;
            // Here the manufacturer id and device type come from device.fit itself, and the model
            // is just the given friendly name.
            m_manufacturerID = m_deviceFitParser.ManufacturerID;
            m_batteryStatus = m_deviceFitParser.BatteryStatus;
            m_deviceType = m_deviceFitParser.DeviceType;
            m_model = friendlyName;
            InitDorlerenDeviceXml();
        }

        /// <summary>
        /// Performs object cleanup.
        /// </summary>
        public void Dispose()
        {
            // This disposes whichever stream was used, including one handed in by the caller.
            if (m_stream != null) { m_stream.Dispose();}
        }

        private void InitStream(IDeviceIO deviceIO)
        {
            string deviceFile = Constants.FitDataTypes[FitDataType.Device].FitName;
            // When several paths match, only the first one is read.
            List<string> paths = deviceIO.EnumerateInternal(m_mountPoint, deviceFile, false, null).ToList();
            if (!paths.Any())
            {
                string err = string.Format("Failed to read device {0}. Could not find a device.fit file.", m_id);
                Logger.Warn(err);
                throw new IOException(err);
            }
            m_stream = deviceIO.ReadFileInternal(m_mountPoint, paths.First(), null);
            // Length needs a stream that can report its size; an empty file is treated the same as
            // a missing stream and raises IOException.
            if (m_stream == null || m_stream.Length == 0)
            {
                string err = string.Format("Failed to read device {0}. Device.fit file is empty", m_id);
                Logger.Warn(err);
                throw new IOException(err);
            }
        }

        private void InitDorlerenDeviceXml()
        {
            XNamespace deviceXmlns = XNamespace.Get("http://www.devices.example/xmlschemas/DorlerenDevice/v2");
            XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

            // schemaLocation holds a namespace and a schema URL separated by a space; XNamespace
            // is only used here to carry that string.
            XNamespace xsdName = XNamespace.Get("http://www.devices.example/xmlschemas/DorlerenDevice/v2 http://www.devices.example/xmlschemas/DorlerenDevicev2.xsd");

            // Construct a DorlerenDevice Xml
            XElement dorlerenDevice = new XElement(deviceXmlns + "Device",
                        new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                        new XAttribute(xsi + "schemaLocation", xsdName));

            // Construct parts of the DorlerenDevice XML from the device fit file content 
            // <Model>
            XElement modelElem = new XElement(deviceXmlns + "Model");
            modelElem.Add(new XElement(deviceXmlns + "PartNumber", GetFirmwarePartNumber()));
            modelElem.Add(new XElement(deviceXmlns + "SoftwareVersion", GetFirmwareVersion()));
            modelElem.Add(new XElement(deviceXmlns + "Description", GetModel()));
            dorlerenDevice.Add(modelElem);

            // <UnitId>
            dorlerenDevice.Add(new XElement(deviceXmlns + "Id", GetUnitID().ToString(CultureInfo.InvariantCulture)));

            // If there are data types to use
            XElement massStorageEl = new XElement(deviceXmlns + "MassStorageMode");
            // Each group key becomes the DataType Name, and every entry in the group adds one File
            // element.
            foreach (IGrouping<string, DeviceDataType> dataType in m_deviceFitParser.DataTypes)
            {
                // <DataType>
                XElement dataTypeNameEl = new XElement(deviceXmlns + "DataType");
                dataTypeNameEl.Add(new XElement(deviceXmlns + "Name", dataType.Key));

                // <File>
                ILookup<string, KeyValuePair<string, string>> extensions = null;
                foreach (DeviceDataType dt in dataType)
                {
                    XElement fileSpec = new XElement(deviceXmlns + "File");
                    // <Specification><Identifier>
                    if (!string.IsNullOrWhiteSpace(dt.FileExtension))
                    {
                        // The identifier is written in upper case, while the Location
                        // FileExtension keeps the original case.
                        fileSpec.Add(new XElement(deviceXmlns + "Specification",
                            new XElement(deviceXmlns + "Identifier", dt.FileExtension.ToUpper())));
                    }
                    // <Location> elements: Path, BaseName, FileExtension
                    XElement fileLoc = new XElement(deviceXmlns + "Location");
                    if (!string.IsNullOrWhiteSpace(dt.FilePath))
                    {
                        fileLoc.Add(new XElement(deviceXmlns + "Path", dt.FilePath));
                    }
                    if (!string.IsNullOrWhiteSpace(dt.FileBase))
                    {
                        fileLoc.Add(new XElement(deviceXmlns + "BaseName", dt.FileBase));
                    }
                    if (!string.IsNullOrWhiteSpace(dt.FileExtension))
                    {
                        fileLoc.Add(new XElement(deviceXmlns + "FileExtension", dt.FileExtension));
                    }
                    // Only insert the location element if there are children elements present
                    if (fileLoc.HasElements) { fileSpec.Add(fileLoc); }
                    // Any other direction value adds no TransferDirection element.
                    switch (dt.TransferDirection)
                    {
                        case TransferDirectionType.InputToUnit:
                            fileSpec.Add(new XElement(deviceXmlns + "TransferDirection", "InputToUnit"));
                            break;
                        case TransferDirectionType.InputOutput:
                            fileSpec.Add(new XElement(deviceXmlns + "TransferDirection", "InputOutput"));
                            break;
                        case TransferDirectionType.OutputFromUnit:
                            fileSpec.Add(new XElement(deviceXmlns + "TransferDirection", "OutputFromUnit"));
                            break;
                    }
                    extensions = dt.Extensions; // We know we only have two extensions currently: WorkoutLimits and CourseLimits
                    // A File element is only added when it has at least one child, so a file with
                    // no extension, path, base or direction is dropped.
                    if (fileSpec.HasElements) { dataTypeNameEl.Add(fileSpec); }
                }
                // <Extensions> : WorkoutLimits
                if (extensions != null)
                {
                    // Indexing an ILookup with a missing key gives an empty sequence rather than
                    // an exception, so either list may be empty.
                    IEnumerable<KeyValuePair<string, string>> wo = extensions["WorkoutLimits"];
                    IEnumerable<KeyValuePair<string, string>> co = extensions["CourseLimits"];
                    // The Extensions element is only written when at least one of the two limit
                    // lists has entries.
                    if (wo.Any() || co.Any())
                    {
                        XNamespace extXmlns = XNamespace.Get("http://www.devices.example/xmlschemas/FitnessDeviceLimits/v1");
                        XElement dtNameElExtension = new XElement(deviceXmlns + "Extensions");
                        if (wo.Any())
                        {
                            dtNameElExtension.Add(GetExtensionItem(extXmlns, "WorkoutLimits", wo));
                        }
                        if (co.Any())
                        {
                            dtNameElExtension.Add(GetExtensionItem(extXmlns, "CourseLimits", co));
                        }
                        dataTypeNameEl.Add(dtNameElExtension);
                    }
                    // A data type is written into MassStorageMode only when its last file had a
                    // non-null extensions lookup.
                    massStorageEl.Add(dataTypeNameEl);
                }
            }

            // <UpdateFile>
            foreach (DeviceUpdateFile dev in m_deviceFitParser.UpdateFiles)
            {
                // Each pending update becomes an UpdateFile with a part number and a Major/Minor
                // version, placed after the data types.
                XElement updateFile = new XElement(deviceXmlns + "UpdateFile");
                updateFile.Add(new XElement(deviceXmlns + "PartNumber", dev.PartNumber));
                XElement version = new XElement(deviceXmlns + "Version");
                version.Add(new XElement(deviceXmlns + "Major", dev.MajorVersion));
                version.Add(new XElement(deviceXmlns + "Minor", dev.MinorVersion));
                updateFile.Add(version);
                massStorageEl.Add(updateFile);
            }

            // An empty MassStorageMode element is left out, so a device with no data types or
            // updates has none.
            if (massStorageEl.HasElements) { dorlerenDevice.Add(massStorageEl); }

            // <Extensions> at root level
            if (m_deviceFitParser.HasHeartRateMonitor)
            {
                XElement extensionsEl = new XElement(deviceXmlns + "Extensions");
                XNamespace vivoXmlns = XNamespace.Get("http://www.devices.example/xmlschemas/VivoExt/v1");
                XElement vivoExtEl = new XElement(vivoXmlns + "VivoExt");
                // The heart-rate flag is written as the literal "T" and only appears when the
                // parser reports a monitor.
                vivoExtEl.Add(new XElement(vivoXmlns + "HR", "T"));
                extensionsEl.Add(vivoExtEl);
                dorlerenDevice.Add(extensionsEl);
            }

            // Construct a document with the DorlerenDevice as the root element
            XDocument dorlerenDeviceDoc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                dorlerenDevice);
            // A plain StringWriter reports UTF-16, which would put encoding="utf-16" in the
            // declaration; this writer makes the declaration say utf-8.
            Utf8StringWriter sw = new Utf8StringWriter();
            dorlerenDeviceDoc.Save(sw);
            // The XML is built once at construction; GetDeviceXml returns this same string every
            // time.
            m_gdxmlString = sw.ToString();
        }

        /// <summary>
        ///  Unique unit ID of the wearable device, from the ANT ID profile.
        /// </summary>
        public uint GetUnitID()
        {
            return m_id;
        }

        /// <summary>
        /// Dorleren type of the wearable device, from the ANT ID profile.
        /// </summary>
        public UInt16 GetDeviceType()
        {
            return m_deviceType;
        }

        /// <summary>
        /// ANT manufacturer ID for the wearable device, from the ANT ID profile.
        /// </summary>
        public UInt16 GetManufacturerID()
        {
            return m_manufacturerID;
        }

        /// <summary>
        /// Battery status as an enum with possible values of:
        /// New, Good, Ok, Low, Critical, Charging, Unknown, Invalid
        /// </summary>
        public BatteryStatus GetBatteryStatus()
        {
            return m_batteryStatus;
        }

        /// <summary>
        /// Model name of the wearable device, from the ANT ID profile.
        /// </summary>
        public string GetModel()
        {
            return m_model;
        }

        /// <summary>
        /// Firmware part number of the wearable device, from the ANT ID profile.
        /// </summary>
        public string GetFirmwarePartNumber()
        {
            return m_deviceFitParser.SoftwarePartNumber;
        }

        /// <summary>
        /// Firmware version of the wearable device, from the ANT ID profile.
        /// </summary>
        public string GetFirmwareVersion()
        {
            return m_deviceFitParser.SoftwareVersion;
        }

        /// <summary>
        /// First fix value of the device.
        /// </summary>
        public long GetFirstFix()
        {
            return 0; // Currently not supported for ANT devices
        }

        /// <summary>
        /// The synthesized XML of a Dorleren Device ANT message.
        /// </summary>
        public string GetDeviceXml()
        {
            return m_gdxmlString;
        }

        /// <summary>
        /// Does the Device have an extended device xml file which can be deleted.
        /// </summary>
        public bool GetCanDeleteDeviceXml()
        {
            return false; // Currently not supported by ANT devices
        }

        /// <summary>
        /// Does the Device have Wifi verification capability or not.
        /// </summary>
        public bool GetCanVerifyWifi()
        {
            return m_deviceFitParser.IsWifiVerificationSupported;
        }

        /// <summary>
        /// List of installed Voices.
        /// </summary>
        public ReadOnlyCollection<string> GetActiveVoices()
        {
            return new List<string>().AsReadOnly(); // Not supported by ANT devices
        }

        /// <summary>
        /// List of unlock codes which have been unlocked.
        /// </summary>
        public ReadOnlyCollection<string> GetUnlockCodes()
        {
            return new List<string>().AsReadOnly(); // Not supported by ANT devices
        }

        /// <summary>
        /// List of installed Data Types.
        /// </summary>
        public ILookup<string, DeviceDataType> GetDataTypes()
        {
            // The lookup is built on the first call and cached, so later calls return the same
            // instance and WiFi is not added twice.
            if (m_dataTypes != null) { return m_dataTypes; }
            List<DeviceDataType> dataTypes = new List<DeviceDataType>();
            foreach (IGrouping<string, DeviceDataType> dataType in m_deviceFitParser.DataTypes)
            {
                // Each entry is copied with its name passed twice and three string fields left
                // empty; direction, spec id, schema, backup flag and extensions are carried over.
                IEnumerable<DeviceDataType> uniqueDataTypes = dataType.Select(x => new DeviceDataType(x.Name, x.Name,
                    string.Empty, string.Empty, string.Empty, x.TransferDirection, x.SpecID, x.SpecSchema,
                    x.SupportsBackup, x.Extensions));
                dataTypes.AddRange(uniqueDataTypes);
            }

            // WiFi configuration is added as an extra in/out type with spec id "WIFI" only when
            // the parser reports WiFi support.
            if (m_deviceFitParser.IsWifiSupported)
            {
                DeviceDataType dataType = new DeviceDataType("WiFiConfiguration", string.Empty, "OUT", "BIN", null, TransferDirectionType.InputOutput, "WIFI", null, false);
                dataTypes.Add(dataType);
            }
            // Entries with the same Name are grouped under one key rather than rejected.
            m_dataTypes = dataTypes.ToLookup(x => x.Name);
            return m_dataTypes;
        }

        /// <summary>
        /// List of the device's supported settings on ANT-enabled devices only.
        /// For non-ANT devices, this method will return an empty list.
        /// </summary>
        public List<DeviceFitSetting> GetSupportedSettings()
        {
            if (m_deviceFitParser == null)
            {
                return new List<DeviceFitSetting>();
            }

            return m_deviceFitParser.SupportedSettings;
        }

        /// <summary>
        /// List of the device's settings that are in the main menu on ANT-enabled devices only.
        /// For non-ANT devices, this method will return an empty list.
        /// </summary>
        public FitMenuGroup GetSettingsMenu()
        {
            if (m_deviceFitParser == null)
            {
                return null;
            }

            return m_deviceFitParser.SettingsMenu;
        }

        /// <summary>
        /// List of the current software updates
        /// </summary>
        public IEnumerable<DeviceUpdateFile> GetDeviceUpdateFiles()
        {
            return m_deviceFitParser.UpdateFiles;
        }

        /// <summary>
        /// Returns the activeLanguage for the device in e.g. EN (= English) and DE (Deutsch).
        /// </summary>
        public string GetActiveLanguage()
        {
            return string.Empty; // Not supported by ANT devices
        }

        /// <summary>
        /// Returns whether or not the files need to be explictly deleted instead of allowing the platform to auto-delete via a db upsert.
        /// </summary>
        /// <returns></returns>
        public bool RequiresExplicitFileDelete()
        {
            return m_deviceFitParser.RequiresExplicitFileDelete;
        }

        /// <summary>
        /// Returns whether or not the unit connected has setup incomplete tasks.
        /// </summary>
        public bool IsSetupIncomplete()
        {
            return m_deviceFitParser.IsSetupIncomplete;
        }

        /// <summary>
        /// Returns the list of OEM volumes to be known as DEMO-x on the device
        /// </summary>
        /// <returns></returns>
        public ReadOnlyCollection<OEMVolume> GetOEMVolumes()
        {
            return new List<OEMVolume>().AsReadOnly();
        }

        /// <summary>
        /// Returns whether or not the unit supports the Traffic monitoring feature
        /// </summary>
        /// <returns>true if the unit supports the Traffic monitoring feature, false otherwise.</returns>
        public bool GetSupportsTraffic()
        {
            return false;
        }

        /// <summary>
        /// Returns whether or not the unit supports cellular data
        /// </summary>
        /// <returns>true if the unit supports cellular data, false otherwise.</returns>
        public bool GetSupportsCellularData()
        {
            return false;
        }

        /// <summary>
        /// Returns the IMEI of the device.
        /// </summary>
        public string GetIMEI()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the total available device space for IQ apps.
        /// </summary>
        public long GetMaxIqAppsDiskSpace()
        {
            return 0;
        }

        /// <summary>
        /// Returns the max number of IQ apps allowed 
        /// </summary>
        /// <returns></returns>
        public int GetMaxIqApps()
        {
            return 0;
        }

        /// <summary>
        /// Returns the device IQ application cache sizes
        /// </summary>
        public ReadOnlyDictionary<Guid, long> GetInstalledMediaIqAppCacheSizes()
        {
            return new ReadOnlyDictionary<Guid, long>(new Dictionary<Guid, long>());
        }

        /// <summary>
        /// Returns the locations where to install the various updates on the device 
        /// </summary>
        public ReadOnlyDictionary<string, string> GetUpdatesToInstallLocations()
        {
            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
        }

        public ReadOnlyCollection<string> GetSupportedDeviceLanguages()
        {
            return new List<string>().AsReadOnly();
        }

        /// <summary>
        /// Returns the list of installed IQ apps on this unit
        /// </summary>
        public ReadOnlyCollection<InstalledIqApp> GetInstalledIqApps()
        {
            return new List<InstalledIqApp>().AsReadOnly();
        }

        /// <summary>
        /// Returns the list of extended storage locations on this unit
        /// </summary>
        public ReadOnlyCollection<ExternalStorageLocation> GetExternalStorageLocations()
        {
            return new List<ExternalStorageLocation>().AsReadOnly();
        }

        public ReadOnlyCollection<uint> GetNetworkDevices()
        {
            return new List<uint>().AsReadOnly();
        }

        /// <summary>
        /// Returns the GMA's capabilities in the device.
        /// </summary>
        public ReadOnlyCollection<string> GetNetworkGmas()
        {
            return new List<string>().AsReadOnly();
        }

        /// <summary>
        /// Returns the non-brand tools supported on the device
        /// </summary>
        public ReadOnlyCollection<SupportedTool> GetSupportedTools()
        {
            return new List<SupportedTool>().AsReadOnly();
        }

        /// <summary>
        /// This method returns the voice descriptor set on the device.
        /// If the device does not have a voice set, this method return an empty string.
        /// </summary>
        public string GetMediaVolumeDescriptor()
        {
            return string.Empty;
        }

        /// <summary>
        /// Whether or not a reset of the device is required after the firmware transfer had completed.
        /// </summary>
        public bool GetEjectAfterFirmwareTransfer()
        {
            return false;
        }

        /// <summary>
        /// Each key/value pair becomes a child element named by the key, in the extension
        /// namespace. For example, a pair with key "MaxCount" and value "10" gives a MaxCount
        /// element containing 10.
        /// </summary>
        private XElement GetExtensionItem(XNamespace extXmlns, string name, IEnumerable<KeyValuePair<string, string>> extensions)
        {
            XElement el = new XElement(extXmlns + name);
            foreach (KeyValuePair<string, string> kvp in extensions)
            {
                el.Add(new XElement(extXmlns + kvp.Key, kvp.Value));
            }
            return el;
        }

        /// <summary>
        /// Text writer which uses UTF8 encoding.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            /// <summary>
            /// StringWriter decides the encoding written into the XML declaration, so this override
            /// is what makes it UTF-8.
            /// </summary>
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}
