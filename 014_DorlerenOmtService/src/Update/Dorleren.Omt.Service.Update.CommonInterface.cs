/*
 * Holds the shared types for updates and the WCF contract that returns them. Every update kind
 * implements IUpdate, whose IUpdateKey pairs a string id with an UpdateType. ILicensed adds a
 * read-only list of EULA URLs. IUpdateService is a session-bound contract. Nearly all of its
 * operations take a request or device and return a Task; SetBackgroundDownloadPermission is the
 * one void call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ServiceModel;
using Dorleren.Omt.Service.Update.AutoCheck;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.Application;
using Dorleren.Omt.Service.Update.Language;
using Networking.Omt;
using DeviceManagement;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;


namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// The kind of update, carried in IUpdateKey; map-specific updates use the separate
    /// MapUpdateType.
    /// </summary>
    public enum UpdateType
    {
        PrimaryFirmware,
        Firmware,
        Map,
        Garage,
        Computer,
        LanguagePack,
        ConnectItem,
        Application,
        SafetyCamera,
        MarineChart,
        GeneralDlc
    }

    /// <summary>
    /// Treat Id and UpdateType together as the key, since nothing here says that ids are unique
    /// across update types.
    /// </summary>
    public interface IUpdateKey
    {
        string Id { get; }

        UpdateType UpdateType { get; }
    }

    /// <summary>
    /// The base for every update interface in this namespace, so each update carries a key and a
    /// display name.
    /// </summary>
    public interface IUpdate
    {
        IUpdateKey UpdateKey { get; }

        string DisplayName { get; }
    }

    public interface ILicensed
    {
        IReadOnlyList<Uri> EulaUrls { get; }
    }

    /// <summary>
    /// SessionMode.Required means the binding must support sessions, or opening the service fails.
    /// Calls from one client proxy then share a session.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IUpdateService
    {
        [OperationContract]
        Task<MapUpdateResponse> GetMapUpdatesAsync(MapUpdateRequest request);
        [OperationContract]
        Task<ExternalMapUpdateResponse> GetExternalMapUpdatesAsync(ExternalMapUpdateRequest request);
        [OperationContract]
        Task<SoftwareUpdateResponse> GetSoftwareUpdatesAsync(SoftwareUpdateRequest request);
        [OperationContract]
        Task<GetApplicationUpdateResponse> GetApplicationUpdateAsync(GetApplicationUpdateRequest request);
        [OperationContract]
        Task<LanguagePackResponse> GetLanguagePacksAsync(LanguagePackRequest request);
        [OperationContract]
        Task<Garage.GarageUpdateResponse> GetGarageContentAsync();

        [OperationContract]
        Task<ConnectQueueResponse> GetConnectQueueAsync(IDevice device);
        [OperationContract]
        Task<IqItemsResponse> GetConnectIqUpdatesAsync(IDevice device);
        [OperationContract]
        Task<SetAutoDownloadResponse> SetAutoDownloadAsync(SetAutoDownloadRequest request);

        /// <summary>
        /// Returns void rather than a Task, so a caller has nothing to await for its completion.
        /// </summary>
        [OperationContract]
        void SetBackgroundDownloadPermission(bool shouldDownload);

        [OperationContract]
        Task<CompletedDownloadResponse> GetCompletedDownloadsAsync(CompletedDownloadRequest request);

        /// <summary>
        /// Unlike the other operations, this one takes an app config and a device manager alongside
        /// its request.
        /// </summary>
        [OperationContract]
        Task<GeminiMapUpdateResponse> GetGeminiMapUpdatesAsync(GeminiMapUpdateRequest request, IAppConfig appConfig, IDeviceManager dmDeviceManager);
        [OperationContract]
        Task SetCompletedGeminiUpdatesAsync(SetCompletedGeminiUpdatesRequest request);

        /// <summary>Returns true, if there are unapplied firmware updates.</summary>
        /// <param name="device">The device to check for updates.</param>
        [OperationContract]
        Task<bool> HasUnappliedPrimaryFirmwareUpdateAsync(IDevice device);
    }
}
