/*
 * Builds the analytic payload that reports this service being launched. The base AnalyticAspect is
 * given a fixed endpoint path, and this class overrides its CreateAnalytic hook to return a
 * request holding client info and a single launch event stamped with the current UTC time. Each
 * payload is also written to the debug log.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.Analytics;
using Dorleren.Omt.Service.Shared.Aspects;
using Dorleren.Omt.Util;
using NLog;
using PostSharp.Aspects;
using System.Collections.Generic;
using System;

namespace Dorleren.Omt.Service.Analytics
{
    [Serializable]
    public class LaunchAnalyticAspect : AnalyticAspect
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public LaunchAnalyticAspect() : base("Rce/ProtobufApi/ApplicationService/ReportAnalyticEvent")
        {
        }

        /// <summary>
        /// args is not read; the payload depends only on the assembly version, the stored
        /// installation GUID and the clock.
        /// </summary>
        protected override object CreateAnalytic(MethodExecutionArgs args)
        {
            var request = new ExpressAnalyticEventRequest
            {
                ClientInfo = AnalyticUtil.CreateClientInfo("CoreService", AssemblyUtil.Version, Properties.Settings.Default.InstallationGuid)
            };

            var launch = new ExpressLaunchEvent
            {
                ComponentName = "CoreService",
                ComponentVersion = AssemblyUtil.Version,
                LaunchMethod = ExpressLaunchMethod.SystemService,
                Timestamp = DateTime.UtcNow
            };

            // The request carries a list, but each call reports exactly one launch event.
            request.LaunchEvents = new List<ExpressLaunchEvent> { launch };

            Log(request.ClientInfo, launch);

            return request;
        }

        private static void Log(EventClientInfo clientInfo, ExpressLaunchEvent launch)
        {
            // Placeholder text stands in when no client info was built, so the debug line still
            // formats.
            var clientName = clientInfo != null ? clientInfo.ApplicationName : "NoAppName";
            var clientVersion = clientInfo != null ? clientInfo.ApplicationVersion : "NoVersion";
            Logger.Debug("Launch Analytic [Client: {0}] [Launch Client: {1}] [Version: {2}] [Launch Version: {3}]", clientName, launch.ComponentName, clientVersion, launch.ComponentVersion);
        }
    }
}
