/*
 * Reports the end of a map update as two stage-ended analytic events, one for the download stage
 * and one for the install stage. Both are posted in a single request to the analytics endpoint
 * under the configured base URL. SendAnalyticAsync needs a non-null message handler, which it
 * passes to the shared send helper. Both events share one Duration spanning the given start time
 * to now, one zeroed unit info, and the map update's part number as their key. The phase that was
 * reached decides whether the download stage reports the task's own result or a success.
 */
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared;
using NLog;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Application = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using ProtoDownloadAnalytics = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.Analytics;

namespace Dorleren.Omt.Service.Analytics
{
    using Util = Dorleren.Omt.Service.Shared.Aspects.AnalyticUtil;
    /// <summary>
    /// Reports download and install analytics.
    /// </summary>
    public class DownloadAnalyticHelper
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sends the analytic
        /// </summary>
        /// <param name="handler">The web request handler.</param>
        /// <param name="status">The status of the task.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="phase">The phase.</param>
        /// <param name="mapUpdateInfo">The map update information.</param>
        /// <param name="downloadInfo">The download information.</param>
        /// <param name="installInfo">The install information.</param>
        /// <exception cref="ArgumentNullException">handler</exception>
        public virtual async Task SendAnalyticAsync(HttpMessageHandler handler,
                                                    TaskStatus status,
                                                    Exception exception,
                                                    DateTime startTime,
                                                    Phase phase,
                                                    ProtoDownloadAnalytics.ExpressMapUpdateInfo mapUpdateInfo,
                                                    ProtoDownloadAnalytics.ExpressDownloadInfo downloadInfo,
                                                    ProtoDownloadAnalytics.ExpressInstallInfo installInfo)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            // The installation GUID from settings identifies this client in ClientInfo.
            var appSettings = await SettingsManager.GetAsync<ApplicationSettings>();

            // The relative path is resolved against the base URL by Uri rules, so a base without a
            // trailing slash has its last segment replaced.
            var url = new Uri(new Uri(Overrides.OmtBaseUrl), "Rce/ProtobufApi/ApplicationService/ReportAnalyticEvent");
            var request = new ProtoDownloadAnalytics.ExpressAnalyticEventRequest()
            {
                ClientInfo = Util.CreateClientInfo("CoreService", Dorleren.Omt.Util.AssemblyUtil.Version, appSettings.InstallationGuid),
            };

            // TimeEnded is local time at the moment of reporting, so the duration runs from the
            // caller's start time up to this send.
            var duration = new ProtoDownloadAnalytics.Duration()
            {
                TimeStarted = startTime,
                TimeEnded = DateTime.Now
            };

            // No device is involved (null is passed to CreateStageEndedEvent below), so unit
            // fields are zero or empty rather than null. This one instance is attached to both
            // events.
            var unitInfo = new ProtoDownloadAnalytics.AnalyticUnitInfo()
            {
                UnitId = 0,
                DeviceType = 0,
                Model = string.Empty,
                PartNumber = string.Empty,
                SoftwarePartNumber = string.Empty,
                SoftwareVersion = string.Empty,
            };

            request.UpdateStageEndedEvents = new System.Collections.Generic.List<ProtoDownloadAnalytics.ExpressUpdateStageEndedEvent>();
            // Both events start out identical, built from the same status and exception; only the
            // stage and the stage-specific info set below differ.
            var downloadEvent = Util.CreateStageEndedEvent(ProtoDownloadAnalytics.ExpressUpdateType.MapUpdate, null, status, exception, "CoreService");
            var installEvent = Util.CreateStageEndedEvent(ProtoDownloadAnalytics.ExpressUpdateType.MapUpdate, null, status, exception, "CoreService");
            downloadEvent.Stage = ProtoDownloadAnalytics.ExpressUpdateStage.Download;
            installEvent.Stage = ProtoDownloadAnalytics.ExpressUpdateStage.Install;
            downloadEvent.Duration = duration;
            installEvent.Duration = duration;
            // A null mapUpdateInfo gives each event its own empty object, while a non-null one is
            // shared by both events.
            downloadEvent.MapUpdateInfo = mapUpdateInfo ?? new ProtoDownloadAnalytics.ExpressMapUpdateInfo();
            installEvent.MapUpdateInfo = mapUpdateInfo ?? new ProtoDownloadAnalytics.ExpressMapUpdateInfo();
            downloadEvent.UpdateKey = downloadEvent.MapUpdateInfo.PartNumber;
            installEvent.UpdateKey = downloadEvent.MapUpdateInfo.PartNumber; // Both have the same update key.
            // Caller-supplied download and install info objects are used as they are, so the
            // Duration assignments below also change the caller's instances.
            downloadEvent.DownloadInfo = downloadInfo ?? new ProtoDownloadAnalytics.ExpressDownloadInfo();
            installEvent.InstallInfo = installInfo ?? new ProtoDownloadAnalytics.ExpressInstallInfo();
            downloadEvent.DownloadInfo.Duration = duration;
            installEvent.InstallInfo.Duration = duration;

            // Phases are compared by enum order. At or before Downloading, both stages report the
            // task's own result. After that, for example with a fault while installing, the
            // download is reported as Success and only the install carries the failure result.
            if (phase <= Phase.Downloading)
            {
                downloadEvent.DownloadInfo.Result = downloadEvent.Result;
                installEvent.InstallInfo.Result = installEvent.Result;
            }
            else
            {
                downloadEvent.DownloadInfo.Result = Application.Analytics.ExpressActionResult.Success; // Always say download completed.
                installEvent.InstallInfo.Result = installEvent.Result;
            }

            downloadEvent.UnitInfo = unitInfo;
            installEvent.UnitInfo = unitInfo;

            request.UpdateStageEndedEvents.Add(downloadEvent);
            request.UpdateStageEndedEvents.Add(installEvent);

            // Both events are logged before sending, so the entries exist even if the send throws.
            Log(request.ClientInfo, downloadEvent);
            Log(request.ClientInfo, installEvent);

            // The shared helper posts the request to the built URL through the caller's handler;
            // any exception it throws reaches the caller.
            await Util.SendAnalyticAsync(request, url, handler);
        }

        #region Logging
        private static void Log(Application.EventClientInfo clientInfo, ProtoDownloadAnalytics.ExpressUpdateStageEndedEvent stageEvent)
        {
            // Logs the result, client name and version, then the error type and message only when
            // the event has an error attached.
            Logger.Debug($"Download Analytic [Result: {stageEvent.Result}]" +
                         $" [Client: {clientInfo.ApplicationName}] [Version: {clientInfo.ApplicationVersion}]");
            if (stageEvent.Error != null)
            {
                Logger.Debug($"Download Analytic [Error Name: {stageEvent.Error.Type}]" +
                             $" [Error Message: {stageEvent.Error.Message}]");
            }
        }
        #endregion
    }
}
