using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Device;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
using Dorleren.Omt.Service.Shared.Locale;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.Repositories
{
    /// <summary>
    /// The user's devices: a device list that the service keeps under this repository's id, and
    /// each device's settings in the service's data store of that device.
    /// </summary>
    public class DeviceRepository : IDeviceRepository
    {
        private const string SettingsDataStoreId = "Dorleren.Omt.Express.DeviceSettings";
        private const string SettingsKey = "Settings";

        private readonly IDeviceService m_deviceService;
        private readonly string m_deviceListId;
        private readonly SemaphoreSlim m_lock = new SemaphoreSlim(1, 1);

        public DeviceRepository(IDeviceService deviceService, string deviceListId)
        {
            m_deviceService = deviceService;
            m_deviceListId = deviceListId;
        }

        public event EventHandler<DevicesChangedEventArgs> DevicesChanged;

        public async Task AddDeviceAsync(IClientDevice device)
        {
            await m_deviceService.AddDeviceAsync(new AddDeviceRequest { Device = device.Device, DeviceListId = m_deviceListId });
            await SaveSettingsAsync(device);
            DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(new[] { device }));
        }

        public async Task<IClientDevice> ReadDeviceAsync(uint unitId) =>
            (await GetAllDevicesAsync()).FirstOrDefault(d => d.UnitId == unitId);

        public async Task UpdateDeviceAsync(IClientDevice device)
        {
            await SaveSettingsAsync(device);
            DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(new[] { device }));
        }

        public async Task RemoveDeviceAsync(IClientDevice device)
        {
            await m_deviceService.RemoveDeviceAsync(new RemoveDeviceRequest { Device = device.Device, DeviceListId = m_deviceListId });
            DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(Enumerable.Empty<IClientDevice>(), new[] { device }));
        }

        public async Task<IEnumerable<IClientDevice>> GetAllDevicesAsync()
        {
            await m_lock.WaitAsync();
            try
            {
                var locale = LocaleHelper.GetDorlerenLocale();
                var list = await m_deviceService.GetDevicesAsync(new GetDevicesRequest { DeviceListId = m_deviceListId, Locale = locale });
                var devices = new List<IClientDevice>();
                foreach (var device in list.Devices)
                {
                    var details = await m_deviceService.GetDeviceDetailsAsync(new GetDetailedDeviceRequest { Device = device, Locale = locale });
                    devices.Add(new ClientDevice(details.Device, await ReadSettingsAsync(device)));
                }

                return devices;
            }
            finally
            {
                m_lock.Release();
            }
        }

        private async Task<IDeviceSettings> ReadSettingsAsync(IDevice device)
        {
            var store = await m_deviceService.GetDataStoreAsync(new GetDataStoreRequest { Device = device, DataStoreId = SettingsDataStoreId });
            string json = null;
            store?.DataStore?.Strings.TryGetValue(SettingsKey, out json);
            return json == null ? new DeviceSettings() : JsonConvert.DeserializeObject<DeviceSettings>(json);
        }

        private Task SaveSettingsAsync(IClientDevice device)
        {
            var store = new DataStore();
            store.AddString(SettingsKey, JsonConvert.SerializeObject(device.Settings));
            return m_deviceService.SetDataStoreAsync(new SetDataStoreRequest { Device = device.Device, DataStoreId = SettingsDataStoreId, DataStore = store });
        }
    }
}
