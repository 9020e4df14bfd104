using System;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Service.Device
{
    public interface IDeviceService
    {
        Task<ReadDeviceResponse> ReadDeviceAsync(ReadDeviceRequest request);
        Task<GetDetailedDeviceInfoResponse> GetDeviceDetailsAsync(GetDetailedDeviceInfoRequest request);
        Task<GetDetailedDeviceResponse> GetDeviceDetailsAsync(GetDetailedDeviceRequest request);
        Task<DeviceDisplayInfoResponse> GetDeviceDisplayInfoAsync(DeviceDisplayInfoRequest request);
        Task<AddDeviceResponse> AddDeviceAsync(AddDeviceRequest request);
        Task<RemoveDeviceResponse> RemoveDeviceAsync(RemoveDeviceRequest request);
        Task<GetDevicesResponse> GetDevicesAsync(GetDevicesRequest request);
        /// <summary>
        /// By default only devices that can be accessed are returned.
        /// </summary>
        Task<ImmutableHashSet<IDeviceInfo>> GetAttachedDevicesAsync(bool includeInaccessible = false);
        Task<SetDataStoreResponse> SetDataStoreAsync(SetDataStoreRequest request);
        Task<GetDataStoreResponse> GetDataStoreAsync(GetDataStoreRequest request);
        /// <summary>
        /// Removal is addressed by unit ID plus store ID.
        /// </summary>
        Task RemoveDataStoreAsync(uint unitId, string dataStoreId);
        Task<SetPerConnectionDataResponse> SetPerConnectionDataAsync(SetPerConnectionDataRequest request, string dataStoreID = null);
        Task<GetPerConnectionDataResponse> GetPerConnectionDataAsync(GetPerConnectionDataRequest request);
        Task<IDetailedDevice> GetAttachedDeviceAsync(uint unitId);
        Task<bool> IsDeviceMountPointAttachedAsync(IDeviceInfo device);
        Task<bool> IsDeviceConnectedAsync(IDeviceInfo device);
        Task<WhenDeviceAttachedResponse> WhenDeviceAttachedAsync(WhenDeviceAttachedRequest request);
        /// <summary>
        /// The timeout bounds the wait for the SD card to attach.
        /// </summary>
        Task<WhenSdAttachedResponse> WhenSdAttachedAsync(WhenSdAttachedRequest request, TimeSpan timeout);
        Task<DeviceManagement.Ant.AntStickStatus> GetAntStickStatusAsync();
        Task<bool> CanFactoryResetAsync(IDeviceInfo deviceInfo);
        Task FactoryResetAsync(IDeviceInfo deviceInfo);

        /// <summary>
        /// Queried per device before writing to removable storage.
        /// </summary>
        Task<bool> IsSDCardLockedAsync(IDeviceInfo deviceInfo);
        Task<bool> EjectAsync(IMountPoint mountPoint);
    }
}
