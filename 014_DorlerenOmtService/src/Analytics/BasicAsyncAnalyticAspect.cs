/*
 * Builds the analytic payload that is reported when a device operation decorated with this aspect
 * ends. CreateAnalyticAsync reads the installation GUID from application settings and wraps one
 * stage-ended event of the configured update type in an ExpressAnalyticEventRequest. It returns
 * that request as an object to the base aspect. For software update operations, SetOperationData
 * adds old and new firmware details to the event, and the event is written to the debug log before
 * it is returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Application = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using NLog;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using PostSharp.Serialization;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Settings;

namespace Dorleren.Omt.Service.Analytics
{
    using Util = Dorleren.Omt.Service.Shared.Aspects.AnalyticUtil;
    using Analytics = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.Analytics;
    [Serializable]
    public class BasicAsyncAnalyticAspect : AsyncDeviceAnalyticAspect
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Update type stamped on every stage-ended event this aspect creates; the constructor sets
        /// it once per attribute usage.
        /// </summary>
        private readonly Analytics.ExpressUpdateType m_updateType;

        /// <summary>
        /// The relative endpoint path for analytic events is passed to the base aspect.
        /// </summary>
        public BasicAsyncAnalyticAspect(Analytics.ExpressUpdateType type) : base("Rce/ProtobufApi/ApplicationService/ReportAnalyticEvent")
        {
            m_updateType = type;
            // With ApplyToStateMachine off, PostSharp weaves the aspect around the method that
            // returns the Task, not inside its async state machine.
            ApplyToStateMachine = false;
        }

        protected override async Task<object> CreateAnalyticAsync(Operation.IOperation operation, TaskStatus status, MethodExecutionArgs args)
        {
            var appSettings = await SettingsManager.GetAsync<ApplicationSettings>();

            var request = new Analytics.ExpressAnalyticEventRequest()
            {
                ClientInfo = Util.CreateClientInfo("CoreService",
                                                   Dorleren.Omt.Util.AssemblyUtil.Version,
                                                   appSettings.InstallationGuid),
            };

            // args may be null, and then a null exception is passed on to the stage event.
            var exception = args?.Exception;
            request.UpdateStageEndedEvents = new System.Collections.Generic.List<Analytics.ExpressUpdateStageEndedEvent>();
            var stageEvent = Util.CreateStageEndedEvent(m_updateType, operation.Device, status, exception, "CoreService");
            // Adds software version details to the event; it does nothing for operations that are
            // not software updates.
            SetOperationData(stageEvent, operation);

            request.UpdateStageEndedEvents.Add(stageEvent);

            Log(request.ClientInfo, stageEvent);

            return request;
        }

        #region Logging
        private static void Log(Application.EventClientInfo clientInfo, Analytics.ExpressUpdateStageEndedEvent stageEvent)
        {
            // Null client info or a null event falls back to placeholder values so logging never
            // throws; a missing result is logged as Failed and a missing unit id as 0.
            string appName = clientInfo?.ApplicationName ?? "NoAppName";
            string appVersion = clientInfo?.ApplicationVersion ?? "NoVersion";
            long unitId = stageEvent?.UnitInfo?.UnitId ?? 0;
            Analytics.ExpressActionResult result = stageEvent?.Result ?? Analytics.ExpressActionResult.Failed;
            Logger.Debug("Basic Analytic [Result: {0}] [Client: {1}] [Version: {2}] [Unit Id: {3}] ", result, appName, appVersion, unitId);

            if (stageEvent?.InstallInfo?.Error != null)
            {
                Logger.Debug("Basic Analytic [Error Name: {0}] [Error Message: {1}]", stageEvent.Error.Type, stageEvent.Error.Message);
            }
        }
        #endregion

        private static void SetOperationData(Analytics.ExpressUpdateStageEndedEvent endEvent, Operation.IOperation operation)
        {
            // Only this update operation type carries version data, so any other operation leaves
            // the event unchanged.
            var updateOperation = operation as UpdateImportantSofwareOperation;

            if (updateOperation == null)
            {
                return;
            }

            // OldVersion is the device firmware version at reporting time and is set even when no
            // completed update is found below.
            endEvent.SoftwareUpdateInfo.OldVersion = operation.Device.FirmwareVersion;
            // Picks the first completed update flagged as primary firmware. If the list is null or
            // has no such entry, NewVersion, PartNumber and DisplayName stay unset.
            var completedUpdate = updateOperation.CompletedUpdatesForAnalytics?.FirstOrDefault(i => i.IsPrimaryFirmware);

            if (completedUpdate == null)
            {
                return;
            }

            endEvent.SoftwareUpdateInfo.NewVersion = completedUpdate.Version;
            endEvent.SoftwareUpdateInfo.PartNumber = completedUpdate.PartNumber;
            endEvent.SoftwareUpdateInfo.DisplayName = completedUpdate.DisplayName;
        }
    }
}
