/*
 * Session-bound WCF contract for devices: reading a device, getting details from either device
 * info or a device, display info, and adding, removing and listing devices. It also covers
 * querying attached devices, per-device data stores and per-connection data, and waiting for a
 * device or SD card to attach, with an explicit timeout for the SD card. The rest reports ANT
 * stick status, checks whether a device is connected or its SD card is locked, and handles factory
 * reset. The two GetDeviceDetailsAsync overloads share a method name, so each gets its own
 * operation Name, because WCF needs a unique name per operation in a contract. EjectAsync carries
 * no OperationContract attribute, so it is not exposed as a service operation.
 */
using System;
using System.Collections.Immutable;
using System.Threading.Tasks;
using System.ServiceModel;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Service.Device
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IDeviceService
    {
        [OperationContract]
        Task<ReadDeviceResponse> ReadDeviceAsync(ReadDeviceRequest request);
        [OperationContract(Name = "GetDetailsFromDeviceInfo")]
        Task<GetDetailedDeviceInfoResponse> GetDeviceDetailsAsync(GetDetailedDeviceInfoRequest request);
        [OperationContract(Name = "GetDetailsFromDevice")]
        Task<GetDetailedDeviceResponse> GetDeviceDetailsAsync(GetDetailedDeviceRequest request);
        [OperationContract]
        Task<DeviceDisplayInfoResponse> GetDeviceDisplayInfoAsync(DeviceDisplayInfoRequest request);
        [OperationContract]
        Task<AddDeviceResponse> AddDeviceAsync(AddDeviceRequest request);
        [OperationContract]
        Task<RemoveDeviceResponse> RemoveDeviceAsync(RemoveDeviceRequest request);
        [OperationContract]
        Task<GetDevicesResponse> GetDevicesAsync(GetDevicesRequest request);
        [OperationContract]
        Task<ImmutableHashSet<IDeviceInfo>> GetAttachedDevicesAsync(bool includeInaccessible = false);
        [OperationContract]
        Task<SetDataStoreResponse> SetDataStoreAsync(SetDataStoreRequest request);
        [OperationContract]
        Task<GetDataStoreResponse> GetDataStoreAsync(GetDataStoreRequest request);
        [OperationContract]
        Task RemoveDataStoreAsync(uint unitId, string dataStoreId);
        [OperationContract]
        Task<SetPerConnectionDataResponse> SetPerConnectionDataAsync(SetPerConnectionDataRequest request, string dataStoreID = null);
        [OperationContract]
        Task<GetPerConnectionDataResponse> GetPerConnectionDataAsync(GetPerConnectionDataRequest request);
        [OperationContract]
        Task<IDetailedDevice> GetAttachedDeviceAsync(uint unitId);
        [OperationContract]
        Task<bool> IsDeviceMountPointAttachedAsync(IDeviceInfo device);
        [OperationContract]
        Task<bool> IsDeviceConnectedAsync(IDeviceInfo device);
        [OperationContract]
        Task<WhenDeviceAttachedResponse> WhenDeviceAttachedAsync(WhenDeviceAttachedRequest request);
        [OperationContract]
        Task<WhenSdAttachedResponse> WhenSdAttachedAsync(WhenSdAttachedRequest request, TimeSpan timeout);
        [OperationContract]
        Task<DeviceManagement.Ant.AntStickStatus> GetAntStickStatusAsync();
        [OperationContract]
        Task<bool> CanFactoryResetAsync(IDeviceInfo deviceInfo);
        [OperationContract]
        Task FactoryResetAsync(IDeviceInfo deviceInfo);

        [OperationContract]
        Task<bool> IsSDCardLockedAsync(IDeviceInfo deviceInfo);
        Task<bool> EjectAsync(IMountPoint mountPoint);
    }
}
