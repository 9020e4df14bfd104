/*
 * Builds one telemetry configuration when the Autofac container loads, and registers a shared
 * telemetry client that receives it, plus a download analytics helper. UserId must be set before
 * the container is built, because Load copies it into the configuration then.
 */
using System;
using Autofac;
using Dorleren.Omt.Service.Shared.Analytics;
using System.Globalization;

namespace Dorleren.Omt.Service.Analytics
{
    public class TelemetryModule : Module
    {
        /// <summary>
        /// Read once in Load, so later changes don't reach the registered client.
        /// </summary>
        public string UserId { get; set; }
        protected override void Load(ContainerBuilder builder)
        {
            // Created once per Load, so each container build gets a fresh session GUID.
            TelemetryConfiguration config = new TelemetryConfiguration
            {
                ComponentName = "CoreService",
                ComponentVersion = Omt.Util.AssemblyUtil.Version,
                InstrumentationKey = "00000000-0000-0000-0000-000000000000",
                Language = CultureInfo.CurrentCulture.Name,
                SessionId = Guid.NewGuid().ToString(),
                UserId = UserId,
                IsDebug = false,
            };

            // SingleInstance keeps one client per container, and the typed parameter fills its
            // constructor argument of type TelemetryConfiguration.
            builder.RegisterType<TelemetryClient>()
                .AsImplementedInterfaces()
                .SingleInstance()
                .WithParameter(new TypedParameter(typeof(TelemetryConfiguration), config));

            builder.RegisterType<DownloadAnalyticHelper>();

        }
    }
}
