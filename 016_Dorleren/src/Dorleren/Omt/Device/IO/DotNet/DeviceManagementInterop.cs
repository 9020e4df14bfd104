using System.Collections.Concurrent;
using DeviceManagement;
using DeviceManagement.Messages;
using DeviceManagement.Mtp.Music;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.IO.DotNet
{
    /// <summary>
    /// Reaches the DeviceManagement device of a unit id: the service layer hands in the device
    /// service and subscribes the handlers below, which keep the connected devices by unit id.
    /// </summary>
    public static class DeviceManagementInterop
    {
        private static readonly ConcurrentDictionary<uint, IDevice> s_devices = new ConcurrentDictionary<uint, IDevice>();

        public static IDeviceService DeviceService { get; set; }

        public static void DeviceConnected(DeviceConnectedMessage message)
        {
            // A device that gave no unit id cannot be asked for by one.
            if (message.UnitId.HasValue)
            {
                s_devices[message.UnitId.Value] = message.Device;
            }
        }

        public static void DeviceDisconnected(DeviceDisconnectedMessage message)
        {
            foreach (var entry in s_devices)
            {
                if (entry.Value == message.Device)
                {
                    s_devices.TryRemove(entry.Key, out _);
                }
            }
        }

        /// <summary>
        /// An ANT device in range with new data is reachable until it disconnects.
        /// </summary>
        public static void NewAntDataDetected(AntDeviceHasNewDataMessage message)
        {
            s_devices[message.Device.UnitId] = message.Device;
        }

        /// <summary>
        /// Null when no device of that unit id is connected.
        /// </summary>
        public static IDevice GetDevice(uint unitId)
        {
            return s_devices.TryGetValue(unitId, out var device) ? device : null;
        }

        /// <summary>
        /// Null when the device is not connected or has no manager.
        /// </summary>
        public static IDeviceManager GetDeviceManager(uint unitId)
        {
            var device = GetDevice(unitId);
            return device == null ? null : DeviceService?.GetManager(device);
        }

        /// <summary>
        /// The music manager of the mount point's device; null when its manager holds no media.
        /// </summary>
        public static IMusicDeviceManager GetMusicDeviceManager(this IMountPoint mountPoint)
        {
            return GetDeviceManager(mountPoint.UnitId) as IMusicDeviceManager;
        }
    }
}
