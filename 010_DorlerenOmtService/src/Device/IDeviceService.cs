using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ServiceModel;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.WhiteLabelCheckout;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.Detection;
using Dorleren.Omt.Device.Detection.Detail;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
    #region Service definition

    /// <summary>
    /// IDeviceService is the interface which defines the capability of the device service.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    // It became neccesary to declare the known types in detail since UnipressoUpdateTransaction
    // introduced a new derived type of IDevice. Since it has to be declared in detail,
    // it also became necessary to declare all of the types that can appear in the object graph.
    // Actually all of the types that appear in the objectgraph should be exposed in the contract
    // since the client gets set up with this information, however, in lieu of updating the
    // client I decided to use the following type declarations which covers what is actually
    // required for this specific operation.
    // The [ServiceKnownTypes] serialize their infomration in alphabetical order, and are safely
    // deserialize this way. They do not need to be serialized in any order, although they must be
    // consumed in alphabetical order.
    [ServiceKnownType(typeof(DataStore))]
    [ServiceKnownType(typeof(DetailedDevice))]
    [ServiceKnownType(typeof(DetailedDeviceInfo))]
    [ServiceKnownType(typeof(DeviceDetails))]
    [ServiceKnownType(typeof(DeviceInfo))]
    [ServiceKnownType(typeof(DorlerenDevice))]
    [ServiceKnownType(typeof(Hyperlink))]
    public interface IDeviceService
    {
        /// <summary>
        /// This API is used to read XML file of the device
        /// </summary>
        /// <param name="request">Request <see cref="ReadDeviceRequest"/></param>
        /// <returns><see cref="ReadDeviceResponse"/> which includes the data of the device</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(CustomServerErrorFault))]
        [FaultContract(typeof(ComputerTimeFault))]
        Task<ReadDeviceResponse> ReadDeviceAsync(ReadDeviceRequest request);

        /// <summary>
        /// This API is used to repair a device's XML file when it is corrupted.
        /// </summary>
        /// <param name="device">The device whose XML file is to be repaired</param>
        /// <returns><see cref="IDevice"/> which includes the data of the device</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(CustomServerErrorFault))]
        Task<IDevice> RepairDeviceXmlAsync(IDevice device);

        /// <summary>
        /// Return details for the device
        /// </summary>
        /// <param name="request">Actual request for <see cref="GetDetailedDeviceInfoRequest"/></param>
        /// <returns><see cref="GetDetailedDeviceInfoResponse"/> indicates if the data store is empty after the operation and the <see cref="IDetailedDeviceInfo"/></returns>
        [OperationContract(Name = "GetDetailsFromDeviceInfo")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(CustomServerErrorFault))]
        [FaultContract(typeof(ComputerTimeFault))]
        Task<GetDetailedDeviceInfoResponse> GetDeviceDetailsAsync(GetDetailedDeviceInfoRequest request);

        /// <summary>
        /// Return details for the device
        /// </summary>
        /// <param name="request">Actual request for <see cref="GetDetailedDeviceRequest"/></param>
        /// <returns><see cref="GetDetailedDeviceResponse"/> which indicates if the data store is empty after the operation and the <see cref="IDetailedDevice"/></returns>
        [OperationContract(Name = "GetDetailsFromDevice")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(CustomServerErrorFault))]
        [FaultContract(typeof(ComputerTimeFault))]
        Task<GetDetailedDeviceResponse> GetDeviceDetailsAsync(GetDetailedDeviceRequest request);

        /// <summary>
        /// This API is used to set the details of the device para for UX purpose.
        /// </summary>
        /// <param name="request">Request object - <see cref="DeviceDisplayInfoRequest"></see></param>
        /// <returns><see cref="DeviceDisplayInfoResponse"/> which indicates if the data store is empty after the operation and the <see cref="IDetailedDevice"/> </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(CustomServerErrorFault))]
        Task<DeviceDisplayInfoResponse> GetDeviceDisplayInfoAsync(DeviceDisplayInfoRequest request);

        /// <summary>
        /// Add a device.
        /// </summary>
        /// <param name="request">Request object - <see cref="AddDeviceRequest"></see></param>
        /// <returns>Response object - <see cref="AddDeviceResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<AddDeviceResponse> AddDeviceAsync(AddDeviceRequest request);

        /// <summary>
        /// Remove a device.
        /// </summary>
        /// <param name="request">Request object - <see cref="RemoveDeviceRequest"></see></param>
        /// <returns>Response object - <see cref="RemoveDeviceResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<RemoveDeviceResponse> RemoveDeviceAsync(RemoveDeviceRequest request);

        /// <summary>
        /// Return details for all the devices using the id/set of Id.
        /// </summary>
        /// <param name="request">Request Object - <see cref="GetDevicesRequest"/></param>
        /// <returns>Response object - <see cref="GetDevicesResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GetDevicesResponse> GetDevicesAsync(GetDevicesRequest request);

        /// <summary>
        /// Return all the attached devices.
        /// </summary>
        /// <param name="request">Request object - <see cref="GetAttachedDevicesRequest"/>></param>
        /// <returns>Reponse object - <see cref="GetAttachedDevicesResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GetAttachedDevicesResponse> GetAttachedDevicesAsync(GetAttachedDevicesRequest request);

        /// <summary>
        /// Gets the response of attached unsupported devices.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GetAttachedUnsupportedDevicesResponse> GetAttachedUnsupportedDevicesAsync();

        /// <summary>
        /// Finds the requested device by using the ANT Id and checks if it is a valid ant device.
        /// </summary>
        /// <param name="request">Request object - <see cref="FindAntDeviceRequest"/></param>
        /// <returns>Response object - <see cref="FindAntDeviceResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<FindAntDeviceResponse> FindAntDeviceAsync(FindAntDeviceRequest request);

        /// <summary>
        /// Add/Update the KeyValuePair in the IDataStore.
        /// </summary>
        /// <param name="request">Request object - <see cref="SetDataStoreRequest"/></param>
        /// <returns>Response object - <see cref="SetDataStoreResponse"/></returns>
        /// <remarks>
        /// Sets deviceDataStore that is not tied to any particular device (And will not live on IDevice). THIS FEATURE IS NOT YET DOCUMENTED.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<SetDataStoreResponse> SetDataStoreAsync(SetDataStoreRequest request);

        /// <summary>
        /// Return the information for the device data store.
        /// </summary>
        /// <param name="request">Request object - <see cref="GetDataStoreRequest"/></param>
        /// <returns>Resposne object - <see cref="GetDataStoreResponse"/></returns>
        /// <remarks>
        /// Gets deviceDataStore that was populated for a non-device-specific purpose. THIS FEATURE IS NOT YET DOCUMENTED.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GetDataStoreResponse> GetDataStoreAsync(GetDataStoreRequest request);

        /// <summary>
        /// Removes the data from IDataStore for the key specified
        /// </summary>
        /// <param name="request">Reequest object - <see cref="RemoveDataStoreRequest"/></param>
        /// <returns>Response object - <see cref="RemoveDataStoreResponse"/></returns>
        /// <remarks>
        /// Removes a value from deviceDataStore. THIS FEATURE IS NOT YET DOCUMENTED.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<RemoveDataStoreResponse> RemoveDataStoreAsync(RemoveDataStoreRequest request);

        /// <summary>
        /// Clears the device details that are cached in WCF
        /// </summary>
        /// <param name="request">Request object - <see cref="ClearDeviceDetailsRequest"/></param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task ClearDeviceDetailsAsync(ClearDeviceDetailsRequest request);

        /// <summary>
        /// Sets the data for the device while connecting.
        /// </summary>
        /// <param name="request">Request - <see cref="SetPerConnectionDataRequest"/></param>
        /// <returns>Response object - <see cref="SetPerConnectionDataResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<SetPerConnectionDataResponse> SetPerConnectionDataAsync(SetPerConnectionDataRequest request, string dataStoreID = null);

        /// <summary>
        /// Gets the data of the device while connecting.
        /// </summary>
        /// <param name="request">Request object - <see cref="GetPerConnectionDataRequest"/></param>
        /// <returns>Response object - <see cref="GetPerConnectionDataResponse" /></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GetPerConnectionDataResponse> GetPerConnectionDataAsync(GetPerConnectionDataRequest request);

        /// <summary>
        /// Gets the attached device by a key (usually, a UnitId).
        /// </summary>
        /// <param name="request">Request object - <see cref="GetAttachedDeviceRequest"/></param>
        /// <returns>The attached device</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<IDetailedDevice> GetAttachedDeviceAsync(GetAttachedDeviceRequest request);

        /// <summary>
        /// Determines if a device's mount point corresponding to a physical device is attached
        /// </summary>
        /// <param name="device">The device</param>
        /// <returns>If a device is attached</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<bool> IsDeviceMountPointAttachedAsync(IDeviceInfo device);

        /// <summary>
        /// Determines if a device is physically attached
        /// </summary>
        /// <param name="device">The device</param>
        /// <returns>If a device is attached</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<bool> IsDeviceConnectedAsync(IDeviceInfo device);

        /// <summary>
        /// Wait for sd card of the specified device to be connected
        /// </summary>
        /// <param name="request">Request object - <see cref="WhenDeviceAttachedRequest"/></param>
        /// <returns>Response object - <see cref="WhenDeviceAttachedResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<WhenDeviceAttachedResponse> WhenDeviceAttachedAsync(WhenDeviceAttachedRequest request);

        /// <summary>
        /// Wait for any sd card to be connected
        /// </summary>
        /// <param name="request">Request object - <see cref="WhenSdAttachedRequest"/></param>
        /// <param name="timeout">Time to wait</param>
        /// <returns>Response object - <see cref="WhenSdAttachedResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<WhenSdAttachedResponse> WhenSdAttachedAsync(WhenSdAttachedRequest request, TimeSpan timeout);

        /// <summary>
        /// Gets the ANT Stick Status
        /// </summary>
        /// <returns>Response object - <see cref="GetAntStickStatusResponse"/> </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GetAntStickStatusResponse> GetAntStickStatusAsync();

        /// <summary>
        /// Configures the service to your custom need
        /// </summary>
        /// <param name="request">Request object - <see cref="DeviceServiceConfigurationRequest"/></param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Configure(DeviceServiceConfigurationRequest request);

        /// <summary>
        /// This api is to indicate if factory reset should be shown to the user.
        /// </summary>
        /// <param name="deviceInfo">Device details</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<bool> CanFactoryResetAsync(IDeviceInfo deviceInfo);

        /// <summary>
        /// Initates a Factory Reset Operation
        /// </summary>
        /// <param name="deviceInfo">Device details</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task FactoryResetAsync(IDeviceInfo deviceInfo);

        /// <summary>
        /// Check to see if the device SD Card is locked
        /// </summary>
        /// <param name="deviceInfo">Device details</param>
        /// <returns><see langword="true"/> if SD card is locked.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<bool> IsSDCardLockedAsync(IDeviceInfo deviceInfo);

        /// <summary>
        /// Refresh SD Card mount point
        /// </summary>
        /// <param name="request">Request object - <see cref="RefreshSdRequest"/></param>
        /// <remarks>See XappDevice.ensureCustomMount</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void RefreshSD(RefreshSdRequest request);

        /// <summary>
        /// Ensures that there is an SD card custom mount for the specified device and directory
        /// </summary>
        /// <param name="request">Request object for <see cref="CustomMountRequest"/></param>
        /// <returns>Response object - <see cref="CustomMountResponse"/></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<CustomMountResponse> EnsureCustomMountAsync(CustomMountRequest request);

        /// <summary>
        /// Pops the disk from its drive. Ejects only removable drives.
        /// </summary>
        /// <param name="mountPoint">Mount point to eject</param>
        /// <returns>Result of the operation</returns>
        Task<bool> EjectAsync(IMountPoint mountPoint);
    }
    #endregion
}
