using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Update.Application;
using Dorleren.Omt.Service.Update.AutoCheck;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Garage;
using Dorleren.Omt.Service.Update.Language;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// Handles searching for updates and related actions for those updates
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IUpdateServiceCallbacks))]
    [System.ServiceModel.ServiceKnownType(typeof(Downloadable))]
    [System.ServiceModel.ServiceKnownType(typeof(DownloadHosts))]
    [System.ServiceModel.ServiceKnownType(typeof(Dorleren.Omt.Service.Update.Garage.GarageUpdate))]
    [System.ServiceModel.ServiceKnownType(typeof(DorlerenDevice))]
    [System.ServiceModel.ServiceKnownType(typeof(DetailedDevice))]
    [System.ServiceModel.ServiceKnownType(typeof(Dorleren.Omt.Service.Update.Map.PreloadedMapUpdate))]
    [System.ServiceModel.ServiceKnownType(typeof(Dorleren.Omt.Service.Update.Software.SoftwareUpdate))]
    [System.ServiceModel.ServiceKnownType(typeof(UpdateKey))]
    [System.ServiceModel.ServiceKnownType(typeof(ConnectQueueItem))]
    [System.ServiceModel.ServiceKnownType(typeof(Dorleren.Omt.Service.Update.ConnectIq.IqItem))]
    [System.ServiceModel.ServiceKnownType(typeof(Dorleren.Omt.Service.ConnectIq.IqStoreApp))]
    public interface IUpdateService
    {
        /// <summary>
        /// Gets available map updates.
        /// </summary>
        /// <param name="request">The map update request.</param>
        /// <returns>
        /// The list of map update.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<MapUpdateResponse> GetMapUpdatesAsync(MapUpdateRequest request);

        /// <summary>
        /// Gets external map updates.
        /// </summary>
        /// <param name="request">The external map update request.</param>
        /// <returns>
        /// The external maps updates.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<ExternalMapUpdateResponse> GetExternalMapUpdatesAsync(ExternalMapUpdateRequest request);

        /// <summary>
        /// Gets available software updates
        /// </summary>
        ///
        /// <returns>
        /// The software updates.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<SoftwareUpdateResponse> GetSoftwareUpdatesAsync(SoftwareUpdateRequest request);

        /// <summary>
        /// Gets available application update
        /// </summary>
        /// <returns>
        /// This object should be set if there is an update available. This is null if no update is found
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GetApplicationUpdateResponse> GetApplicationUpdateAsync(GetApplicationUpdateRequest request);

        /// <summary>
        /// Queries the dorleren server for all the content that is
        /// available for download.
        /// </summary>
        ///
        /// <returns>
        /// A list of content for the garage/.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GarageUpdateResponse> GetGarageContentAsync();

        /// <summary>
        /// Handles the detection of language pack updates.
        /// </summary>
        ///
        /// <param name="request">The language pack request.</param>
        ///
        /// <returns>A set of updates for language packs in the OMT catalog.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<LanguagePackResponse> GetLanguagePacksAsync(LanguagePackRequest request);

        /// <summary>
        /// Returns the connect queue for a specific user and set of devices.
        /// </summary>
        /// <param name="request">The connect queue request.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedFault))]
        [FaultContract(typeof(ComputerTimeFault))]
        Task<ConnectQueueResponse> GetConnectQueueAsync(ConnectQueueRequest request);

        /// <summary>
        /// Returns connect IQ items installed on a device or the list of items that are in the local database.
        /// </summary>
        /// <param name="request">The connect IQ items request.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedFault))]
        [FaultContract(typeof(ComputerTimeFault))]
        Task<IqItemsResponse> GetConnectIqItemsAsync(IqItemsRequest request);

        /// <summary>
        /// Queries connectIq for updates to any of the connect IQ Items on the device.
        /// </summary>
        /// <param name="request">The connect IQ item update request.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedFault))]
        [FaultContract(typeof(ComputerTimeFault))]
        Task<IqItemsResponse> GetConnectIqUpdatesAsync(IqUpdatesRequest request);

        /// <summary>
        /// Sets the completed download information for a device
        /// </summary>
        /// <returns>
        /// Task
        /// </returns>
        /// <param name="request">The requested settings for the unit</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<SetAutoDownloadResponse> SetAutoDownloadAsync(SetAutoDownloadRequest request);

        /// <summary>
        /// Marks completed updates in the update tables.
        /// </summary>
        /// <returns>
        /// A Task
        /// </returns>
        /// <param name="clearCompletedUpdatesRequest">The updates we should clear.</param>
        [System.Obsolete("Use SetPerConnectionDataAsync in DeviceService instead.")]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task ClearCompletedUpdatesAsync(ClearCompletedUpdatesRequest clearCompletedUpdatesRequest);

        /// <summary>
        /// Sets whether background downloads are allowed to occur
        /// </summary>
        /// <param name="shouldDownload">The background permission.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void SetBackgroundDownloadPermission(bool shouldDownload);

        /// <summary>
        /// Gets the list of completed downloads.
        /// </summary>
        /// <returns>CompletedDownloadResponse</returns>
        /// <param name="request">The requested settings for the unit</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<CompletedDownloadResponse> GetCompletedDownloadsAsync(CompletedDownloadRequest request);

        /// <summary>
        /// Returns the updates that can be applied to a device
        /// </summary>
        /// <returns>
        ///  List of available map updates for the device
        /// </returns>
        /// <param name="request">Device Information</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<GeminiMapUpdateResponse> GetGeminiMapUpdatesAsync(GeminiMapUpdateRequest request);

        /// <summary>
        /// sets the complete gemini update records to 'complete' 
        /// and removes them from the retry queue
        /// </summary>
        /// <returns>
        /// Task
        /// </returns>
        /// <param name="request">Request contains device information and list of updates to be cleared</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task SetCompletedGeminiUpdatesAsync(SetCompletedGeminiUpdatesRequest request);

        /// <summary>
        /// Checks whether a device has a primary firmware update that hasn't yet been applied.
        /// </summary>
        /// <param name="device">The device to check for updates on.</param>
        /// <returns>True if any primary firmware updates exist that haven't been applied.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task<bool> HasUnappliedPrimaryFirmwareUpdateAsync(IDevice device);
    }

    /// <summary>
    /// Kinds of updates.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// Values have no explicit numbers, so each member takes its position from zero. Inserting
        /// or reordering members shifts the numbers of everything after them, which changes the
        /// meaning of any stored integer or any integer compared across builds. Add new kinds only
        /// at the end.
        /// </summary>
        PrimaryFirmware,
        /// <summary>
        /// Firmware is separate from PrimaryFirmware, so a caller counting firmware updates has to
        /// include both members when it wants every firmware kind.
        /// </summary>
        Firmware,
        /// <summary>
        /// Map is one kind here, while IMapUpdate carries its own MapUpdateType for the style of
        /// the update. The two enums answer different questions and are not interchangeable.
        /// </summary>
        Map,
        /// <summary>
        /// Garage is the kind for content returned by GetGarageContentAsync, whose items carry a
        /// GarageContentType of Vehicle, Voice or Collection.
        /// </summary>
        Garage,
        Computer,
        LanguagePack,
        /// <summary>
        /// ConnectItem and Application are distinct kinds, so connect queue items and application
        /// updates must not be grouped under one value.
        /// </summary>
        ConnectItem,
        Application,
        SafetyCamera,
        MarineChart,
        /// <summary>
        /// GeneralDlc is currently the last member and the highest implicit value. Any new member
        /// appended after it takes the next number.
        /// </summary>
        GeneralDlc
    }
}
