/*
 * Builds the sync analytic that is reported when a device sync operation decorated with this
 * aspect ends. CreateAnalyticAsync reads the installation GUID from settings and fills one
 * ExpressSyncEventRequest. The request holds the client info, the device's unit info, the result
 * mapped from the task status, the configured sync type and error info taken from the exception.
 * The request is logged at debug level and returned to the base aspect.
 */
using System;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using NLog;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using PostSharp.Serialization;
using Application = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using Dorleren.Omt.Service.Settings;

namespace Dorleren.Omt.Service.Analytics
{
    using Util = Dorleren.Omt.Service.Shared.Aspects.AnalyticUtil;
    [Serializable]
    public class SyncAsyncAnalyticAspect : AsyncDeviceAnalyticAspect
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Sync operation type copied into every request; the constructor sets it once per
        /// attribute usage.
        /// </summary>
        private readonly Application.SyncOperationType m_syncType;

        public SyncAsyncAnalyticAspect(Application.SyncOperationType syncType) : base("Rce/ProtobufApi/ApplicationService/ReportSyncEvent")
        {
            m_syncType = syncType;
            // Keeps the aspect on the Task-returning method itself rather than on its async state
            // machine.
            ApplyToStateMachine = false;
        }

        protected override async Task<object> CreateAnalyticAsync(Operation.IOperation operation, TaskStatus status, MethodExecutionArgs args)
        {
            var appSettings = await SettingsManager.GetAsync<ApplicationSettings>();

            var request = new Application.ExpressSyncEventRequest()
            {
                ClientInfo = Util.CreateClientInfo("CoreService",
                                                   Dorleren.Omt.Util.AssemblyUtil.Version,
                                                   appSettings.InstallationGuid),
                UnitInfo = Util.CreateUnitInfo(operation.Device),
                Result = Util.CreateResult(status),
                OperationType = m_syncType
            };

            // args may be null, and then CreateErrorInfo receives a null exception.
            var exception = args?.Exception;
            request.Error = Util.CreateErrorInfo(exception);

            Log(request);

            return request;
        }

        #region Logging
        private static void Log(Application.ExpressSyncEventRequest request)
        {
            // Placeholders keep logging from failing when client or unit info is missing; error
            // details are logged only when an error was attached.
            string appName = request.ClientInfo?.ApplicationName ?? "NoAppName";
            string appVersion = request.ClientInfo?.ApplicationVersion ?? "NoVersion";
            long unitId = request.UnitInfo?.UnitId ?? 0;
            Logger.Debug("Sync Analytic [Result: {0}] [Client: {1}] [Version: {2}] [Unit Id: {3}] [Type: {4}]", request.Result, appName, appVersion, unitId, request.OperationType);

            if (request.Error != null)
            {
                Logger.Debug("Sync Analytic [Error Name: {0}] [Error Message: {1}]", request.Error.Type, request.Error.Message);
            }
        }
        #endregion

    }
}
