/*
 * Keeps the user's device list through the device service and stores each device's settings beside
 * it. Adding and updating write the settings, plus the device's details as XML when it has them,
 * into that device's data store and then raise DevicesChanged. Removing only takes the device off
 * the list. GetAllDevicesAsync rebuilds every client device from the service's list, from each
 * device's store and, where needed, from a detail lookup, and ReadDeviceAsync searches that
 * rebuilt list. Only the listing waits on the semaphore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Device;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
using Dorleren.Omt.Service.Shared.Locale;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.Repositories
{
    /// <summary>
    /// The user's devices: a device list that the service keeps under this repository's id, and
    /// each device's settings and details (as last read) in the service's data store of that device.
    /// </summary>
    public class DeviceRepository : IDeviceRepository
    {
        // The tray reads a device's registration from this store (RegistrationEmail, RegistrationUserName).
        private const string SettingsDataStoreId = Service.Shared.Device.DeviceConstants.DeviceRepositoryDataStoreId;
        /// <summary>
        /// Within the store, the Settings entry holds the whole settings object as JSON and the
        /// Device entry holds the DataContract XML of the detailed device.
        /// </summary>
        private const string SettingsKey = "Settings";
        private const string DeviceKey = "Device";

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A device's details as the service's data contract writes them; its manuals are a list behind a read-only
        /// collection.
        /// </summary>
        private static readonly DataContractSerializer DeviceSerializer =
            new DataContractSerializer(typeof(DetailedDevice), new[] { typeof(List<Service.Utility.IHyperlink>) });

        private readonly IDeviceService m_deviceService;
        private readonly string m_deviceListId;
        /// <summary>
        /// Lets one listing run at a time, so concurrent GetAllDevicesAsync calls queue and make
        /// their service round trips in turn.
        /// </summary>
        private readonly SemaphoreSlim m_lock = new SemaphoreSlim(1, 1);

        public DeviceRepository(IDeviceService deviceService, string deviceListId)
        {
            m_deviceService = deviceService;
            m_deviceListId = deviceListId;
        }

        public event EventHandler<DevicesChangedEventArgs> DevicesChanged;

        /// <summary>
        /// If the service's add throws, no settings are saved and no event is raised.
        /// </summary>
        public async Task AddDeviceAsync(IClientDevice device)
        {
            await m_deviceService.AddDeviceAsync(new AddDeviceRequest { Device = device.Device, DeviceListId = m_deviceListId });
            await SaveSettingsAsync(device);
            DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(new[] { device }));
        }

        /// <summary>
        /// Builds the whole list, with a data store request for each device, to find one unit id;
        /// the result is null when no listed device matches.
        /// </summary>
        public async Task<IClientDevice> ReadDeviceAsync(uint unitId) =>
            (await GetAllDevicesAsync()).FirstOrDefault(d => d.UnitId == unitId);

        /// <summary>
        /// Writes settings only and leaves list membership as it is; the event reports the device
        /// among NewDevices.
        /// </summary>
        public async Task UpdateDeviceAsync(IClientDevice device)
        {
            await SaveSettingsAsync(device);
            DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(new[] { device }));
        }

        public async Task RemoveDeviceAsync(IClientDevice device)
        {
            await m_deviceService.RemoveDeviceAsync(new RemoveDeviceRequest { Device = device.Device, DeviceListId = m_deviceListId });
            // The device's data store is not cleared here; the event carries no new devices and
            // this one as removed.
            DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(Enumerable.Empty<IClientDevice>(), new[] { device }));
        }

        public async Task<IEnumerable<IClientDevice>> GetAllDevicesAsync()
        {
            await m_lock.WaitAsync();
            try
            {
                // The same locale serves the listing and any detail lookups below.
                var locale = LocaleHelper.GetDorlerenLocale();
                var list = await m_deviceService.GetDevicesAsync(new GetDevicesRequest { DeviceListId = m_deviceListId, Locale = locale });
                var devices = new List<IClientDevice>();
                foreach (var device in list.Devices)
                {
                    // A null response leaves store null, so the settings fall back to defaults and
                    // ReadDevice gives null, which forces the lookup below unless the listed
                    // device already carries its details.
                    var store = (await m_deviceService.GetDataStoreAsync(new GetDataStoreRequest { Device = device, DataStoreId = SettingsDataStoreId }))?.DataStore;
                    // An attached device comes as the service read it, the others as last saved here. A device saved
                    // without its details is looked up; one whose lookup fails is left out and the others stay listed.
                    var detailed = device as IDetailedDevice ?? ReadDevice(store, device);
                    if (detailed == null)
                    {
                        try
                        {
                            detailed = (await m_deviceService.GetDeviceDetailsAsync(new GetDetailedDeviceRequest { Device = device, Locale = locale })).Device;
                        }
                        catch (Exception e)
                        {
                            Logger.Warn(e, $"Could not read the details of device {device.UnitID}.");
                            continue;
                        }
                    }

                    // The device's details are paired with its stored settings, or with default
                    // settings when it has none.
                    devices.Add(new ClientDevice(detailed, ReadSettings(store)));
                }

                return devices;
            }
            finally
            {
                m_lock.Release();
            }
        }

        /// <summary>
        /// With no store or no Settings entry, a new DeviceSettings with its defaults is returned;
        /// otherwise the stored JSON is deserialized.
        /// </summary>
        private static IDeviceSettings ReadSettings(IDataStore store)
        {
            string json = null;
            store?.Strings.TryGetValue(SettingsKey, out json);
            return json == null ? new DeviceSettings() : JsonConvert.DeserializeObject<DeviceSettings>(json);
        }

        /// <summary>
        /// The device's details as they were saved, on the listed device (which holds its present mount point).
        /// </summary>
        private static IDetailedDevice ReadDevice(IDataStore store, IDevice device)
        {
            string xml = null;
            // The check against true covers both cases: a null store makes the result null, and a
            // missing key makes it false.
            if (store?.Strings.TryGetValue(DeviceKey, out xml) != true)
            {
                return null;
            }

            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                var saved = (DetailedDevice)DeviceSerializer.ReadObject(reader);
                // Capabilities are rebuilt from the listed device together with the saved
                // capability data.
                return new DetailedDevice(device, saved, new Capabilities(device, saved.Capabilities));
            }
        }

        /// <summary>
        /// Builds a new store for each save; when the device is not a DetailedDevice, no Device
        /// entry is written in this save.
        /// </summary>
        private Task SaveSettingsAsync(IClientDevice device)
        {
            var store = new DataStore();
            store.AddString(SettingsKey, JsonConvert.SerializeObject(device.Settings));
            // The registration fields are written again as plain strings, keyed by property name,
            // outside the JSON so they can be read without parsing it.
            store.AddString(nameof(IDeviceSettings.RegistrationEmail), device.Settings.RegistrationEmail);
            store.AddString(nameof(IDeviceSettings.RegistrationUserName), device.Settings.RegistrationUserName);
            if (device.Device is DetailedDevice detailed)
            {
                var xml = new StringWriter();
                // The writer is disposed before ToString so that its buffered output reaches the
                // StringWriter.
                using (var writer = XmlWriter.Create(xml))
                {
                    DeviceSerializer.WriteObject(writer, detailed);
                }

                store.AddString(DeviceKey, xml.ToString());
            }

            return m_deviceService.SetDataStoreAsync(new SetDataStoreRequest { Device = device.Device, DataStoreId = SettingsDataStoreId, DataStore = store });
        }
    }
}
