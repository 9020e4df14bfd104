using System.IO;
using System.Threading.Tasks;
using DeviceManagement;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;

namespace Dorleren.Omt.Service.Operation.Sync.Upload
{
    /// <summary>
    /// A device file's information as the device's own manager holds it (an ANT file with its number and creation date).
    /// </summary>
    internal static class DeviceFileInfoExtensions
    {
        public static Task<DeviceFileInfo> GetFileAttributes(this IDeviceIO deviceIO, Dorleren.Omt.Device.DataTypes.StorageLocation storageLocation, IMountPoint mp, string path)
        {
            var manager = DeviceManagementInterop.GetDeviceManager(mp.UnitId) ?? throw new IOException($"Device {mp.UnitId} is not connected.");
            // Both enums list Internal, Sd and Media in the same order.
            return manager.GetFileInfo(path, (DeviceManagement.StorageLocation)storageLocation);
        }
    }
}
