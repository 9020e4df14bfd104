/*
 * Tracks the devices reported by the device-management layer and turns them into device info,
 * detailed devices, persisted data stores and published messages. The constructor subscribes
 * handlers for connect, disconnect and new ANT data messages. On connect, DeviceConnectedAsync
 * sets the device clock, builds an info with a mount point through GetDeviceInfo, stores it in
 * _connectedDevices and calls DevicesChangedEvent. That method reads each inserted device through
 * ReadDeviceAsync, clears its per-connection data store, publishes change messages and raises
 * DevicesChanged for waiters in WhenDeviceAttachedAsync. LoadDeviceAsync retries device reads with
 * Polly, and Start pushes the persisted ANT devices to the whitelist.
 */
namespace Dorleren.Omt.Service.Device
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Autofac;
    using Newtonsoft.Json;
    using DeviceManagement;
    using DeviceManagement.Ant;
    using DeviceManagement.Fit;
    using DeviceManagement.Messages;
    using DeviceXmlUtil;
    using Dorleren.Omt.Device;
    using Dorleren.Omt.Device.DataTypes;
    using Dorleren.Omt.Device.DataTypes.MountPoints;
    using Dorleren.Omt.Device.Detection;
    using Dorleren.Omt.Device.IO;
    using Dorleren.Omt.Device.IO.DotNet;
    using Dorleren.Omt.Service.Shared.IO;
    using Dorleren.Omt.Service.Subscription;
    using Networking;
    using Networking.Omt;
    using Nito.AsyncEx;
    using NLog;
    using Polly;
    using Utilities;
    using Services;
    using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
    using ISubscriptionService = global::Services.ISubscriptionService;
    using PairingStatus = Dorleren.Omt.Device.DataTypes.PairingStatus;

    /// <summary>
    /// Reads the list of supported devices loaded from disk
    /// into a set of attached devices and detailed devices.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public partial class DeviceService : IDeviceService, IStartable
    {
        /// <summary>
        /// Serializes every read-modify-write of the shared data store file in ReadDataStore,
        /// WriteDataStore and RemoveDataStoreAsync, so two writers cannot each load the old list
        /// and overwrite the other's entry.
        /// </summary>
        private readonly object m_dataStoreLock = new object();
        /// <summary>
        /// An async lock, because GetDeviceDetailsCoalescedAsync holds it across awaits on the unit
        /// service and the graphic download, which a plain lock statement cannot span.
        /// </summary>
        private readonly AsyncLock _lock = new AsyncLock();
        /// <summary>
        /// Keyed by the device-management device object: DeviceConnectedAsync writes an entry,
        /// DeviceDisconnected removes it, and GetAttachedDevicesAsync returns its values as the
        /// attached set.
        /// </summary>
        private readonly ConcurrentDictionary<DeviceManagement.IDevice, IDeviceInfo> _connectedDevices = new ConcurrentDictionary<DeviceManagement.IDevice, IDeviceInfo>();
        /// <summary>
        /// GetDevicesAsync adds devices whose read failed; GetAttachedDevicesAsync leaves them out
        /// of the attached set unless includeInaccessible is true.
        /// </summary>
        private readonly ConcurrentBag<IDeviceInfo> _unreadableDevices = new ConcurrentBag<IDeviceInfo>();

        /// <summary>
        /// Store ID under which per-connection data is kept; DevicesChangedEvent removes this store
        /// for each freshly read device, so the data lasts for one connection.
        /// </summary>
        private const string PerConnectionDataStoreID = "Dorleren.Omt.Service.Device.DeviceService.PerConnectionDataStore";

        /// <summary>
        /// One file holds the data stores of every unit, with entries told apart by unit ID and
        /// store ID.
        /// </summary>
        internal string DataStoreLocation { get { return Path.Combine(m_dataDirectory, "device_data_store.xml"); } }
        internal string DevicesListLocation { get { return m_deviceList.DevicesListLocation; } }

        /// <summary>
        /// Raised at the end of DevicesChangedEvent with the devices that were read;
        /// WhenDeviceAttachedAsync attaches a handler only while it waits for a matching device.
        /// </summary>
        private event EventHandler<IEnumerable<IDetailedDevice>> DevicesChanged;
        private readonly IDeviceIO m_io;
        private readonly ISubService m_subService;
        private readonly ISerializationHelper m_serializer;
        private readonly string m_dataDirectory;
        private readonly DeviceList m_deviceList;
        private readonly HttpClient m_httpClient;
        /// <summary>
        /// Called with a unit ID to get the unit-service client used for detail and display
        /// lookups.
        /// </summary>
        private readonly Func<UnitId, Networking.Omt.IUnitService> m_unitServiceFunc;

        private readonly IAntDeviceService _antDeviceService;
        private readonly IXmlHacks _xmlHacks;
        private readonly DeviceManagement.IDeviceService _deviceService;

        /// <summary>
        /// Initializes a new connection to the <see cref="DeviceService"/>.
        /// </summary>
        /// <param name="io">
        /// The class used to perform operations on a device.
        /// </param>
        /// <param name="subService">
        /// The class used to publish service-wide notifications.
        /// </param>
        /// <param name="serializer">
        /// The class used to read and write marshaled objects to disk.
        /// </param>
        /// <param name="dataDirectory">
        /// The local directory used to find and load device lists and data store entries.
        /// </param>
        /// <param name="httpClient">
        /// The class used to download device images.
        /// </param>
        /// <param name="unitServiceFunc">
        /// The class used to translate UnitIDs to device metadata.
        /// </param>
        public DeviceService(
            IDeviceIO io,
            ISubService subService,
            ISerializationHelper serializer,
            string dataDirectory,
            HttpClient httpClient,
            Func<UnitId, Networking.Omt.IUnitService> unitServiceFunc,
            ISubscriptionService subscriptionService,
            IAntDeviceService antDeviceService,
            IXmlHacks xmlHacks,
            DeviceManagement.IDeviceService deviceService)
        {
            if (io == null) throw new ArgumentNullException("io");
            if (string.IsNullOrWhiteSpace(dataDirectory)) throw new ArgumentException("dataDirectory can not be empty");

            m_io = io;
            m_subService = subService;
            m_serializer = serializer;
            m_dataDirectory = dataDirectory;
            // The device list persists to its own file in the same data directory as the data
            // store file.
            m_deviceList = new DeviceList(serializer, Path.Combine(m_dataDirectory, "devices_list.xml"));

            // The HTTP client and the unit-service factory are used on every detail lookup, so
            // null is rejected here.
            m_httpClient = httpClient ?? throw new ArgumentNullException("httpClient");
            m_unitServiceFunc = unitServiceFunc ?? throw new ArgumentNullException("unitServiceFunc");
            _antDeviceService = antDeviceService;

            _xmlHacks = xmlHacks;

            _deviceService = deviceService;

            // The interop gets the device service before the subscriptions below, so its handlers
            // have it when the first message arrives.
            DeviceManagementInterop.DeviceService = deviceService;

            // Each message type gets two handlers: the interop's static ones and this instance's
            // own.
            subscriptionService.Subscribe<AntDeviceHasNewDataMessage>(DeviceManagementInterop.NewAntDataDetected);
            subscriptionService.Subscribe<DeviceConnectedMessage>(DeviceManagementInterop.DeviceConnected);
            subscriptionService.Subscribe<DeviceDisconnectedMessage>(DeviceManagementInterop.DeviceDisconnected);

            subscriptionService.Subscribe<AntDeviceHasNewDataMessage>(NewAntDataDetected);
            subscriptionService.Subscribe<DeviceConnectedMessage>(DeviceConnectedAsync);
            subscriptionService.Subscribe<DeviceDisconnectedMessage>(DeviceDisconnected);
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Performs device-related tasks during DI container startup.
        /// </summary>
        public async void Start()
        {
            try
            {
                // Reads every persisted device, not one device list, and whitelists the ANT ones
                // the same way AddDeviceAsync and RemoveDeviceAsync do.
                var devices = await GetAllDevicesAsync();
                _antDeviceService.SetAntWhitelist(devices
                    .Where(x => x.IsAnt())
                    .Select(GetAntDeviceId));
            }
            catch (Exception e)
            {
                // Failures are only logged, so a bad device list or ANT service does not stop
                // startup.
                Logger.Warn(e, "Failed to set ANT whitelist on startup.");
            }
        }

        #region Private methods

        private async void DevicesChangedEvent(IDeviceInfo[] inserted = null, IDeviceInfo[] removed = null)
        {
            // Null arrays become empty ones so the messages below always carry lists.
            if (inserted == null)
                inserted = Array.Empty<IDeviceInfo>();
            if (removed == null)
                removed = Array.Empty<IDeviceInfo>();

            // Connection changes are published with the raw infos before any device is read, so
            // subscribers hear of them even when reading fails.
            m_subService.Publish(new DeviceConnectionChangedMessage(inserted.ToList(), removed.ToList()));

            var updatedDevices = new List<IDetailedDevice>();
            try
            {
                // UpdateAttachedDevicesAsync throws an AggregateException if any read fails, so
                // updatedDevices stays empty; with two inserted devices where one fails, neither
                // is reported as updated.
                updatedDevices = (await UpdateAttachedDevicesAsync(inserted)).ToList();
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to update attached devices on devices changed.");
            }

            try
            {
                // Clearing runs after the read so a reconnected device starts with an empty
                // per-connection store.
                foreach (var updatedDevice in updatedDevices)
                    await RemoveDataStoreAsync(updatedDevice.UnitID, PerConnectionDataStoreID);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to remove per-connection device data on devices changed.");
            }

            // Updated devices are the detailed read results, while removed devices are the raw
            // infos taken from _connectedDevices.
            DeviceChangedMessage deviceChangedMessage = new DeviceChangedMessage(updatedDevices, removed.ToList()); ;
            m_subService.Publish(deviceChangedMessage);

            DevicesChanged?.Invoke(this, updatedDevices);
        }

        /// <summary>
        /// Looks the unit up in the persisted device list, not the attached set, so only registered
        /// ANT devices are reloaded, saved back and announced.
        /// </summary>
        private async Task NewAntDataDetected(AntDeviceHasNewDataMessage msg)
        {
            try
            {
                var detailedDevice = (await GetAllDevicesAsync()).FirstOrDefault(x => x.UnitID == msg.Device.UnitId);
                if (detailedDevice == null)
                    return;

                detailedDevice = await LoadDeviceAsync(detailedDevice);
                UpdateDeviceInfo(detailedDevice);
                m_subService.Publish<NewAntDataMessage>(new NewAntDataMessage(detailedDevice));
            }
            catch (Exception e)
            {
                // Unregistered or unreadable devices end here or at the early return without any
                // message.
                Logger.Info(e, "Could not update persisted ANT device on new data beacon.");
            }
        }

        private async Task<IEnumerable<IDevice>> GetAllDevicesAsync()
        {
            // Runs the device list read on the thread pool so callers are not blocked by file
            // access.
            return await Task.Run(() => m_deviceList.GetAllDevices());
        }

        private bool UpdateDeviceInfo(IDevice device)
        {
            return m_deviceList.Update(device);
        }

        /// <summary>
        /// An empty or null white list admits every device; a device admitted by the white list is
        /// then rejected if any black list entry matches. With white [UnitID 0, ManufacturerID 1,
        /// DeviceType 0] and black [UnitID 5, others 0], unit 5 from manufacturer 1 passes the
        /// white list but fails the black list.
        /// </summary>
        private static bool IsDeviceMatch(IDeviceIdentifier id, IEnumerable<IDeviceIdentifier> white, IEnumerable<IDeviceIdentifier> black)
        {
            if (id == null)
                return false;

            white = white ?? Enumerable.Empty<IDeviceIdentifier>();
            black = black ?? Enumerable.Empty<IDeviceIdentifier>();

            var whiteList = white.ToList();
            var blackList = black.ToList();

            bool result = true;
            // White list
            if (whiteList.Any())
            {
                result = whiteList.Any(x => WildcardMatch(id, x));
            }

            // Black list
            if (result)
            {
                result = !blackList.Any(x => WildcardMatch(id, x));
            }

            return result;
        }

        private static bool WildcardMatch(IDeviceIdentifier id, IDeviceIdentifier wildcardedId)
        {
            // A zero field in the pattern matches any value, so a pattern with all three fields
            // zero matches every device.
            if (!(wildcardedId.UnitID == (uint)0 || wildcardedId.UnitID == id.UnitID))
                return false;

            if (!(wildcardedId.ManufacturerID == (ushort)0 || wildcardedId.ManufacturerID == id.ManufacturerID))
                return false;

            if (!(wildcardedId.DeviceType == (ushort)0 || wildcardedId.DeviceType == id.DeviceType))
                return false;

            return true;
        }

        private async Task<IDevice> RequestRepairedDeviceXmlAsync(IDevice device)
        {
            try
            {
                Logger.Info($"Starting device XML repair for {device.UnitID}");

                DeviceManagementInterop.GetDeviceManager(device.UnitID);

                // The stored device XML is parsed, repaired, and combined with the original device
                // into a new one.
                var xmlData = DeviceXmlUtil.Serializer.Deserialize(device.DeviceXml);
                xmlData = await _xmlHacks.GetRepairedDeviceXmlAsync(xmlData);

                var repairedDevice = new DorlerenDevice(xmlData, device);

                Logger.Info($"Device XML repair successful for {device.UnitID}");

                return repairedDevice;
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Failed to repair device XML for {device.UnitID}");

                // On any failure the unrepaired device is returned, so callers always get a usable
                // device.
                return device;
            }
        }

        private static Uri MakeUri(string uriString, UriKind kind)
        {
            Uri result;
            // Returns null when parsing fails, and logs only when the input was not blank.
            if (!Uri.TryCreate(uriString, kind, out result) && !string.IsNullOrWhiteSpace(uriString))
            {
                Logger.Warn("Failed to create uri from " + uriString);
            }
            return result;
        }

        private AntDeviceId GetAntDeviceId(IDeviceIdentifier id)
        {
            // Converts an identifier into the entry form the ANT whitelist takes.
            return new AntDeviceId(id.UnitID, id.Model, id.DeviceType, id.ManufacturerID);
        }

        private Task<IDevice> LoadDeviceAsync(IDeviceInfo info)
        {
            return Task.Run(() =>
            {
                // Any exception triggers a retry: up to three retries after the first try, waiting
                // 1, 2 and 3 seconds, so a device that keeps failing costs about six seconds
                // before the last exception surfaces.
                var retryPolicy = Policy.Handle<Exception>()
                    .WaitAndRetryAsync(3, i => TimeSpan.FromSeconds(i));

                return retryPolicy.ExecuteAsync<IDevice>(async () =>
                {
                    // The native device and its manager are fetched again on every attempt, so a
                    // retry does not reuse a stale handle.
                    var nativeDevice = _deviceService.GetDevice(info.UnitID);
                    var deviceManager = _deviceService.GetManager(nativeDevice);
                    var xmlDevice = await _deviceService.GetXmlDeviceAsync(nativeDevice);
                    var dfi = await deviceManager.GetDeviceFitInfoAsync();
                    // The installed Connect IQ apps come from the file that the device sends out, read as detection reads it.
                    var iqAppsPath = xmlDevice.GetDataTypePath(DeviceDataType.IqAppsConfiguration, TransferDirection.OutputFromUnit);
                    // Stays null when the device lists no such file or the file is absent.
                    System.Collections.ObjectModel.ReadOnlyCollection<InstalledIqApp> installedIqApps = null;
                    if (iqAppsPath != null && await deviceManager.FileExistsAsync(iqAppsPath))
                    {
                        // The reader keeps the file's stream open until it is disposed.
                        using (var iqAppsReader = Dorleren.Omt.Device.Detection.DotNet.StandardDeviceReader.CreateMtpDevice(XElement.Parse(xmlDevice.ToString()), await deviceManager.OpenReadAsync(iqAppsPath)))
                        {
                            installedIqApps = iqAppsReader.GetInstalledIqApps();
                        }
                    }
                    var device = new DorlerenDevice(xmlDevice, dfi, info.ManufacturerID, info.DeviceType, info.MountPoint, installedIqApps);

                    // For the two listed part numbers, a device whose XML has no data types is
                    // replaced by the built-in default.
                    if (device.FirmwarePartNumber == "006-B1446-00" || device.FirmwarePartNumber == "006-B1018-00")
                        if (device.DataTypes.Count == 0)
                            device = CreateDefault310XTDevice(device);

                    return device;
                });
            });
        }

        private async Task DeviceConnectedAsync(DeviceConnectedMessage msg)
        {
            // Messages for devices without a manager are ignored.
            var device = _deviceService.GetManager(msg.Device);
            if (device == null)
                return;

            // The clock is set before anything is read from the device.
            await device.SetTimeAsync();

            IDeviceInfo deviceInfo = null;
            // Only these six types are read; any other type, or a device without XML, leaves
            // deviceInfo null and is never tracked or announced.
            switch (msg.Device.DeviceType)
            {
                case DeviceManagement.DeviceType.ANT:
                case DeviceManagement.DeviceType.BLUETOOTH:
                case DeviceManagement.DeviceType.CONNECTIQ:
                case DeviceManagement.DeviceType.CONNECTIQ_ONLY:
                case DeviceManagement.DeviceType.UMS:
                case DeviceManagement.DeviceType.MTP:
                    var xmlDevice = await _deviceService.GetXmlDeviceAsync(msg.Device);
                    if (xmlDevice == null)
                        break;

                    var dfi = await device.GetDeviceFitInfoAsync();

                    deviceInfo = GetDeviceInfo(msg.Device, xmlDevice, dfi);
                    break;
            }

            if (deviceInfo != null)
            {
                // The indexer replaces any earlier info for the same device object rather than
                // failing as Add would.
                _connectedDevices[msg.Device] = deviceInfo;
                DevicesChangedEvent(new[] { deviceInfo });
            }
        }

        private void DeviceDisconnected(DeviceDisconnectedMessage msg)
        {
            // Only devices tracked at connect time raise a removal, so a disconnect for an unknown
            // device is silent.
            if (_connectedDevices.TryRemove(msg.Device, out var info))
            {
                DevicesChangedEvent(removed: new[] { info });
            }
        }

        private static IDeviceInfo GetDeviceInfo(DeviceManagement.IDevice device, XmlDevice xmlDevice, IDeviceFitInfo dfi)
        {
            IDeviceInfo deviceInfo;
            switch (device.DeviceType)
            {
                case DeviceManagement.DeviceType.ANT:
                case DeviceManagement.DeviceType.CONNECTIQ_ONLY:
                    var antMountPoint = new DeviceManagementMountPoint(xmlDevice.Id, MountType.AntFS, true);
                    // Manufacturer ID and device type come from the fit info and fall back to zero
                    // when it is missing.
                    deviceInfo = new DeviceInfo(xmlDevice, antMountPoint, PairingStatus.DEVICE_PAIRING_DUAL, dfi?.MfgId ?? 0, dfi?.DeviceType ?? 0);
                    break;
                case DeviceManagement.DeviceType.BLUETOOTH:
                    var btMountPoint = new DeviceManagementMountPoint(xmlDevice.Id, MountType.Bluetooth, true);
                    deviceInfo = new DeviceInfo(xmlDevice, btMountPoint, PairingStatus.DEVICE_PAIRING_DUAL, dfi?.MfgId ?? 0, dfi?.DeviceType ?? 0);
                    break;
                case DeviceManagement.DeviceType.CONNECTIQ:
                    var ciMountPoint = new DeviceManagementMountPoint(xmlDevice.Id, MountType.ConnectIq,true);
                    // This type takes fixed manufacturer and device type values instead of fit
                    // info.
                    deviceInfo = new DeviceInfo(xmlDevice, ciMountPoint, PairingStatus.DEVICE_PAIRING_DUAL, 4, 0);
                    break;
                case DeviceManagement.DeviceType.UMS:
                case DeviceManagement.DeviceType.MTP:
                    // A mass storage device with a volume is reached through its folder; any other through DeviceManagement.
                    var volume = device.GetVolume();
                    IMountPoint usbMountPoint = volume != null
                        ? new MassStorageMountPoint(xmlDevice.Id, volume, null, null)
                        : new DeviceManagementMountPoint(xmlDevice.Id, device.DeviceType == DeviceManagement.DeviceType.MTP ? MountType.PortableDevice : MountType.MassStorage, true);
                    deviceInfo = new DeviceInfo(xmlDevice, usbMountPoint, PairingStatus.PairingNotNeeded, dfi?.MfgId ?? 0, dfi?.DeviceType ?? 0);
                    break;
                case DeviceManagement.DeviceType.LIVE_EVENT:
                case DeviceManagement.DeviceType.DIRECT_TO_IQ:
                case DeviceManagement.DeviceType.INSTINCT_TO_IQ:
                    deviceInfo = null;
                    break;
                // Types not listed here throw, while the three live and IQ types give null on
                // purpose.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return deviceInfo;
        }

        private static DorlerenDevice CreateDefault310XTDevice(DorlerenDevice incompleteDevice)
        {
            DorlerenDevice result = incompleteDevice;
            try
            {
                XNamespace DefaultNS = "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2";

                // Starts from a default XML embedded in this assembly and overwrites its fields
                // with the incomplete device's ID, part number, version and model.
                XElement dorlerenDeviceDefaultXml = XElement.Load(typeof(DeviceService).Assembly.GetManifestResourceStream("Dorleren.Omt.Service.Device.310XTDefaultDorlerenDevice.xml"));
                dorlerenDeviceDefaultXml.Element(DefaultNS + "Id").Value = incompleteDevice.UnitID.ToString();

                var model = dorlerenDeviceDefaultXml.Element(DefaultNS + "Model");
                model.Element(DefaultNS + "PartNumber").Value = incompleteDevice.FirmwarePartNumber;
                model.Element(DefaultNS + "SoftwareVersion").Value = incompleteDevice.FirmwareVersion;
                model.Element(DefaultNS + "Description").Value = incompleteDevice.Model;

                ushort versionNum;
                // A numeric firmware version is split as hundreds and remainder: "270" gives major
                // 2 and minor 70.
                if (ushort.TryParse(incompleteDevice.FirmwareVersion, out versionNum))
                {
                    // The update entry to fill is found by its placeholder part number.
                    XElement update = dorlerenDeviceDefaultXml.Elements(DefaultNS + "MassStorageMode").Elements(DefaultNS + "UpdateFile")
                        .FirstOrDefault(x => x.Element(DefaultNS + "PartNumber").Value == "#PART_NUMBER#");

                    update.Element(DefaultNS + "PartNumber").Value = incompleteDevice.FirmwarePartNumber;
                    update.Element(DefaultNS + "Version").Element(DefaultNS + "Major").Value = (versionNum / 100).ToString();
                    update.Element(DefaultNS + "Version").Element(DefaultNS + "Minor").Value = (versionNum % 100).ToString();
                }

                result = new DorlerenDevice(DeviceXmlUtil.Serializer.Deserialize(dorlerenDeviceDefaultXml.ToString()), incompleteDevice);
            }
            catch (Exception e)
            {
                // Any failure, such as a missing resource or element, is logged and the incomplete
                // device is returned unchanged.
                Logger.Error(e, "Error parsing default 310XT XML.");
            }

            return result;
        }


        #endregion
    }
}
